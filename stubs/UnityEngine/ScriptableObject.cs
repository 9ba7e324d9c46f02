// Stand-in for the Unity engine: Unity is not on these machines.
namespace UnityEngine
{
    /// <summary>A data object that is not attached to a GameObject.</summary>
    public class ScriptableObject : Object
    {
    }
}
