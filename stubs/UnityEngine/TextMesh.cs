// Stand-in for the Unity engine: Unity is not on these machines.
namespace UnityEngine
{
    /// <summary>3D text drawn by the MeshRenderer beside it. Its settings are kept; nothing is drawn.</summary>
    public class TextMesh : Component
    {
        public TextMesh()
        {
            text = string.Empty;
            color = Color.white;
            lineSpacing = 1f;
            tabSize = 4f;
            offsetZ = 0f;
        }

        public string text { get; set; }

        public Font font { get; set; }

        public int fontSize { get; set; }

        public FontStyle fontStyle { get; set; }

        public float offsetZ { get; set; }

        public TextAnchor anchor { get; set; }

        public TextAlignment alignment { get; set; }

        public float lineSpacing { get; set; }

        public float tabSize { get; set; }

        public bool richText { get; set; }

        public Color color { get; set; }
    }
}
