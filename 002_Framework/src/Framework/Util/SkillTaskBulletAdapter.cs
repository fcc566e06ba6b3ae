/*
 * Subscribes in Awake and, each time the bullet raises StartEvent, copies the bullet's Owner into
 * the skill task's Caster.
 */
using Framework.Tasks;
using TelraNor.Bullet2D;
using UnityEngine;

namespace Framework.Util
{
    public class SkillTaskBulletAdapter : MonoBehaviour
    {
        [SerializeField] private Bullet2D _bullet;
        [SerializeField] private SkillTask _task;

        private void Awake()
        {
            _bullet.StartEvent.AddListener(OnStartBullet);
        }

        private void OnStartBullet()
        {
            _task.Caster = _bullet.Owner;
        }
    }
}
