/*
 * Builds a mesh of horizontal colour bands from a list of ColorAtVert stops. Each neighbouring
 * pair of stops becomes one quad spanning x = -1 to 1 between the two stops' TheVertPos heights,
 * and each of its two horizontal edges takes one stop's colour. UpdateLists prepares the list
 * first: it creates two white default stops, reads the stops back from an existing mesh, or pins
 * the end stops to -1 and 1. CreateMeshIfNeeded, CalculateTriangles and UpdateColors then lay out
 * four vertices, six indices and four colours per quad. Adding, removing or moving a stop raises
 * CollectionChanged, and the handler rebuilds through UpdateMesh, which clears Mesh so the
 * geometry is recreated and not only recoloured.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using BRIRENEX.Common.Core;
using UnityEngine;

namespace cyreno.SlotsClub.Assets.Common.Scripts.MeshEditing
{
    [RequireComponent(typeof(MeshFilter))]
    public class RectangularVertexGradient : VertexGradient
    {
        [SerializeField]
        protected ObservableCollectionEx<float> ColorPositionsInternal;
        /// <summary>
        /// Ordered stops; every pair of neighbours forms one quad. UpdateLists replaces this
        /// collection outright when it is null or holds fewer than two entries, so code still
        /// holding the old collection no longer sees the stops used here.
        /// </summary>
        [SerializeField]
        protected ObservableCollectionEx<ColorAtVert> ColorsAtVertsInternal;
        [SerializeField]
        protected ObservableCollectionEx<Color> ColorValuesInternal;
        /// <summary>
        /// When true, DebugIfNeeded writes each init, update and collection event to the Unity
        /// console.
        /// </summary>
        public bool IsDebug = false;

        public ObservableCollectionEx<float> ColorPositions
        {
            get { return ColorPositionsInternal; }
            set { ColorPositionsInternal = value; }
        }

        public ObservableCollectionEx<Color> ColorValues
        {
            get { return ColorValuesInternal; }
            set { ColorValuesInternal = value; }
        }

        /// <summary>
        /// The setter only swaps the reference and leaves the CollectionChanged handler on the old
        /// collection; InitLinear is what attaches the handler to the current one.
        /// </summary>
        public ObservableCollectionEx<ColorAtVert> ColorsAtVerts
        {
            get { return ColorsAtVertsInternal; }
            set { ColorsAtVertsInternal = value; }
        }

        /// <summary>
        /// Four slots per stop, so 8 matches the two default stops. Awake, UpdateMesh and
        /// ReadDataFromMesh keep it in step with the list.
        /// </summary>
        int vertCount = 8;

        #region Public Methods
        /// <summary>
        /// The count is read after InitLinear because UpdateLists may swap in a new collection.
        /// Awake builds no mesh; that waits until UpdateColors or UpdateMesh runs.
        /// </summary>
        protected override void Awake()
        {
            MeshF = GetComponent<MeshFilter>();
            InitLinear();
            vertCount = ColorsAtVertsInternal.Count * 4;
        }

        public void InitLinear()
        {
            DebugIfNeeded("initiating...");
            UpdateLists();
            // Removing the handler before adding it leaves exactly one subscription when
            // InitLinear runs more than once, so each collection event triggers one rebuild.
            ColorsAtVertsInternal.CollectionChanged -= colorsColl_CollectionChanged;
            ColorsAtVertsInternal.CollectionChanged += colorsColl_CollectionChanged;
        }
        public void UpdateMesh()
        {
            DebugIfNeeded("updating mesh...");
            // CreateMeshIfNeeded returns early while a mesh exists, so clearing it forces new
            // geometry for the new stop count or positions. With Mesh null, UpdateLists also never
            // reads stops back from the old mesh.
            Mesh = null;
            UpdateLists();

            // Recomputed after UpdateLists, which may have replaced the list; for example, three
            // stops give 12.
            vertCount = ColorsAtVertsInternal.Count * 4;
            UpdateColors();
        }
        #endregion Public Methods

        #region Observer Method

        /// <summary>
        /// Add and Remove rebuild at once. Replace rebuilds only when IsDiffrent finds a changed
        /// value. Move and Reset are logged and leave the mesh as it is.
        /// </summary>
        void posColl_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    DebugIfNeeded("RectangularVertexGradient(pos) - Add");
                    UpdateMesh();
                    break;
                case NotifyCollectionChangedAction.Move:
                    DebugIfNeeded("RectangularVertexGradient(pos) - Move");
                    break;
                case NotifyCollectionChangedAction.Remove:
                    DebugIfNeeded("RectangularVertexGradient(pos) - Remove");
                    UpdateMesh();
                    break;
                case NotifyCollectionChangedAction.Replace:
                    DebugIfNeeded("RectangularVertexGradient(pos) - Replace");
                    if (IsDiffrent(e.NewItems, e.OldItems))
                    {
                        UpdateMesh();
                    }
                    break;
                case NotifyCollectionChangedAction.Reset:
                    DebugIfNeeded("RectangularVertexGradient(pos) - Reset");
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Uses the same event handling as posColl_CollectionChanged, applied to colour-value
        /// events.
        /// </summary>
        void valueColl_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    DebugIfNeeded("RectangularVertexGradient(value) - Add");
                    UpdateMesh();
                    break;
                case NotifyCollectionChangedAction.Move:
                    DebugIfNeeded("RectangularVertexGradient(value) - Move");
                    break;
                case NotifyCollectionChangedAction.Remove:
                    DebugIfNeeded("RectangularVertexGradient(value) - Remove");
                    UpdateMesh();
                    break;
                case NotifyCollectionChangedAction.Replace:
                    DebugIfNeeded("RectangularVertexGradient(value) - Replace");
                    if (IsDiffrent(e.NewItems, e.OldItems))
                    {
                        UpdateMesh();
                    }
                    break;
                case NotifyCollectionChangedAction.Reset:
                    DebugIfNeeded("RectangularVertexGradient(value) - Reset");
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Attached by InitLinear, and by UpdateLists when it replaces a short list. A Replace that
        /// changes only TheColor counts as equal in IsColorAtVertDiffrent, so it causes no rebuild.
        /// </summary>
        void colorsColl_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    DebugIfNeeded("RectangularVertexGradient(colors) - Add");
                    UpdateMesh();
                    break;
                case NotifyCollectionChangedAction.Move:
                    DebugIfNeeded("RectangularVertexGradient(colors) - Move");
                    break;
                case NotifyCollectionChangedAction.Remove:
                    DebugIfNeeded("RectangularVertexGradient(colors) - Remove");
                    UpdateMesh();
                    break;
                case NotifyCollectionChangedAction.Replace:
                    DebugIfNeeded("RectangularVertexGradient(colors) - Replace");
                    if (IsColorAtVertDiffrent(e.NewItems, e.OldItems))
                    {
                        UpdateMesh();
                    }
                    break;
                case NotifyCollectionChangedAction.Reset:
                    DebugIfNeeded("RectangularVertexGradient(colors) - Reset");
                    break;
                default:
                    break;
            }
        }
        #endregion

        /// <summary>
        /// Leaves at least two entries, the lowest at -1 and the highest at 1. Any exception is logged
        /// and not rethrown, so callers carry on with whatever state was reached.
        /// </summary>
        void UpdateLists()
        {
            try
            {
                // A null list with no mesh yields two white stops at -1 and 1, which make one
                // quad. A null list with an existing mesh is rebuilt from that mesh's vertices and
                // colours.
                if (ColorsAtVertsInternal == null)
                {
                    if (Mesh == null)
                    {
                        ColorsAtVertsInternal = new ObservableCollectionEx<ColorAtVert>()
                            {
                                new ColorAtVert()
                                {
                                    TheColor = Color.white,
                                    TheVertPos = -1f,
                                },                                
                                new ColorAtVert()
                                {
                                    TheColor = Color.white,
                                    TheVertPos = 1f,
                                },
                            };
                    }
                    else
                    {
                        ReadDataFromMesh();
                    }
                }

                // Zero or one stop cannot form a quad, so the list is swapped for the two-stop
                // default, and the handler is moved from the old collection to the new one.
                if (ColorsAtVertsInternal.Count < 2)
                {
                    ColorsAtVertsInternal.CollectionChanged -= colorsColl_CollectionChanged;
                    ColorsAtVertsInternal = new ObservableCollectionEx<ColorAtVert>()
                            {
                                new ColorAtVert()
                                {
                                    TheColor = Color.white,
                                    TheVertPos = -1f 
                                },
                                
                                new ColorAtVert()
                                {
                                    TheColor = Color.white,
                                    TheVertPos = 1f 
                                },
                            };
                    ColorsAtVertsInternal.CollectionChanged += colorsColl_CollectionChanged;
                }

                // Pinning runs before the sort and applies to the entries with the lowest and
                // highest TheVertPos.
                var byPosition = ColorsAtVertsInternal.OrderBy(c => c.TheVertPos).ToList();
                // ColorAtVert is a class, so these assignments change the objects held in the
                // collection itself. Example: stops at -0.5, 0 and 0.3 become -1, 0 and 1. Setting
                // a field raises no CollectionChanged, so this step does not re-enter the
                // handlers.
                byPosition[0].TheVertPos = -1;
                byPosition[byPosition.Count - 1].TheVertPos = 1;

                //sort by the value
                ColorsAtVertsInternal.Sort(ListSortDirection.Ascending, false);
            }
            catch (Exception ex)
            {
                Debug.LogException(ex);
            }
        }

        /// <summary>
        /// Writes colours in the same four-per-quad order CreateMeshIfNeeded uses for vertices:
        /// quad k gets stop k, stop k+1, stop k+1, stop k. Example with three stops A, B, C:
        /// A,B,B,A then B,C,C,B, and the remaining four of the 12 slots stay at (0,0,0,0).
        /// </summary>
        public override void UpdateColors()
        {
            CreateMeshIfNeeded();

            // Copies the public colours into the base fields; the colours this method writes come
            // only from the stops.
            InColorInternal = InColor;
            OutColorInternal = OutColor;
            
            // Mesh.colors needs one entry per mesh vertex, so this relies on vertCount matching
            // the vertex array that CreateMeshIfNeeded sized from it.
            var colors = new Color[vertCount];
            if (ColorsAtVerts == null)
            {
                UpdateLists();
            }
            // One quad per neighbouring pair, so n stops give n - 1 quads.
            int colorsAtVertsCount = ColorsAtVerts.Count - 1;
            int index = 0;
            int iterCounter = 0;
            for (int i = 0; i < colorsAtVertsCount; i++)
            {
                colors[index] = ColorsAtVerts[iterCounter].TheColor;
                colors[index + 1] = ColorsAtVerts[iterCounter + 1].TheColor;
                colors[index + 2] = ColorsAtVerts[iterCounter + 1].TheColor;
                colors[index + 3] = ColorsAtVerts[iterCounter].TheColor;
                index += 4;
                iterCounter += 1;
            }
            Mesh.colors = colors;
        }

        /// <summary>
        /// Lays out quad k with corners (-1, pos k), (-1, pos k+1), (1, pos k+1) and (1, pos k).
        /// Arrays are sized from vertCount at four per stop, one quad more than the loop fills, so
        /// the last four vertices stay at the origin.
        /// </summary>
        protected override void CreateMeshIfNeeded()
        {
            if (Mesh != null)
                return;

            var vertices = new Vector3[vertCount];
            // vertCount * 3 is twice the six indices per stop that CalculateTriangles writes;
            // entries it leaves unwritten stay 0 and form zero-area triangles on vertex 0.
            var triangles = new int[vertCount * 3];

            int colorsAtVertsCount = ColorsAtVerts.Count - 1;
            int index = 0;
            int iterCounter = 0;
            for (int i = 0; i < colorsAtVertsCount; i++)
            {
                vertices[index] = new Vector3(-1, ColorsAtVerts[iterCounter].TheVertPos);
                vertices[index + 1] = new Vector3(-1, ColorsAtVerts[iterCounter + 1].TheVertPos);
                vertices[index + 2] = new Vector3(1, ColorsAtVerts[iterCounter + 1].TheVertPos);
                vertices[index + 3] = new Vector3(1, ColorsAtVerts[iterCounter].TheVertPos);
                index += 4;
                iterCounter += 1;
            }
            FinishMeshSetup(triangles, vertices);
        } 

        /// <summary>
        /// Splits quad k into triangles (4k, 4k+1, 4k+2) and (4k, 4k+2, 4k+3). The loop runs once
        /// per stop, not once per pair, so the final two triangles index the four spare vertices at
        /// the origin. Example with two stops: 0,1,2,0,2,3,4,5,6,4,6,7, then 12 zeros.
        /// </summary>
        protected override void CalculateTriangles(int[] triangles)
        {
            int colorsAtVertsCount = ColorsAtVertsInternal.Count;
            int index = 0;
            int iterCounter = 0;
            for (int i = 0; i < colorsAtVertsCount; i++)
            {
                triangles[index] = iterCounter;
                triangles[index + 1] = iterCounter + 1;
                triangles[index + 2] = iterCounter + 2;
                triangles[index + 3] = iterCounter;
                triangles[index + 4] = iterCounter + 2;
                triangles[index + 5] = iterCounter + 3;
                index += 6;
                iterCounter += 4;
            }
        }

        /// <summary>
        /// A change in length counts as different. Otherwise items are compared pairwise with
        /// object.Equals, which compares boxed floats by exact value.
        /// </summary>
        bool IsDiffrent(IList a, IList b)
        {
            if (a.Count != b.Count)
            {
                return true;
            }
            for (int i = 0; i < a.Count; i++)
            {
                if (!object.Equals(a[i], b[i]))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Each item is cast to ColorAtVert, so an item of another type throws InvalidCastException
        /// and a null item throws on the field access. Only TheVertPos is compared, using
        /// Mathf.Approximately, so a colour-only change counts as equal.
        /// </summary>
        bool IsColorAtVertDiffrent(IList a, IList b)
        {
            if (a.Count != b.Count)
            {
                return true;
            }
            for (int i = 0; i < a.Count; i++)
            {
                ColorAtVert t1 = (ColorAtVert)a[i];
                ColorAtVert t2 = (ColorAtVert)b[i];
                if (!Mathf.Approximately(t1.TheVertPos, t2.TheVertPos))
                    return true;
            }
            return false;
        }

        void DebugIfNeeded(string log)
        {
            if (IsDebug)
                Debug.Log(log);
        }


        /// <summary>
        /// Reverses the layout written by CreateMeshIfNeeded and UpdateColors, making one stop per
        /// four mesh vertices. In each loop the second write to a stop overwrites the first, and
        /// the next quad overwrites stop k+1 again. So stop k ends with vertex 4k+3, and the last
        /// stop ends with vertex 4(n-2)+2. Example with 12 vertices: the three stops take vertices
        /// 3, 7 and 6.
        /// </summary>
        void ReadDataFromMesh()
        {
            // maxVert is the quad count, one less than the stop count. A mesh with fewer than
            // eight vertices yields at most one stop, which UpdateLists then replaces with the
            // defaults.
            int maxVert = (Mesh.vertexCount / 4) - 1;
            int index = 0;
            int increment = 0;
            var vert = Mesh.vertices;
            // Assigned through the property, so no CollectionChanged handler is attached here;
            // InitLinear attaches one after UpdateLists returns.
            ColorsAtVerts = new ObservableCollectionEx<ColorAtVert>();
            for (int i = 0; i < Mesh.vertexCount / 4; i++)
            {
                ColorsAtVerts.Add(new ColorAtVert());
            }
            vertCount = ColorsAtVerts.Count * 4;
            // A mesh without vertex colours returns an empty array here, so the indexing below
            // throws; UpdateLists catches and logs the exception.
            var colors = Mesh.colors;

            for (int i = 0; i < maxVert; i++)
            {
                ColorsAtVerts[increment].TheColor = colors[index];
                ColorsAtVerts[increment + 1].TheColor = colors[index + 1];
                ColorsAtVerts[increment + 1].TheColor = colors[index + 2];
                ColorsAtVerts[increment].TheColor = colors[index + 3];
                index += 4;
                increment += 1;
            }

            index = 0;
            increment = 0;
            for (int i = 0; i < maxVert; i++)
            {
                ColorsAtVerts[increment].TheVertPos = vert[index].y;
                ColorsAtVerts[increment + 1].TheVertPos = vert[index + 1].y;
                ColorsAtVerts[increment + 1].TheVertPos = vert[index + 2].y;
                ColorsAtVerts[increment].TheVertPos = vert[index + 3].y;
                index += 4;
                increment += 1;
            }
        }
    }

    /// <summary>
    /// One stop of the gradient: a colour and a height in mesh space, between -1 and 1 once
    /// UpdateLists has run. As a reference type, lists built from the collection with OrderBy or
    /// ToList share these same objects.
    /// </summary>
    public class ColorAtVert : IComparable
    {
        public Color TheColor;
        public float TheVertPos;

        /// <summary>
        /// Reverses the natural float order. For this = 1 and other = -1 it returns
        /// (-1).CompareTo(1) = -1, so the higher TheVertPos sorts first in an ascending sort. obj
        /// must be a non-null ColorAtVert, or the cast or the field access throws.
        /// </summary>
        public int CompareTo(object obj)
        {
            ColorAtVert otherColorAtVert = (ColorAtVert)obj;

            //inverted because we want to sort by descent
            return otherColorAtVert.TheVertPos.CompareTo(TheVertPos);
        }
    }
}
