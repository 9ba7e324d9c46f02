// Stand-in for the Unity engine: Unity is not on these machines.
namespace UnityEngine
{
    /// <summary>A Java class reached through JNI on Android; see <see cref="AndroidJavaObject"/>: calls are logged only.</summary>
    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
            : base(className)
        {
        }
    }
}
