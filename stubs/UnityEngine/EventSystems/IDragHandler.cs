// Stand-in for the Unity engine: Unity is not on these machines.
namespace UnityEngine.EventSystems
{
    /// <summary>Receives a drag that began on the object.</summary>
    public interface IDragHandler : IEventSystemHandler
    {
        void OnDrag(PointerEventData eventData);
    }
}
