namespace BRIRENEX.Common.Helpers
{
    /// <summary>
    /// Receives the text a ReadFileTask read.
    /// </summary>
    public interface IReadFileCallback
    {
        void OnReadCompleted(string resultStr);
    }
}
