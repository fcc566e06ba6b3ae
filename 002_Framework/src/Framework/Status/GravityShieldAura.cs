/*
 * A status on an actor that lowers the damage it receives through a "dmg receive mul" modifier.
 * Every _dealDamagePeriod seconds it damages enemies in the actor's sight within _radius. Enemies
 * entering the radius get a slow status with its duration suspended. When they are seen outside on
 * a later tick, or the aura ends, the duration runs again so the slow expires normally.
 */
using UnityEngine;
using System.Collections.Generic;
using Framework.Attributes;
using Framework.Character;
using Framework.Animation;
using Framework.Damage;

namespace Framework.Status
{
    public class GravityShieldAura : BaseStatus
    {
        [Range(0.0f, 10.0f)]
        [SerializeField]
        private float _dealDamagePeriod = 1.0f;
        [Range(0.0f, 10.0f)]
        [SerializeField]
        private float _radius = 2.0f;
        [SerializeField]
        private ModifierData _damageReductionMod;
        [SerializeField]
        private DamageDealer _damageDealer;

        [SerializeField]
        private GameObject _slowStatus;

        private Actor _actor;
        private float _damageTimer;
        /// <summary>
        /// Keys are instance ids of enemies currently inside the radius; values are the slow status
        /// given to each, which may be null.
        /// </summary>
        private Dictionary<int, BaseStatus> _insideIds;

        protected override void Awake()
        {
            base.Awake();

            if(_damageDealer != null)
            {
                _damageDealer.DamageSource.CannotHurt = true;
            }

            _insideIds = new Dictionary<int, BaseStatus>();
        }

        public override void StartStatus()
        {
            base.StartStatus();

            _insideIds.Clear();

            _actor = GetComponentInParent<Actor>();
            if (_actor != null)
            {
                _damageTimer = 0.0f;

                if (_damageDealer != null)
                {
                    DamageSource damageSource = _damageDealer.DamageSource;
                    // The attack value is copied once when the status starts, so later attack
                    // changes do not alter the damage until it restarts.
                    damageSource.Value = _actor.Attribute.GetAttributeValue("attack");
                    damageSource.CannotEvade = true;
                    damageSource.CannotHurt = true;
                    damageSource.Method = MethodType.OVERTIME;
                }

                // Adding the modifier with this aura as its source lets End remove it through
                // RemoveModifiersFromSource.
                _actor.Attribute.AddModifier("dmg receive mul", _damageReductionMod.Modifier, this);
            }
        }

        public override void Execute()
        {
            base.Execute();

            if(_damageDealer != null)
            {
                _damageTimer += Time.deltaTime;
                if(_damageTimer >= _dealDamagePeriod)
                {
                    // Resetting to zero drops any overshoot: with a period of 1.0, a tick at 1.02
                    // discards the extra 0.02, and the first damage comes one period after the
                    // start.
                    _damageTimer = 0.0f;
                    DealDamage();
                }
            }
        }

        private void DealDamage()
        {
            if (_actor != null)
            {
                foreach (var enemy in _actor.TargetFinder.InSightEnemy)
                {
                    if(enemy != null)
                    {
                        float sqrDistance = Vector3.SqrMagnitude(enemy.CachedTransform.position - _actor.CachedTransform.position);
                        // Squared lengths avoid a square root: with radius 2 the limit is 4, so an
                        // enemy offset by (1.5, 1.5, 0) at 4.5 is outside.
                        if (sqrDistance <= (_radius * _radius))
                        {
                            if (_insideIds.ContainsKey(enemy.gameObject.GetInstanceID()) == false)
                            {
                                // The slow is added only on entry; suspending its duration keeps
                                // it on for as long as the enemy stays inside.
                                var slowStatus = enemy.StatusEngine.AddStatus(gameObject, gameObject.GetInstanceID(), _slowStatus, false);
                                if (slowStatus != null)
                                {
                                    slowStatus.IgnoreDuration = true;
                                }

                                _insideIds.Add(enemy.gameObject.GetInstanceID(), slowStatus);
                            }

                            _damageDealer.DealDamage(_actor, enemy);
                        }else if (_insideIds.ContainsKey(enemy.gameObject.GetInstanceID()))
                        {
                            // Leaving is noticed only on a damage tick and only for enemies still
                            // in sight.
                            var slowStatus = _insideIds[enemy.gameObject.GetInstanceID()];
                            if (slowStatus != null)
                            {
                                slowStatus.IgnoreDuration = false;
                            }

                            _insideIds.Remove(enemy.gameObject.GetInstanceID());
                        }
                    }
                }
            }
        }

        protected override void End()
        {
            base.End();

            if (_actor != null)
            {
                // Slows still held get their duration back before the modifier is removed.
                foreach(var slowStatus in _insideIds.Values)
                {
                    if(slowStatus != null)
                    {
                        slowStatus.IgnoreDuration = false;
                    }
                }

                _insideIds.Clear();
                _actor.Attribute.RemoveModifiersFromSource(this);
            }
        }
    }
}
