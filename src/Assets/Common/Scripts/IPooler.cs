/*
 * Contract for pooled creation and release of GameObjects from a prefab.
 */
using cyreno.SlotsClub.Common.U3D.Networking.Commands;
using UnityEngine;

namespace cyreno.SlotsClub.Assets.Common.Scripts
{
    public interface IPooler
    {
        /// <summary>
        /// The overloads differ only by whether a position and rotation are given for the pooled
        /// instance.
        /// </summary>
        GameObject PoolCreate(GameObject gameObj, Vector3 position, Quaternion rotation);

        GameObject PoolCreate(GameObject gameObj, Vector3 position);

        GameObject PoolCreate(GameObject gameObj);

        void PoolDestroy(GameObject gameObj);

        void PoolDestroyAll(GameObject gameObj);
    }
}
