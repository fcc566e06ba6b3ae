using System;
using UnityEngine;

namespace LanrarixGames.Pooling
{
    public static class PoolManager
    {
        /// <summary>Raised for every object PoolFactory hands out, new or reused, once it is active.</summary>
        public static event Action<GameObject> OnSpawnEvent;

        internal static void RaiseSpawn(GameObject go)
        {
            if (OnSpawnEvent != null)
            {
                OnSpawnEvent(go);
            }
        }
    }
}
