// Stand-in for the Unity engine: Unity is not on these machines.
namespace UnityEngine
{
    /// <summary>A font, with the material its text is drawn with.</summary>
    public class Font : Object
    {
        private Material _material;

        /// <summary>Never null: a material is made on first read.</summary>
        public Material material
        {
            get
            {
                if (_material == null)
                {
                    _material = new Material(Shader.Find("GUI/Text Shader"));
                }
                return _material;
            }
            set { _material = value; }
        }
    }
}
