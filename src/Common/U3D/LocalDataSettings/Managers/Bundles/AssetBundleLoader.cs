/*
 * Loads one typed asset from an AssetBundle in a coroutine and hands it to a callback. It then
 * unloads the bundle, so each bundle serves a single load through this class.
 */
using System;
using System.Collections;

using UnityEngine;

namespace cyreno.SlotsClub.Common.U3D.LocalDataSettings.Managers.Bundles
{
    public class AssetBundleLoader : MonoBehaviour
    {
        public void LoadAssetAsync<T>(AssetBundle bundle, string astName, Action<T> callback)
            where T : UnityEngine.Object
        {
            StartCoroutine(LoadAssetCoroutine(bundle, astName, callback));
        }

        public IEnumerator LoadAssetCoroutine<T>(AssetBundle bundle, string astName, Action<T> callback)
            where T : UnityEngine.Object
        {
            var request = bundle.LoadAsync(astName, typeof(T));
            yield return request;

            // The result is null when no asset with that name and type exists, and the callback
            // still runs with null.
            var assetObj = request.asset as T;
            callback.Invoke(assetObj);
            
            // Passing false frees the bundle while keeping loaded objects alive, so the asset
            // given to the callback stays usable.
            bundle.Unload(false);
        }
    }
}
