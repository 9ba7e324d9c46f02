// Stand-in for the Unity engine: Unity is not on these machines.
namespace UnityEngine.UI
{
    /// <summary>A UI text box. Its text is kept (the player's typing sets it).</summary>
    public class InputField : Selectable
    {
        private string _text = string.Empty;

        public string text
        {
            get { return _text; }
            set { _text = value ?? string.Empty; }
        }
    }
}
