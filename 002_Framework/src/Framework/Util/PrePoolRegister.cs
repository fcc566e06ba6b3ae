/*
 * Declares PrePoolData, a serializable prefab-and-size pair, and a component that asks PoolFactory
 * to warm a pool for each listed pair during Awake. A null array is skipped.
 */
using System;
using UnityEngine;

[Serializable]
public class PrePoolData
{
    public GameObject Prefab;
    public int Size;
}

namespace Framework.Util
{
    public class PrePoolRegister : MonoBehaviour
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
