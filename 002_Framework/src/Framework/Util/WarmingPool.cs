/*
 * During Awake, asks PoolFactory to warm a pool for each prefab and size in _prePoolData, skipping
 * a null array.
 */
using UnityEngine;

namespace Framework.Util
{
    public class WarmingPool : MonoBehaviour
    {
        [SerializeField] private PrePoolData[] _prePoolData;

        private void Awake()
        {
            if (_prePoolData != null)
            {
                foreach (PrePoolData data in _prePoolData)
                {
                    PoolFactory.WarmPool(data.Prefab, data.Size);
                }
            }
        }
    }
}
