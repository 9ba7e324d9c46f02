using UnityEngine;

namespace BRIRENEX.Common.Core
{
    /// <summary>
    /// Receives the screen positions of one touch (or mouse press) from the input dispatcher.
    /// Returning true from OnInputBegan or OnInputMoved takes the touch: the remaining events of
    /// that touch go to this listener alone.
    /// </summary>
    public interface IInputListener
    {
        bool OnInputBegan(Vector2 position);

        bool OnInputMoved(Vector2 position);

        void OnInputStationary(Vector2 position);

        void OnInputEnded(Vector2 position);
    }
}
