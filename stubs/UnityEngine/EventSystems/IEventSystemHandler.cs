// Stand-in for the Unity engine: Unity is not on these machines.
namespace UnityEngine.EventSystems
{
    /// <summary>Base of the interfaces through which components receive the event system's events.</summary>
    public interface IEventSystemHandler
    {
    }
}
