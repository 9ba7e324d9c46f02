// Stand-in for the Unity engine: Unity is not on these machines.
namespace UnityEngine
{
    /// <summary>The graphics quality levels, with Unity's default names; the device runs at the highest.</summary>
    public static class QualitySettings
    {
        private static readonly string[] s_Names = { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" };

        public static string[] names
        {
            get { return (string[])s_Names.Clone(); }
        }

        public static int antiAliasing
        {
            get { return 0; }
        }

        public static int GetQualityLevel()
        {
            return s_Names.Length - 1;
        }
    }
}
