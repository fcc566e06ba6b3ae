/*
 * Spawns a prefab through PoolFactory at a fixed world position with no rotation on Begin, and can
 * pre-fill that prefab's pool during UnityAwake.
 */
using LanrarixGames.TaskManagement;
using UnityEngine;

namespace Framework.Tasks
{
    public class SpawnGameObjectAt : Task
    {
        [SerializeField]
        private GameObject _prefab;
        [SerializeField]
        private Vector3 _position;
        [SerializeField]
        [Range(0, 20)]
        private int _poolingAmount;

        public GameObject Prefab
        {
            get { return _prefab; }
        }

        public override void UnityAwake()
        {
            base.UnityAwake();

            // A pooling amount of 0 skips warming; the inspector range caps it at 20.
            if (_poolingAmount > 0)
            {
                PoolFactory.WarmPool(_prefab, _poolingAmount);
            }
        }

        public override void Begin()
        {
            base.Begin();

            PoolFactory.Spawn(_prefab, _position, Quaternion.identity);

            IsCompleted = true;
        }
    }
}
