/*
 * Task that, when begun, copies the source dealer's base damage into the target dealer's damage
 * value and completes at once.
 */
using LanrarixGames.TaskManagement;
using Framework.Damage;

namespace Framework.Tasks
{
    using UnityEngine;

    public class SyncBaseDamage : Task
    {
        [SerializeField]
        private DamageDealer _source;

        [SerializeField]
        private DamageDealer _target;

        public override void Begin()
        {
            base.Begin();

            _target.DamageSource.Value = _source.DamageSource.BaseDamage;

            IsCompleted = true;
        }
    }
}
