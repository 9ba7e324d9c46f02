// Stand-in for the Unity engine: Unity is not on these machines.
namespace UnityEngine
{
    /// <summary>Holds the mesh that the MeshRenderer beside it draws.</summary>
    public class MeshFilter : Component
    {
        private Mesh _sharedMesh;
        private Mesh _mesh;

        /// <summary>The mesh as assigned, shared with other filters; the own copy once <see cref="mesh"/> was read.</summary>
        public Mesh sharedMesh
        {
            get { return _sharedMesh; }
            set
            {
                _sharedMesh = value;
                _mesh = null;
            }
        }

        /// <summary>This filter's own mesh, never null: a copy of the shared mesh (a new mesh when there is none) on first read.</summary>
        public Mesh mesh
        {
            get
            {
                // A copy made by Instantiate still holds the original's mesh: it makes its own as well.
                if (_mesh == null || !ReferenceEquals(_mesh.Owner, this))
                {
                    _mesh = _sharedMesh != null ? _sharedMesh.Copy() : new Mesh();
                    _mesh.Owner = this;
                    _sharedMesh = _mesh;
                }
                return _mesh;
            }
            set
            {
                _sharedMesh = value;
                _mesh = value;
                if (value != null)
                {
                    value.Owner = this;
                }
            }
        }
    }
}
