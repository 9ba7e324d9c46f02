// Stand-in for the Unity engine: Unity is not on these machines.
namespace UnityEngine
{
    /// <summary>An asset loaded from a bundle.</summary>
    public class AssetBundleRequest : AsyncOperation
    {
        public Object asset
        {
            get { return null; }
        }
    }
}
