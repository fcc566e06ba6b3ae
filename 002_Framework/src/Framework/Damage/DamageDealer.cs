/*
 * Applies damage from one shared DamageSource to a defender. Each DealDamage call stamps the
 * source with the skill id and a hit position, runs effects marked BEFORE, and hands the source to
 * the defender's DamageCalculator. Effects marked AFTER run only when that calculation returns
 * true. The source's Value can follow an attribute group through its attack listener, and CopyData
 * lets one dealer take over another's source settings, owner and effects.
 */
using UnityEngine;

using System.Collections.Generic;

using Framework.Character;
using Framework.Attributes;
using Event = LanrarixGames.EventSystem.Messenger;
using LanrarixGames.Inspector;

namespace Framework.Damage {
    public class DamageDealer : BaseDamageDealer {
        [SerializeField]
        private AttributeGroup _baseDamage;

        [SerializeField]
        [Background(ColorEnum.Blue)]
        private DamageSource _source;

        [HideConditional("_applyEffect", false)]
        [Background(ColorEnum.Red)]
        [SerializeField]
        private List<BaseDamageEffect> _damageEffects;

        [SerializeField]
        private bool _applyEffect = true;

        /// <summary>
        /// Cached in Awake; used as the hit position when neither the attacker nor Owner is set.
        /// </summary>
        private Transform _trans;

        public DamageSource DamageSource {
            get {
                return _source;
            }
        }

        public AttributeGroup BaseDamageAttribute {
            get {
                return _baseDamage;
            }
            // Unhooks the listener from the old group before hooking the new one, so only the
            // current group drives the source's Value.
            set {
                if (_baseDamage != null) {
                    _baseDamage.RemoveListener("attack", OnUpdateBaseDamage);
                }

                _baseDamage = value;
                if (_baseDamage != null) {
                    _baseDamage.AddListener("attack", OnUpdateBaseDamage);
                }
            }
        }

        public List<BaseDamageEffect> DamageEffects {
            get {
                return _damageEffects;
            }
        }

        public Actor Owner { get; set; }

        public bool CanApplyEffect {
            get {
                return _applyEffect;
            }

            set {
                _applyEffect = value;
            }
        }

        #region UNITY METHODS
        void Awake() {
            _trans = transform;
        }

        /// <summary>
        /// Registered in Start rather than Awake; until then, attack changes on the serialized
        /// group do not reach the source.
        /// </summary>
        void Start() {
            if (_baseDamage != null) {
                _baseDamage.AddListener("attack", OnUpdateBaseDamage);
            }
        }
        #endregion

        #region PRIVATE METHODS
        private void OnUpdateBaseDamage(float value) {
            _source.Value = value;
        }
        #endregion

        #region PUBLIC METHODS
        /// <summary>
        /// A dead defender returns false before the source is touched. The source is a single
        /// instance changed on every call, so SourceSkillId and HitPosition hold the values from
        /// the last hit. Unlike the other overloads, this one does not broadcast begincal, so
        /// listeners get no chance to change the source first.
        /// </summary>
        public override bool DealDamage(Actor attacker, Actor defender, int sourceSkillId) {
            if (defender.Die) {
                return false;
            }

            // A null attacker falls back to Owner, which also decides the hit position below.
            if (attacker == null) {
                attacker = Owner;
            }

            _source.SourceSkillId = sourceSkillId;
            if (attacker != null) {
                _source.HitPosition = attacker.CachedTransform.position;
            } else {
                _source.HitPosition = _trans.position;
            }

            var lastHit = false;
            var isCrit = false;

            if (_applyEffect && _damageEffects != null) {
                foreach (var effect in _damageEffects) {
                    if (effect != null && effect.ApplyingOrder == BaseDamageEffect.HitApplyingOrder.BEFORE) {
                        effect.Apply(attacker, defender);
                    }
                }
            }

            var result = defender.DamageCalculator.CalculateDamage(defender, attacker, _source, out lastHit, out isCrit);

            // AFTER effects run only when the calculator reports true; the BEFORE effects above
            // run even if it then returns false.
            if (_applyEffect && result && _damageEffects != null) {
                foreach (var effect in _damageEffects) {
                    if (effect != null && effect.ApplyingOrder == BaseDamageEffect.HitApplyingOrder.AFTER) {
                        effect.Apply(attacker, defender);
                    }
                }
            }

            return result;
        }

        public override bool DealDamage(Actor attacker, Actor defender, int sourceSkillId, out bool lastHit) {
            if (defender.Die) {
                lastHit = false;
                return false;
            }

            if (attacker == null) {
                attacker = Owner;
            }

            // SourceSkillId and HitPosition are set before the begincal broadcast below, so
            // listeners receive the already stamped source.
            _source.SourceSkillId = sourceSkillId;
            if (attacker != null) {
                _source.HitPosition = attacker.CachedTransform.position;
            } else {
                _source.HitPosition = _trans.position;
            }

            //begin calculate damage, broadcast so listeners can change damage source
            Event.Broadcast("begincal", attacker, defender, _source, _source.SourceSkillId);

            var isCrit = false;

            if (_applyEffect && _damageEffects != null) {
                foreach (var effect in _damageEffects) {
                    if (effect != null && effect.ApplyingOrder == BaseDamageEffect.HitApplyingOrder.BEFORE) {
                        effect.Apply(attacker, defender);
                    }
                }
            }

            // lastHit comes straight from the calculator; the dead-defender branch above reports
            // it as false.
            var result = defender.DamageCalculator.CalculateDamage(defender, attacker, _source, out lastHit, out isCrit);

            if (_applyEffect && result && _damageEffects != null) {
                foreach (var effect in _damageEffects) {
                    if (effect != null && effect.ApplyingOrder == BaseDamageEffect.HitApplyingOrder.AFTER) {
                        effect.Apply(attacker, defender);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Same sequence as the lastHit overload, but it also reports whether the calculator scored
        /// a critical hit; both outs are false for a dead defender.
        /// </summary>
        public override bool DealDamage(Actor attacker, Actor defender, int sourceSkillId, out bool lastHit, out bool crit) {
            if (defender.Die) {
                lastHit = false;
                crit = false;

                return false;
            }

            if (attacker == null) {
                attacker = Owner;
            }

            _source.SourceSkillId = sourceSkillId;
            if (attacker != null) {
                _source.HitPosition = attacker.CachedTransform.position;
            } else {
                _source.HitPosition = _trans.position;
            }

            //begin calculate damage, broadcast so listeners can change damage source
            Event.Broadcast("begincal", attacker, defender, _source, _source.SourceSkillId);

            if (_applyEffect && _damageEffects != null) {
                foreach (var effect in _damageEffects) {
                    if (effect != null && effect.ApplyingOrder == BaseDamageEffect.HitApplyingOrder.BEFORE) {
                        effect.Apply(attacker, defender);
                    }
                }
            }

            var result = defender.DamageCalculator.CalculateDamage(defender, attacker, _source, out lastHit, out crit);

            if (_applyEffect && result && _damageEffects != null) {
                foreach (var effect in _damageEffects) {
                    if (effect != null && effect.ApplyingOrder == BaseDamageEffect.HitApplyingOrder.AFTER) {
                        effect.Apply(attacker, defender);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Effects added here run on every later DealDamage while CanApplyEffect is true;
        /// duplicates are not filtered here, unlike in CopyData.
        /// </summary>
        public void AddEffect(BaseDamageEffect effect) {
            _damageEffects.Add(effect);
        }

        public void RemoveEffect(BaseDamageEffect effect) {
            _damageEffects.Remove(effect);
        }

        /// <summary>
        /// Copies the source's settings field by field and takes the other dealer's Owner. Effects
        /// are merged by reference, skipping ones already present, so both dealers then share the
        /// same effect objects.
        /// </summary>
        public void CopyData(DamageDealer damageDealer) {
            _source.Value = damageDealer.DamageSource.Value;
            _source.Type = damageDealer.DamageSource.Type;
            _source.Method = damageDealer.DamageSource.Method;
            _source.DamageHealthPercentage = damageDealer.DamageSource.DamageHealthPercentage;
            _source.SourceSkillId = damageDealer.DamageSource.SourceSkillId;
            _source.CannotEvade = damageDealer.DamageSource.CannotEvade;
            _source.CannotHurt = damageDealer.DamageSource.CannotHurt;

            Owner = damageDealer.Owner;

            foreach (var effect in damageDealer.DamageEffects) {
                if (!_damageEffects.Contains(effect)) {
                    _damageEffects.Add(effect);
                }
            }
        }
        #endregion
    }
}
