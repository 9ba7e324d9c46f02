// Stand-in for the Unity engine: Unity is not on these machines.
namespace UnityEngine
{
    /// <summary>Base of the things a coroutine can yield to wait on.</summary>
    public class YieldInstruction
    {
    }
}
