// Stand-in for the Unity engine: Unity is not on these machines.
namespace UnityEngine
{
    /// <summary>
    /// A Java class reached through JNI on Android; see <see cref="AndroidJavaObject"/>: its static calls go to the
    /// class's stand-in, if one is loaded, and are logged otherwise.
    /// </summary>
    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
            : base(className, FindClass(className))
        {
        }
    }
}
