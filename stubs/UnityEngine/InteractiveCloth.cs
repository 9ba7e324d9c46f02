// Stand-in for the Unity engine: Unity is not on these machines.
namespace UnityEngine
{
    /// <summary>A cloth simulation (Unity 4). Not simulated: forces are taken and dropped.</summary>
    public class InteractiveCloth : Component
    {
        public void AddForceAtPosition(Vector3 force, Vector3 position, float radius, ForceMode mode)
        {
        }
    }
}
