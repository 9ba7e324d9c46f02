// Stand-in for the Unity engine: Unity is not on these machines.
namespace UnityEngine
{
    /// <summary>Receives each log message.</summary>
    public delegate void LogCallback(string condition, string stackTrace, LogType type);
}
