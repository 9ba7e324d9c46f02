// Stand-in for the Unity engine: Unity is not on these machines.
namespace UnityEngine
{
    /// <summary>How far the graphics device supports textures whose sizes are not powers of two.</summary>
    public enum NPOTSupport
    {
        None = 0,
        Restricted = 1,
        Full = 2
    }
}
