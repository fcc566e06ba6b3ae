/*
 * Maps skill ids 0 to 5 to one component each and writes the per-level value from the matching
 * array into it. Percentage arrays are divided by 100, so 25 becomes 0.25. Skill id 2 is the
 * exception: it adds a new flat cooldown modifier with the unscaled entry instead of setting a
 * value, so each call adds another modifier to the Memory Clock skill.
 */
using LanrarixGames.Attributes;
using Framework.Damage;
using Framework.Skill;
using Framework.Status;
using Framework.Tasks;
using UnityEngine;

namespace Framework.Attributes
{
    public class HeroBradUpgrader : BaseLevelUpgrader
    {
        [SerializeField]
        private DamageDealer _windSongDamageDealer;

        [SerializeField]
        private BuffTask _soundOfAngelBuff;

        [SerializeField]
        private BaseSkill _memoryClock;

        [SerializeField]
        private BuffTask _quickStepBuff;

        [SerializeField]
        private StatusDamageEffect _immortalSongEffect;

        [SerializeField]
        private BuffTask _arlmCallBuff;

        [SerializeField]
        private float[] _windSongDamage;

        [SerializeField]
        private float[] _magicalDamageBuff;

        [SerializeField]
        private float[] _magicResistBuff;

        [SerializeField]
        private float[] _cooldownReductionBuff;

        [SerializeField]
        private float[] _speedBuffPercentage;

        [SerializeField]
        private float[] _panicChance;

        [SerializeField]
        private float[] _resetCooldownChance;

        public override void OnSetUpgrade(int skillId, int level)
        {
            switch (skillId)
            {
                case 0:
                    _windSongDamageDealer.DamageSource.SetModifierValue(0, ConvertPercentageToAttributeValue(_windSongDamage[level] / 100f));
                    break;

                case 1:
                    // magical dmg mul - magic resist mul
                    _soundOfAngelBuff.Statuses[0].GetComponent<AttributeStatus>().Mod.Value = _magicalDamageBuff[level] / 100f;
                    // Status index 1 of the buff must hold the magic-resist AttributeStatus; index
                    // 0 holds the magical damage one.
                    _soundOfAngelBuff.Statuses[1].GetComponent<AttributeStatus>().Mod.Value = _magicResistBuff[level] / 100f;
                    break;

                case 2:
                    // The level entry is used unscaled as a flat modifier, and nothing here
                    // removes modifiers added by earlier calls.
                    _memoryClock.AddCooldownModifier(new AttributeModifier(_cooldownReductionBuff[level], AttributeModType.Flat));
                    break;

                case 3:
                    _quickStepBuff.Statuses[0].GetComponent<AttributeStatus>().Mod.Value = _speedBuffPercentage[level] / 100f;
                    break;

                case 4:
                    // The 0..1 chance is read by StatusDamageEffect.Apply on each hit.
                    _immortalSongEffect.Chance = _panicChance[level] / 100f;
                    break;

                case 5:
                    // The first status of the buff must carry a ResetCooldownChance component; the
                    // stored percentage becomes a 0..1 chance.
                    _arlmCallBuff.Statuses[0].GetComponent<ResetCooldownChance>().Chance = _resetCooldownChance[level] / 100f;
                    break;
            }
        }
    }
}
