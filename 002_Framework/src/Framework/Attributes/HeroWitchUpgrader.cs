/*
 * Turns a skill id and upgrade level into tuning values on scene components: damage modifiers, a
 * buff's status duration, golem stat percentages, an auto-swap period and summon buff values. The
 * ten-entry tables are indexed by level directly, so level runs from 0 to 9 for them. The golem
 * and summon buffs instead grow from a base value by a per-level step. Every stored percentage is
 * divided by 100 before it is applied.
 */
using Framework.Damage;
using Framework.Skill;
using Framework.Status;
using UnityEngine;

#pragma warning disable 649
namespace Framework.Attributes
{
	public class HeroWitchUpgrader : BaseLevelUpgrader
	{
		[SerializeField]
		private DamageDealer _meteorStormDamage;

		[SerializeField]
		private Buff _fireShield;

		[SerializeField]
		private MinionAttributePercentage _meleeGolem;

		[SerializeField]
		private MinionAttributePercentage _rangeGolem;

		[SerializeField]
		private AutoSwap _flameStrikeDuration;

		[SerializeField]
		private DamageDealer _fireChanisDamage;

		[SerializeField]
		private EnhanceSummon _enhanceSummon;

		/// <summary>
		/// Percent values; at level 0, 300 / 100 = 3 is passed to
		/// ConvertPercentageToAttributeValue.
		/// </summary>
		[SerializeField]
		private float[] MeteorStormDamage = new float[10]
		{
			300f,
			332.53f,
			348.26f,
			378.85f,
			410.24f,
			438.23f,
			462.25f,
			524.24f,
			584.25f,
			676.34f
		};

		[SerializeField]
		private float[] FireShieldDuration = new float[10]
		{
			7f,
			7.5f,
			8f,
			8.5f,
			9f,
			9.5f,
			10f,
			10.5f,
			11f,
			11.5f
		};

		/// <summary>
		/// Base percent for each golem modifier, paired index by index with MeleeGolemSteps.
		/// </summary>
		[SerializeField]
		private float[] MeleeGolemStats = new float[3]
		{
			15f,
			100f,
			20f
		};

		[SerializeField]
		private float[] MeleeGolemSteps = new float[3]
		{
			0.8f,
			1.3f,
			1.2f
		};

		[SerializeField]
		private float[] RangeGolemStats = new float[3]
		{
			26f,
			80f,
			10f
		};

		[SerializeField]
		private float[] RangeGolemSteps = new float[3]
		{
			1.7f,
			1f,
			1f
		};

		/// <summary>
		/// Seconds before AutoSwap swaps skills; falls from 12 at level 0 to 6.5 at level 9, so
		/// higher levels swap sooner.
		/// </summary>
		[SerializeField]
		private float[] FlameStrikeDuration = new float[10]
		{
			12f,
			11.5f,
			10f,
			9.5f,
			9f,
			8.5f,
			8f,
			7.5f,
			7f,
			6.5f
		};

		[SerializeField]
		private float[] FireChainsDamage = new float[10]
		{
			72f,
			81.5f,
			87.36f,
			95.25f,
			102.33f,
			112.43f,
			121.25f,
			132.27f,
			145.35f,
			156.22f
		};

		[SerializeField]
		private float[] MidnightBuffFirstLevel = new float[2]
		{
			10f,
			10f
		};

		[SerializeField]
		private float[] MidnightBuffOtherLevel = new float[2]
		{
			15f,
			5f
		};

		/// <summary>
		/// A skillId with no matching case falls through the switch and changes nothing.
		/// </summary>
		public override void OnSetUpgrade(int skillId, int level)
		{
			switch (skillId)
			{
			case 0:
				_meteorStormDamage.DamageSource.SetModifierValue(0, ConvertPercentageToAttributeValue(MeteorStormDamage[level] / 100f));
				break;
			case 1:
				_fireShield.GetStatus(0).GetComponent<BaseStatus>().Duration = FireShieldDuration[level];
				break;
			case 2:
				// Base plus level times step: at level 2 the first melee modifier becomes (15 + 2
				// * 0.8) / 100 = 0.166.
				_meleeGolem.Modifiers[0].Percentage = (MeleeGolemStats[0] + level * MeleeGolemSteps[0]) / 100f;
				_meleeGolem.Modifiers[1].Percentage = (MeleeGolemStats[1] + level * MeleeGolemSteps[1]) / 100f;
				_meleeGolem.Modifiers[2].Percentage = (MeleeGolemStats[2] + level * MeleeGolemSteps[2]) / 100f;
				_rangeGolem.Modifiers[0].Percentage = (RangeGolemStats[0] + level * RangeGolemSteps[0]) / 100f;
				_rangeGolem.Modifiers[1].Percentage = (RangeGolemStats[1] + level * RangeGolemSteps[1]) / 100f;
				_rangeGolem.Modifiers[2].Percentage = (RangeGolemStats[2] + level * RangeGolemSteps[2]) / 100f;
				break;
			case 3:
				_flameStrikeDuration.Period = FlameStrikeDuration[level];
				break;
			case 4:
				_fireChanisDamage.DamageSource.SetModifierValue(0, ConvertPercentageToAttributeValue(FireChainsDamage[level] / 100f));
				break;
			case 5:
				// First-level value plus level times the per-level step: at level 3 the first buff
				// is (10 + 15 * 3) / 100 = 0.55 and the second is (10 + 5 * 3) / 100 = 0.25.
				_enhanceSummon.BuffData[0].Value = (MidnightBuffFirstLevel[0] + MidnightBuffOtherLevel[0] * level) / 100f;
				_enhanceSummon.BuffData[1].Value = (MidnightBuffFirstLevel[1] + MidnightBuffOtherLevel[1] * level) / 100f;
				break;
			}
		}
	}
}
