// Stand-in for the Unity engine: Unity is not on these machines.
namespace UnityEngine.UI
{
    /// <summary>A UI label. Its text is kept; nothing is drawn.</summary>
    public class Text : MaskableGraphic
    {
        private string _text = string.Empty;

        public virtual string text
        {
            get { return _text; }
            set { _text = value ?? string.Empty; }
        }
    }
}
