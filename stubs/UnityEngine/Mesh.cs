// Stand-in for the Unity engine: Unity is not on these machines.
namespace UnityEngine
{
    /// <summary>A mesh: the vertex data written to it, given back as written. Nothing is drawn.</summary>
    public class Mesh : Object
    {
        private Vector3[] _vertices = new Vector3[0];
        private Color[] _colors = new Color[0];
        private int[] _triangles = new int[0];
        private Vector2[] _uv = new Vector2[0];
        private Vector3[] _normals = new Vector3[0];

        public Mesh()
        {
        }

        /// <summary>Reading gives a copy, as in Unity.</summary>
        public Vector3[] vertices
        {
            get { return (Vector3[])_vertices.Clone(); }
            set { _vertices = value != null ? (Vector3[])value.Clone() : new Vector3[0]; }
        }

        public Color[] colors
        {
            get { return (Color[])_colors.Clone(); }
            set { _colors = value != null ? (Color[])value.Clone() : new Color[0]; }
        }

        public int[] triangles
        {
            get { return (int[])_triangles.Clone(); }
            set { _triangles = value != null ? (int[])value.Clone() : new int[0]; }
        }

        public Vector2[] uv
        {
            get { return (Vector2[])_uv.Clone(); }
            set { _uv = value != null ? (Vector2[])value.Clone() : new Vector2[0]; }
        }

        public Vector3[] normals
        {
            get { return (Vector3[])_normals.Clone(); }
            set { _normals = value != null ? (Vector3[])value.Clone() : new Vector3[0]; }
        }

        public int vertexCount
        {
            get { return _vertices.Length; }
        }

        public Bounds bounds { get; set; }

        /// <summary>The filter whose own copy this is (see MeshFilter.mesh); null for a shared mesh.</summary>
        internal MeshFilter Owner { get; set; }

        public void Clear()
        {
            _vertices = new Vector3[0];
            _colors = new Color[0];
            _triangles = new int[0];
            _uv = new Vector2[0];
            _normals = new Vector3[0];
        }

        /// <summary>The box around the vertices.</summary>
        public void RecalculateBounds()
        {
            if (_vertices.Length == 0)
            {
                bounds = new Bounds(Vector3.zero, Vector3.zero);
                return;
            }
            Vector3 min = _vertices[0];
            Vector3 max = _vertices[0];
            foreach (Vector3 v in _vertices)
            {
                min = new Vector3(Mathf.Min(min.x, v.x), Mathf.Min(min.y, v.y), Mathf.Min(min.z, v.z));
                max = new Vector3(Mathf.Max(max.x, v.x), Mathf.Max(max.y, v.y), Mathf.Max(max.z, v.z));
            }
            bounds = new Bounds((min + max) * 0.5f, max - min);
        }

        /// <summary>Normals matter only for lighting: each vertex faces the camera (-z).</summary>
        public void RecalculateNormals()
        {
            _normals = new Vector3[_vertices.Length];
            for (int i = 0; i < _normals.Length; i++)
            {
                _normals[i] = Vector3.back;
            }
        }

        /// <summary>Reorders the data for the graphics card: nothing to do here.</summary>
        public void Optimize()
        {
        }

        /// <summary>A copy of the mesh (what MeshFilter.mesh hands out).</summary>
        internal Mesh Copy()
        {
            Mesh copy = new Mesh();
            copy.name = name;
            copy._vertices = (Vector3[])_vertices.Clone();
            copy._colors = (Color[])_colors.Clone();
            copy._triangles = (int[])_triangles.Clone();
            copy._uv = (Vector2[])_uv.Clone();
            copy._normals = (Vector3[])_normals.Clone();
            copy.bounds = bounds;
            return copy;
        }
    }
}
