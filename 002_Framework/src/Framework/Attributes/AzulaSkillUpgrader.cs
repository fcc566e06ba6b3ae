/*
 * Applies per-level skill upgrades by writing values from level-indexed tables into skill
 * components wired in the inspector. OnSetUpgrade uses skillId 0 to 5 to pick a component and
 * overwrites one of its settings; any other id changes nothing. Most table entries are percentages
 * and are divided by 100 before being stored, so an entry of 25 becomes 0.25.
 */
using UnityEngine;

namespace Framework.Attributes {
    public class AzulaSkillUpgrader : BaseLevelUpgrader {
        [SerializeField]
        private Damage.DamageDealer _demonHandDamage;

        [SerializeField]
        private MinionAttributePercentage _minionAttribute;

        [SerializeField]
        private Tasks.BuffTask _buff;

        [SerializeField]
        private Skill.CastOnHit _revenge;

        [SerializeField]
        private Skill.Aura _goldenPetal;

        [SerializeField]
        private Transform _goldenPetalEffect;

        [SerializeField]
        private Skill.PassiveAttribute _ironPain;

        /// <summary>
        /// Each table is indexed directly by the level passed to OnSetUpgrade, so it needs an entry
        /// for every level that can be requested; a missing entry throws IndexOutOfRangeException.
        /// </summary>
        [SerializeField]
        private float[] DemonHandDamages;

        [SerializeField]
        private float[] BlessedHammerDamages;

        [SerializeField]
        private float[] FallingForGodDamageReductions;

        [SerializeField]
        private float[] RevengeChances;

        [SerializeField]
        private float[] GoldenPetalRadius;

        [SerializeField]
        private float[] IronPainBuff;

        public override void OnSetUpgrade(int skillId, int level) {
            switch (skillId) {
                case 0:
                    _demonHandDamage.DamageSource.SetModifierValue(0, ConvertPercentageToAttributeValue(DemonHandDamages[level] / 100f));
                    break;
                case 1:
                    _minionAttribute.Modifiers[0].Percentage = BlessedHammerDamages[level] / 100f;
                    break;
                case 2:
                    // The reduction is stored negated on the first status prefab's modifier: an
                    // entry of 20 writes -0.2.
                    _buff.Statuses[0].GetComponent<Status.AttributeStatus>().Mod.Value = -FallingForGodDamageReductions[level] / 100f;
                    break;
                case 3:
                    _revenge.Chance = RevengeChances[level] / 100f;
                    break;
                case 4:
                    _goldenPetal.Radius = GoldenPetalRadius[level];
                    Vector3 scale = Vector3.one;
                    // The effect scales uniformly with the radius: a radius of 3 gives 1.5 * 3 /
                    // 1.7, about 2.65 on each axis.
                    scale *= (1.5f * _goldenPetal.Radius) / 1.7f;
                    _goldenPetalEffect.localScale = scale;
                    break;
                case 5:
                    _ironPain.Mods[0].Value = IronPainBuff[level] / 100f;
                    break;
            }
        }
    }
}
