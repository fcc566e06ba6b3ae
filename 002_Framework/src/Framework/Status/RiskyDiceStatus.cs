using Framework.Character;
using Framework.Damage;
using UnityEngine;

namespace Framework.Status
{
    /// <summary>
    /// A dice put on an enemy by the RiskyDice skill, which copies its damage into the
    /// DamageDealer beside this status. When the status ends the dice goes off (Chain): its holder
    /// takes that damage from the actor that threw it.
    /// </summary>
    public class RiskyDiceStatus : BaseStatus
    {
        private DamageDealer _damageDealer;
        private Actor _holder;

        protected override void Awake()
        {
            base.Awake();
            _damageDealer = GetComponent<DamageDealer>();
        }

        public override void StartStatus()
        {
            base.StartStatus();
            _holder = GetComponentInParent<Actor>();
        }

        protected override void End()
        {
            base.End();
            if (_holder != null)
            {
                Chain();
            }
        }

        protected virtual void Chain()
        {
            var thrower = SourceGameObject != null ? SourceGameObject.GetComponent<Actor>() : null;
            _damageDealer.DealDamage(thrower, _holder, _damageDealer.DamageSource.SourceSkillId);
        }
    }
}
