// Stand-in for the Unity engine: Unity is not on these machines.
namespace UnityEngine
{
    /// <summary>A 2D collider. Its enabled flag is kept; the event system's clicks on ButtonTriggers require it.</summary>
    public class Collider2D : Behaviour
    {
    }
}
