namespace Framework.Attributes
{
	using UnityEngine;
	using LanrarixGames;
	using Framework.EventManager;
	using Framework.Battle;
	using Framework.Character;
	using Framework.Status;
	using Framework.Damage;
	using Framework.Tasks;
	using Framework.Skill;

	/// <summary>
	/// Applies the level based values to the skills of the heavy hero
	/// </summary>
	public class HeroHeavyUpgrade : BaseLevelUpgrader
	{
		#region <<Private>>

		#region <<Serialized>>
		/// <summary>
		/// The Upgradable values for devastating strike damage
		/// </summary>
		[SerializeField]
		private float[] DevastatingStrikeDamages = new float[]
		{
			163.69f, 175.69f, 185.26f, 198.58f, 210.84f, 221.23f, 234.95f, 251.24f, 282.95f, 311.24f
		};
		/// <summary>
		/// The Upgradable values for taunt armor
		/// </summary>
		[SerializeField]
		private float[] TauntArmor = new float[]
		{
			12f, 12.5f, 13f, 13.5f, 14f, 14.5f, 15f, 15.5f, 16f, 16.5f
		};
		/// <summary>
		/// The Upgradable values for taunt duration
		/// </summary>
		[SerializeField]
		private float[] TauntDuration = new float[]
		{
			3.5f, 3.75f, 4f, 4.25f, 4.5f, 4.75f, 5f, 5.25f, 5.5f, 6f
		};
		/// <summary>
		/// The Upgradable values for tanker rage attack bonus
		/// </summary>
		[SerializeField]
		private float[] PercentAttackAdd = new float[]
		{
			1f, 1.5f, 2f, 2.5f, 3f, 3.5f, 4f, 4.5f, 5f, 5.5f
		};

		/// <summary>
		/// The Upgradable values for reflected damage
		/// </summary>
		[SerializeField]
		private float[] percentReflectDamage = new float[]
		{
			10, 11, 12, 13, 14, 15, 16, 17, 18, 19
		};

		/// <summary>
		/// The Upgradable values for blocked damage
		/// </summary>
		[SerializeField]
		private float[] percentRateBlock = new float[]
		{
			10f, 11.2f, 12.4f, 13.6f, 14.8f, 16f, 17.2f, 18.4f, 19.6f, 20.8f
		};

		/// <summary>
		/// The Upgradable values for fatal bond damage
		/// </summary>
		[SerializeField]
		private float[] percentFatalBond = new float[]
		{
			40f,45f,50f,55f,60f,65f,70f,75f,80f,85f
		};

		/// <summary>
		/// Using for upgrading devastating strike damage
		/// </summary>
		[SerializeField]
		private DamageDealer _devastatingStrikeDamage;

		/// <summary>
		/// Using for upgrading taunt armor
		/// </summary>
		[SerializeField]
		private BuffTask[] _tauntArmor;
		/// <summary>
		/// Using for upgrading tanker rage
		/// </summary>
		[SerializeField]
		private Buff[] _tankerRage;
		/// <summary>
		/// Using for upgrading reflect damage
		/// </summary>
		[SerializeField]
		private ReflectDamage _reflectDamage;
		/// <summary>
		/// Using for upgrading blocking damage
		/// </summary>
		[SerializeField]
		private BlockingDamage _blockingDamage;

		[SerializeField]
		private DamageDealer _fatalBondDamage;
		#endregion <<Private>>

		#endregion <<FIELD>>

		#region <<PUBLIC>>

		/// <summary>
		/// Level indexes every table directly, so it must be below the table length (ten entries by
		/// default).
		/// </summary>
		public override void OnSetUpgrade(int skillId,int level)
		{
			// Only using when the value of skill require upgrading
			switch (skillId) {
				// For devastating strike skill
				case 0:
					// Table values are percentages, so 163.69 becomes 1.6369 before conversion.
					_devastatingStrikeDamage.DamageSource.SetModifierValue(0,ConvertPercentageToAttributeValue(DevastatingStrikeDamages[level]/100f));
					break;
				// For taunt skill
				case 1:
					// Armor modifier
					foreach (BuffTask task in _tauntArmor) {
						// Each task's first status must carry an AttributeStatus.
						AttributeStatus armorStatus = task.Statuses[0].GetComponent<AttributeStatus>();
						// Update duration before the effect has been shown
						armorStatus.Duration = TauntDuration[level];
						armorStatus.Mod.Value = TauntArmor[level]/100f;
					}
					break;
				
				// For tanker rage skill
				case 2:
					foreach (Buff buff in _tankerRage) {
						CompositeStatus damageBuff = buff.Statuses[0].GetComponent<CompositeStatus>();
						// Update duration before the effect has been shown
						damageBuff.Duration = 11;
						// The third sub status must hold a TankerRage component.
						damageBuff.SubStatuses[2].GetComponent<TankerRage>().PercentAttackAdd = PercentAttackAdd[level]/100f;
					}
					break;
				// For reflect damage passive
				case 3:
					// Float division, so 10 becomes 0.1; ReflectDamage multiplies the damage by
					// this fraction directly.
					_reflectDamage.ReflectPercentage = percentReflectDamage[level] / 100;
					break;
				// For block damage passive
				case 4:
					// Only the blocked amount scales with level; the block chance stays as set on
					// the component.
					_blockingDamage.BlockedPercent = percentRateBlock[level] /100;
					break;
				case 5:
					_fatalBondDamage.DamageSource.SetModifierValue(0, ConvertPercentageToAttributeValue(percentFatalBond[level] / 100f));
					break;
			}
		}
		#endregion <<PUBLIC_METHODS>>
	}
}
