/*
 * Builds a flat circular fan mesh on the attached MeshFilter and colors it as a radial gradient,
 * with InColor at the center vertex and OutColor on every rim vertex. Init copies or creates a
 * Mesh and assigns it to the filter. UpdateColors then rebuilds the fan geometry through
 * CreateMeshIfNeeded and FinishMeshSetup before it writes colors, because the rebuild clears the
 * mesh. Subclasses can reshape the mesh by overriding CreateMeshIfNeeded and CalculateTriangles,
 * but they must keep VertexCount equal to the number of vertices they produce, since the color
 * array is sized from it.
 */
using BRIRENEX.Common.Core;
using UnityEngine;

namespace cyreno.SlotsClub.Assets.Common.Scripts.MeshEditing
{
    [RequireComponent(typeof(MeshFilter))]
    public class VertexGradient : ViewModel
    {
        protected const float Radius = 1.0f;
        
        [SerializeField]
        protected Color InColorInternal;
        [SerializeField]
        protected Color OutColorInternal;
        [SerializeField]
        protected Mesh Mesh;
        [SerializeField]
        protected MeshFilter MeshF;
        [SerializeField]
        protected Rect RectCords;
        [SerializeField]
        protected bool IsRect;

        /// <summary>
        /// Static, so every instance shares the segment count; with 20, the fan has 20 triangles of
        /// 18 degrees each.
        /// </summary>
        protected static int FinCount = 20;

        /// <summary>
        /// CreateMeshIfNeeded overwrites this with FinCount + 1 before any color array is built.
        /// </summary>
        protected int VertexCount = FinCount + 2;

        public Color InColor
        {
            get
            {
                return InColorInternal;
            }

            set
            {
                // Only a changed value triggers a rebuild; assigning the same color leaves the
                // mesh untouched.
                if (InColorInternal != value)
                {
                    InColorInternal = value;
                    UpdateColors();
                }
                else
                {
                    InColorInternal = value;
                }
            }
        }

        public Color OutColor
        {
            get
            {
                return OutColorInternal;
            }

            set
            {
                if (OutColorInternal != value)
                {
                    OutColorInternal = value;
                    UpdateColors();
                }
                else
                {
                    OutColorInternal = value;
                }
            }
        }
        
        protected override void Awake()
        {
            MeshF = GetComponent<MeshFilter>();
            Init();
        }

        public void Init()
        {
            if (MeshF == null)
            {
                MeshF = GetComponent<MeshFilter>();
            }

            InitNewMeshInstance();

            UpdateColors();
        }

        /// <summary>
        /// Geometry is rebuilt before colors are set because FinishMeshSetup calls Mesh.Clear,
        /// which also drops vertex colors. The color array length must match the vertex count that
        /// CreateMeshIfNeeded has just set.
        /// </summary>
        public virtual void UpdateColors()
        {
            CreateMeshIfNeeded();
            var vertexColors = new Color[VertexCount];
            vertexColors[0] = InColorInternal;

            for (var i = 1; i < VertexCount; i++)
            {
                vertexColors[i] = OutColorInternal;
            }

            Mesh.colors = vertexColors;
        }

        /// <summary>
        /// Gives the component its own Mesh: a fresh one when the filter has none, otherwise a copy
        /// of the filter's current mesh, so later Clear calls and vertex writes do not touch the
        /// mesh the filter started with.
        /// </summary>
        private void InitNewMeshInstance()
        {
            if (MeshF.sharedMesh == null)
            {
                Mesh = new Mesh();
            }
            else
            {
                Mesh = new Mesh
                       {
                           vertices = MeshF.sharedMesh.vertices, 
                           triangles = MeshF.sharedMesh.triangles, 
                           normals = MeshF.sharedMesh.normals, 
                           name = "CustomMesh", 
                           uv = MeshF.sharedMesh.uv, 
                           bounds = MeshF.sharedMesh.bounds,
                           colors = MeshF.sharedMesh.colors
                       };

                Mesh.RecalculateNormals();
                Mesh.RecalculateBounds();
                Mesh.Optimize();
            }

            MeshF.sharedMesh = Mesh;
        }

        /// <summary>
        /// Runs on every UpdateColors call despite its name. Vertex 0 is the center, and vertices
        /// 1..FinCount sit on a circle of Radius starting at (0, 1). With 20 fins each step is 18
        /// degrees, so vertex 6 lands at (1, 0).
        /// </summary>
        protected virtual void CreateMeshIfNeeded()
        {
            VertexCount = FinCount + 1;
            var angle = 360.0f / FinCount * Mathf.Deg2Rad;
            var vertices = new Vector3[VertexCount];
            var triangles = new int[FinCount * 3];

            vertices[0] = Vector3.zero;

            for (var i = 1; i < VertexCount; i++)
            {
                var a = angle * (i - 1);
                var x = Radius * Mathf.Sin(a);
                var y = Radius * Mathf.Cos(a);
                vertices[i] = new Vector3(x, y);
            }

            FinishMeshSetup(triangles, vertices);
        }

        /// <summary>
        /// If no Mesh exists yet, Init runs first. Its UpdateColors re-enters this method once with
        /// a Mesh present, and the outer call then repeats the same rebuild.
        /// </summary>
        protected void FinishMeshSetup(int[] triangles, Vector3[] vertices)
        {
            CalculateTriangles(triangles);
            if (Mesh == null)
            {
                Init();
            }

            Mesh.Clear();
            Mesh.vertices = vertices;
            Mesh.triangles = triangles;
            Mesh.RecalculateBounds();
            Mesh.RecalculateNormals();
            Mesh.Optimize();

            if (MeshF == null)
            {
                MeshF = GetComponent<MeshFilter>();
            }

            MeshF.sharedMesh = Mesh;
        }

        /// <summary>
        /// Each triangle joins the center to two neighbouring rim vertices, and the last one wraps
        /// back to vertex 1 to close the circle; with 20 fins, triangle 19 is (0, 20, 1).
        /// </summary>
        protected virtual void CalculateTriangles(int[] triangles)
        {
            for (var i = 0; i < FinCount; i++)
            {
                var t = i * 3;
                triangles[t + 0] = 0;
                triangles[t + 1] = i + 1;

                if (i == FinCount - 1)
                {
                    triangles[t + 2] = 1;
                }
                else
                {
                    triangles[t + 2] = i + 2;
                }
            }
        }
        
        protected override void OnDestroy()
        {
            base.OnDestroy();

            // This component created the Mesh, so it destroys it here rather than letting it
            // outlive the component.
            Destroy(Mesh);
        }
    }
}
