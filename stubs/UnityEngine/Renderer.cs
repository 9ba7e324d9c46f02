// Stand-in for the Unity engine: Unity is not on these machines.
namespace UnityEngine
{
    /// <summary>
    /// Base of the components that draw. Nothing is drawn: a renderer keeps its materials, sorting and enabled flag.
    /// <see cref="material"/> is never null: reading it makes this renderer's own copy of the shared material (a
    /// new material when there is none), as Unity does. <see cref="bounds"/> is the world box of what the renderer
    /// shows (the sprite, the mesh), placed by the transform.
    /// </summary>
    public class Renderer : Component
    {
        private Material _sharedMaterial;
        private Material _material;

        public Renderer()
        {
            enabled = true;
            sortingLayerName = "Default";
        }

        public bool enabled { get; set; }

        public int sortingOrder { get; set; }

        public string sortingLayerName { get; set; }

        /// <summary>This renderer's own material; changing it changes no other renderer.</summary>
        public Material material
        {
            get
            {
                // A copy made by Instantiate still holds the original's material: it makes its own as well.
                if (_material == null || !ReferenceEquals(_material.Owner, this))
                {
                    _material = _sharedMaterial != null ? new Material(_sharedMaterial) : new Material(Shader.Find("Diffuse"));
                    _material.name = (_sharedMaterial != null ? _sharedMaterial.name : "Default-Material") + " (Instance)";
                    _material.Owner = this;
                    _sharedMaterial = _material;
                }
                return _material;
            }
            set
            {
                _sharedMaterial = value;
                _material = null;
            }
        }

        /// <summary>The material as assigned, shared with other renderers; the own copy once <see cref="material"/> was read.</summary>
        public Material sharedMaterial
        {
            get { return _sharedMaterial; }
            set
            {
                _sharedMaterial = value;
                _material = null;
            }
        }

        /// <summary>The world box of what the renderer shows.</summary>
        public Bounds bounds
        {
            get { return Bounds.ToWorld(LocalBounds, transform); }
        }

        /// <summary>The box of what the renderer shows, in its own space (empty here; a sprite or a mesh in the subclasses).</summary>
        internal virtual Bounds LocalBounds
        {
            get { return new Bounds(Vector3.zero, Vector3.zero); }
        }
    }
}
