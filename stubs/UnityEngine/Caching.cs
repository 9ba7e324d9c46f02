// Stand-in for the Unity engine: Unity is not on these machines.
namespace UnityEngine
{
    /// <summary>The asset bundle cache: always ready and empty, since there are no bundles here.</summary>
    public static class Caching
    {
        public static bool ready
        {
            get { return true; }
        }

        public static long spaceOccupied
        {
            get { return 0L; }
        }

        public static bool IsVersionCached(string url, int version)
        {
            return false;
        }

        public static bool CleanCache()
        {
            return true;
        }
    }
}
