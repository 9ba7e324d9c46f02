// Stand-in for the Unity engine: Unity is not on these machines.
namespace UnityEngine.Events
{
    /// <summary>A listener of a <see cref="UnityEvent"/>.</summary>
    public delegate void UnityAction();
}
