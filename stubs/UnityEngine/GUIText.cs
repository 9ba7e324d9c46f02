// Stand-in for the Unity engine: Unity is not on these machines.
namespace UnityEngine
{
    /// <summary>Screen text of the old GUI layer. Its text is kept; nothing is drawn.</summary>
    public class GUIText : Behaviour
    {
        public GUIText()
        {
            text = string.Empty;
        }

        public string text { get; set; }
    }
}
