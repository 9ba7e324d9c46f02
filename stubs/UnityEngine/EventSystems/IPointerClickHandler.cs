// Stand-in for the Unity engine: Unity is not on these machines.
namespace UnityEngine.EventSystems
{
    /// <summary>Receives a click (press and release) on the object.</summary>
    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }
}
