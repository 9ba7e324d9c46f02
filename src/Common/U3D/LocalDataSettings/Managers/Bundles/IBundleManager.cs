/*
 * Loads Unity assets by bundle id and asset name in three ways: synchronously, through a callback,
 * or as arrays. It also stops downloads and reports bundle configuration flags.
 */
using System;
using UnityEngine;

namespace cyreno.SlotsClub.Common.U3D.LocalDataSettings.Managers.Bundles
{
    public interface IBundleManager
    {
        T GetAsset<T>(int id, string astName) where T : UnityEngine.Object;
        /// <summary>
        /// Returns nothing; the loaded asset arrives only through callback.
        /// </summary>
        void GetAssetAsync<T>(int id, string astName, Action<T> callback) where T : UnityEngine.Object;
        T[] GetAssets<T>(int id, string astName) where T : UnityEngine.Object;
        void StopCurrentDownload(bool isToUnloadBundle);
        bool UseBundles { get; }
        bool UseTestBundles { get; }
        bool IsRequestReceived { get; }
        string ConfigTestFileAddress { get; }

    }
}
