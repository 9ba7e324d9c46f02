// Stand-in for the Unity engine: Unity is not on these machines.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>Base of the UI elements that draw. Nothing is drawn; the colour is kept (white until set).</summary>
    public abstract class Graphic : UIBehaviour
    {
        private Color _color = Color.white;

        public virtual Color color
        {
            get { return _color; }
            set { _color = value; }
        }
    }
}
