/*
 * Adds a modifier to the damage calculation whenever this skill's caster begins a hit on a
 * defender that passes optional checks. The handler is subscribed in UnityEnable and removed in
 * UnityDisable, so it reacts only while enabled. Checks run in order: lock state and caster
 * identity, then the required status, then defender health.
 */
using LanrarixGames.EventSystem;
using Framework.Attributes;
using Framework.Character;
using Framework.Damage;
using LanrarixGames.Inspector;
using TypeReferences;
using UnityEngine;

namespace Framework.Skill
{
    public class BuffOnAttack : BaseSkill
    {
        [SerializeField]
        private bool _usingHealthThreshold;

        [SerializeField]
        [HideConditional("_usingHealthThreshold", true)]
        private bool _aboveThreshold;

        [SerializeField]
        [HideConditional("_usingHealthThreshold", true)]
        private float _healthThreshold = 1.0f;

        [SerializeField]
        [ClassExtends(typeof(Status.BaseStatus))]
        private ClassTypeReference _requiredStatus;

        [SerializeField] private ModifierData _buff;

        public ModifierData BuffData => _buff;
        
        public override void UnityEnable()
        {
            base.UnityEnable();
            Messenger.AddListener<Actor, Actor, DamageSource, int>("begincal", OnBeginCalculation);
        }
        
        public override void UnityDisable()
        {
            base.UnityDisable();
            Messenger.RemoveListener<Actor, Actor, DamageSource, int>("begincal", OnBeginCalculation);
        }

        private void OnBeginCalculation(Actor attacker, Actor defender, DamageSource damageSource, int skillId)
        {
            if (IsLocked || attacker != Caster || defender == null)
            {
                return;
            }

            if (_requiredStatus != null && !defender.StatusEngine.HasStatus(_requiredStatus))
            {
                return;
            }
            
            // With _aboveThreshold the defender needs at least _healthThreshold health, otherwise
            // at most that; for example, threshold 0.5 in above mode skips a defender at 0.4. A
            // defender without Health passes either way.
            if (_usingHealthThreshold)
            {
                if (_aboveThreshold)
                {
                    if (defender.Health != null && defender.Health.CurrentHealthPercentage < _healthThreshold)
                    {
                        return;
                    }
                }
                else
                {
                    if (defender.Health != null && defender.Health.CurrentHealthPercentage > _healthThreshold)
                    {
                        return;
                    }
                }
            }
            
            // The modifier goes to the defender's DamageCalculator as an attacker modifier, not
            // onto the caster's Attribute.
            defender.DamageCalculator.AddAttackerTemporaryModifier(_buff.AttributeName, _buff.Modifier);
        }
    }
}
