using System.Collections.Generic;
using BRIRENEX.Common.Modularity;
using UnityEngine;

namespace cyreno.SlotsClub.Assets.Common.Scripts
{
    /// <summary>
    /// Keeps the copies made of each prefab and hands out an inactive one before making another.
    /// A copy is free again once it is inactive, whether PoolDestroy or its user switched it off.
    /// Copies destroyed with their scene are dropped from the pool.
    /// </summary>
    [IocTypeMap(typeof(IPooler), true, false)]
    public class Pooler : IPooler
    {
        private readonly Dictionary<GameObject, List<GameObject>> _poolByPrefab = new Dictionary<GameObject, List<GameObject>>();

        #region IPooler

        public GameObject PoolCreate(GameObject gameObj, Vector3 position, Quaternion rotation)
        {
            var pooled = GetFreeCopy(gameObj);

            if (pooled == null)
            {
                pooled = (GameObject)Object.Instantiate(gameObj, position, rotation);
                _poolByPrefab[gameObj].Add(pooled);
            }
            else
            {
                pooled.transform.position = position;
                pooled.transform.rotation = rotation;
            }

            pooled.SetActive(true);
            return pooled;
        }

        public GameObject PoolCreate(GameObject gameObj, Vector3 position)
        {
            return PoolCreate(gameObj, position, gameObj.transform.rotation);
        }

        public GameObject PoolCreate(GameObject gameObj)
        {
            return PoolCreate(gameObj, gameObj.transform.position, gameObj.transform.rotation);
        }

        /// <summary>
        /// Switches the copy off, so the next PoolCreate of its prefab can hand it out again.
        /// </summary>
        public void PoolDestroy(GameObject gameObj)
        {
            if (gameObj != null)
            {
                gameObj.SetActive(false);
            }
        }

        /// <summary>
        /// Switches off every copy made of the prefab.
        /// </summary>
        public void PoolDestroyAll(GameObject gameObj)
        {
            List<GameObject> copies;
            if (!_poolByPrefab.TryGetValue(gameObj, out copies))
            {
                return;
            }

            foreach (var copy in copies)
            {
                PoolDestroy(copy);
            }
        }

        #endregion

        private GameObject GetFreeCopy(GameObject prefab)
        {
            List<GameObject> copies;
            if (!_poolByPrefab.TryGetValue(prefab, out copies))
            {
                copies = new List<GameObject>();
                _poolByPrefab[prefab] = copies;
            }

            copies.RemoveAll(copy => copy == null);

            foreach (var copy in copies)
            {
                if (!copy.activeSelf)
                {
                    return copy;
                }
            }

            return null;
        }
    }
}
