// Stand-in for the Unity engine: Unity is not on these machines.
namespace UnityEngine
{
    public class MonoBehaviour
    {
    }
}
