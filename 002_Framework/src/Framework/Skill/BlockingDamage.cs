/*
 * Lowers damage dealt to the caster. While enabled it listens for "begincal"; for a hit whose
 * defender is the caster it rolls the block chance and, on success, cuts the damage source's value
 * by the blocked percent.
 */
using LanrarixGames.EventSystem;
using LanrarixGames.Util;
using Framework.Character;
using Framework.Damage;
using Framework.Skill;
using UnityEngine;

namespace Framework.Skill
{
    public class BlockingDamage : BaseSkill
    {
        [Range(0f, 1f)]
        [SerializeField]
        private float _blockedChance;
        [Range(0f, 1f)]
        [SerializeField]
        private float _blockedPercent;

        /// <summary>
        /// A fraction from 0 to 1. HeroHeavyUpgrade divides the level's percent by 100, so 12.4
        /// arrives as 0.124.
        /// </summary>
        public float BlockedPercent { get { return _blockedPercent; } set { _blockedPercent = value; } }

        public float BlockedChance { get { return _blockedChance; } set { _blockedChance = value; } }


        public override void UnityEnable()
        {
            base.UnityEnable();

            Messenger.AddListener<Actor, Actor, DamageSource, int>("begincal", OnBeforeCalculation);
        }

        public override void UnityDisable()
        {
            base.UnityDisable();

            Messenger.RemoveListener<Actor, Actor, DamageSource, int>("begincal", OnBeforeCalculation);
        }

        void OnBeforeCalculation(Actor attacker, Actor defender, DamageSource source, int skillId)
        {
            // Skill no need to run
            if (IsLocked || defender != Caster)
            {
                return;
            }
            // random to get result to block
            if (MathUtils.RandomBoolean(_blockedChance))
            {
                // Example: a value of 200 with percent 0.25 blocks 50, leaving 150. The clamp
                // keeps the result between 0 and the original value.
                float blockedAmount = source.Value * BlockedPercent;
                source.Value = Mathf.Clamp(source.Value - blockedAmount, 0f, source.Value);
            }
        }
    }
}
