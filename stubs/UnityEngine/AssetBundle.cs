// Stand-in for the Unity engine: Unity is not on these machines.
using System;

namespace UnityEngine
{
    /// <summary>An asset bundle. None are ever downloaded here, so a bundle holds nothing.</summary>
    public class AssetBundle : Object
    {
        public Object Load(string name)
        {
            return null;
        }


        public Object[] LoadAll(Type type)
        {
            return new Object[0];
        }

        public AssetBundleRequest LoadAsync(string name, Type type)
        {
            AssetBundleRequest request = new AssetBundleRequest();
            request.Complete();
            return request;
        }

        public bool Contains(string name)
        {
            return false;
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
            m_Destroyed = true;
        }
    }
}
