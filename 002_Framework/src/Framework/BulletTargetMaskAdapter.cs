/*
 * Copies the bullet's EnemyLayer into this object's ITargetMask each time the bullet raises
 * StartEvent. The listener is added in Awake and removed in OnDestroy, so _bullet must be assigned
 * beforehand.
 */
using TelraNor.Bullet2D;
using UnityEngine;

namespace Framework
{
    public class BulletTargetMaskAdapter : MonoBehaviour
    {
        [SerializeField] private Bullet2D _bullet;
        private ITargetMask _targetMask;

        private void Awake()
        {
            _targetMask = GetComponent<ITargetMask>();
            _bullet.StartEvent.AddListener(OnStart);
        }

        private void OnDestroy()
        {
            _bullet.StartEvent.RemoveListener(OnStart);
        }

        private void OnStart()
        {
            _targetMask.TargetMask = _bullet.EnemyLayer;
        }
    }
}
