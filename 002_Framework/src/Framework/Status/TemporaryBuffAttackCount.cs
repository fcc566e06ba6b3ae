/*
 * While enabled, this status listens for "begincal" damage messages. On each normal attack (skill
 * id -1) by its own actor, it adds a temporary attacker modifier to the defender's damage
 * calculator, and it stops itself after a set number of those hits.
 */
using Framework.Attributes;
using Framework.Character;
using Framework.Damage;
using UnityEngine;

namespace Framework.Status
{
    public class TemporaryBuffAttackCount : BaseStatus
    {
        [SerializeField]
        private ModifierData _modData;

        /// <summary>
        /// This is the number of normal hits before Stop is called, from 1 to 10.
        /// </summary>
        [Range(1, 10)]
        [SerializeField]
        private int _hitNumber;

        private Actor _actor;

        private int _hitCounter;

        protected override void OnEnable()
        {
            base.OnEnable();
            TelraNor.EventSystem.Messenger.AddListener<Actor, Actor, DamageSource, int>("begincal", OnBeforeDamage);
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            TelraNor.EventSystem.Messenger.RemoveListener<Actor, Actor, DamageSource, int>("begincal", OnBeforeDamage);
        }

        protected override void Awake()
        {
            base.Awake();
            IgnoreDuration = true;
        }

        public override void StartStatus()
        {
            base.StartStatus();
            // The count restarts on each start, so hits from an earlier run do not carry over.
            _hitCounter = 0;
            _actor = GetComponentInParent<Actor>();
        }

        private void OnBeforeDamage(Actor attacker, Actor defender, DamageSource source, int sourceSkillId)
        {
            // normal attack only
            if (sourceSkillId != -1 || _actor == null || defender == null || _actor != attacker) return;
            _hitCounter++;
            defender.DamageCalculator.AddAttackerTemporaryModifier(_modData.AttributeName, _modData.Modifier);
            // For example, with _hitNumber 3 the first and second hits only add the modifier, and
            // the third adds it and then calls Stop.
            if (_hitCounter == _hitNumber)
            {
                Stop();
            }
        }
    }
}
