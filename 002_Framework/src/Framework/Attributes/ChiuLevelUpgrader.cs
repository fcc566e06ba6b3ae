/*
 * Applies a hero's upgrade levels to the skill components it references. OnSetUpgrade uses the
 * skill id to choose one target and uses the level as an index into the matching public array.
 * Most array entries are whole-number percentages that are divided by 100 before use; cooldowns
 * and durations are written as they are. Awake also subscribes to the third skill's variation
 * change, so picking a variation switches whether the Fury of Intellect buff targets only the
 * caster.
 */
using LanrarixGames.Attributes;
using Framework.Character;
using Framework.Damage;
using Framework.Skill;
using Framework.Status;
using Framework.Tasks;
using UnityEngine;

namespace Framework.Attributes
{
    public class ChiuLevelUpgrader : BaseLevelUpgrader
    {
        [SerializeField]
        private DamageDealer _waterJailDamageDealer;

        [SerializeField]
        private Buff[] _spiritBarrage;

        [SerializeField]
        private SpawnSurface[] _spawnSurface;

        [SerializeField]
        private SkillVariation _skill3Variation;

        [SerializeField]
        private BaseSkill _soulBurst;

        [SerializeField]
        private BuffTask _furyOfIntellect;

        [SerializeField]
        private PassiveAttribute _blur;

        /// <summary>
        /// Each array is indexed directly by the level given to OnSetUpgrade, so it needs an entry
        /// for every level that can be requested; a shorter array throws IndexOutOfRangeException.
        /// </summary>
        public float[] WaterJailDamages;
        public float[] SpiritBarrageDuration;
        public float[] SeaWorldDuration;
        public float[] SoulBurstCooldown;
        public float[] SeaWorldDamages;
        public float[] DamageReductions;

        protected override void Awake()
        {
            base.Awake();
            _skill3Variation.OnChangeVariation += OnChangeSkill3Var;
        }

        public override void OnSetUpgrade(int skillId, int level)
        {
            switch (skillId)
            {
                case 0:
                    // A stored 30 becomes 0.3, is converted to an attribute value, and replaces
                    // modifier 0 of the damage source.
                    _waterJailDamageDealer.DamageSource.SetModifierValue(0, ConvertPercentageToAttributeValue(WaterJailDamages[level] / 100f));
                    break;

                case 1:
                    foreach (var skill in _spiritBarrage)
                    {
                        // The first status of every barrage buff must carry a SpiritBarrageStatus
                        // on itself or a child; GetStatus returns null for an empty status list,
                        // and this line would then throw.
                        skill.GetStatus(0).GetComponentInChildren<SpiritBarrageStatus>().Duration = SpiritBarrageDuration[level];
                    }
                    break;

                case 2:
                    foreach (var task in _spawnSurface)
                    {
                        // Every spawn task gets the same duration, so all sea-world variants stay
                        // in step.
                        task.Duration = SeaWorldDuration[level];
                    }
                    break;

                case 3:
                    _soulBurst.Cooldown = SoulBurstCooldown[level];
                    break;

                case 4:
                    // Sub-status 1 of the composite has to be an AttributeStatus, otherwise it is
                    // null.
                    var furyStatus = _furyOfIntellect.Statuses[0].GetComponent<CompositeStatus>().SubStatuses[1] as AttributeStatus;
                    furyStatus.Mod.Value = SeaWorldDamages[level] / 100f;
                    // The composite takes the same SeaWorldDuration entry as case 2;
                    // CompositeStatus copies it into its sub-statuses in its own Awake.
                    _furyOfIntellect.Statuses[0].GetComponent<BaseStatus>().Duration = SeaWorldDuration[level];
                    break;

                case 5:
                    // The value is negated, so an entry of 15 gives a modifier value of -0.15.
                    _blur.Mods[0].Value = -DamageReductions[level] / 100f;
                    break;
            }
        }

        private void OnChangeSkill3Var(int variation)
        {
            // Only variation 1 sends the buff to other actors; every other variation makes it
            // self-only.
            _furyOfIntellect.SelfBuff = variation != 1;
        }
    }
}
