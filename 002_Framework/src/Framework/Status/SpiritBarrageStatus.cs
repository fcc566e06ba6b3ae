/*
 * Status that, while active, lowers the actor's damage-received multiplier and totals the health
 * damage reported through "dtd" messages. When it ends, it broadcasts a heal for the actor of 20%
 * of that total, capped at 20% of max health. When _healAllies is set, each other in-sight ally
 * gets 20% of the total, capped at 10% of its own max health. The modifier is then removed.
 */
using LanrarixGames;
using Framework.Character;
using LanrarixGames.Attributes;
using Framework.Damage;
using LanrarixGames.EventSystem;
using LanrarixGames.Util;
using UnityEngine;

namespace Framework.Status
{
    public class SpiritBarrageStatus : BaseStatus
    {
        [Range(0f, 1f)]
        [SerializeField]
        private float _reduceDamagePercentage;

        [SerializeField]
        private bool _healAllies;

        private Actor _actor;
        private AttributeModifier _mod;
        private float _damageReceive;

        protected override void Awake()
        {
            base.Awake();

            // A PercentAdd modifier of -_reduceDamagePercentage: a setting of 0.3 subtracts 0.3
            // from the damage-received multiplier.
            _mod = new AttributeModifier(-_reduceDamagePercentage, AttributeModType.PercentAdd);
            // The listener is added in Awake and hears all damage messages; OnDamageToHealth keeps
            // only those whose defender is this status's actor.
            Messenger.AddListener<Actor, Actor, float, DamageSource>("dtd", OnDamageToHealth);
        }

        private void OnDamageToHealth(Actor attacker, Actor defender, float damage, DamageSource source)
        {
            if (defender != _actor) return;
            _damageReceive += damage;
        }

        public override void StartStatus()
        {
            base.StartStatus();

            // The running total is reset on each activation, so the heal only reflects damage
            // taken during this activation.
            _damageReceive = 0;
            _actor = GetComponentInParent<Actor>();
            if (_actor != null)
            {
                _actor.Attribute.AddModifier("dmg receive mul", _mod, null);
            }
        }

        protected override void End()
        {
            base.End();

            if (_actor != null)
            {
                // Example: 500 damage taken with max health 1000 heals 100, below the 200 cap.
                Messenger.Broadcast<int, float>("hchange", _actor.gameObject.GetInstanceID(), Mathf.Clamp(_damageReceive * 0.2f, 0f, _actor.Health.MaxHealth * 0.2f));
                
                if (_healAllies)
                {
                    foreach (var ally in _actor.TargetFinder.InSightAllies)
                    {
                        if (ally != _actor)
                            Messenger.Broadcast<int, float>("hchange", ally.gameObject.GetInstanceID(), Mathf.Clamp(_damageReceive * 0.2f, 0f, ally.Health.MaxHealth * 0.1f));
                    }
                }
                // The modifier is removed after the heal broadcasts.
                _actor.Attribute.RemoveModifier("dmg receive mul", _mod);
            }
        }
    }
}
