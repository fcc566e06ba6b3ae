/*
 * While an enemy collider stays inside this bullet's trigger, pushes its transform along the
 * bullet's right direction at _speed units per fixed-time second. Transforms are cached by
 * collider instance id in a dictionary that Awake creates before the first OnEnable, and each
 * enable empties it.
 */
using System.Collections.Generic;
using TelraNor.Bullet2D;
using UnityEngine;

namespace Framework
{
    public class BulletPushBack : MonoBehaviour
    {
        [SerializeField] private float _speed = 10f;
        private Bullet2D _bullet;
        private Transform _trans;
        private Dictionary<int, Transform> _transDict;

        private void OnEnable()
        {
            _transDict.Clear();
        }

        private void Awake()
        {
            _trans = transform;
            _bullet = GetComponent<Bullet2D>();
            _transDict = new Dictionary<int, Transform>(3);
        }

        private void OnTriggerStay2D(Collider2D collider)
        {
            if (!_bullet.EnemyLayer.Contains(collider.gameObject))
                return;

            Transform target = null;
            var id = collider.GetInstanceID();
            if (_transDict.ContainsKey(id))
            {
                target = _transDict[id];
            }
            else
            {
                target = collider.transform;
                _transDict.Add(id, target);
            }

            // Example: _speed 10 with a 0.02 s fixed step moves the target 0.2 units per physics
            // step.
            target.position += _trans.right * _speed * Time.fixedDeltaTime;
        }
    }
}
