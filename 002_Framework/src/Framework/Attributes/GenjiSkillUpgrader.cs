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
	/// Applies the level based values to the skills of the hero
	/// </summary>
	public class GenjiSkillUpgrader : BaseLevelUpgrader
	{
		#region <<Private>>

		#region <<Serialized>>
		/// <summary>
		/// The Upgradable values for shadow kick damage
		/// </summary>
		[SerializeField]
		private float[] ShadowKickDamages;
		/// <summary>
		/// The Upgradable values for death clout damage
		/// </summary>
		[SerializeField]
		private float[] DeathCloutDamages;
		/// <summary>
		/// The Upgradable values for black hole damage
		/// </summary>
		[SerializeField]
		private float[] BlackHoleDamages;
		/// <summary>
		/// The Upgradable values for dark side damage buff
		/// </summary>
		[SerializeField]
		private float[] DarkSideDamageBuffs;
		/// <summary>
		/// The Upgradable values for cooldown reset chance
		/// </summary>
		[SerializeField]
		private float[] ResetChances;
		/// <summary>
		/// Upgradable values for harmony damage buff
		/// </summary>
		[SerializeField]
		private float[] HarmonyDamageBuff;

		/// <summary>
		/// Using for upgrading shadow kick skill
		/// </summary>
		[SerializeField]
		private DamageDealer[] _kickDamage;

		/// <summary>
		/// Using for upgrading death clout skill
		/// </summary>
		[SerializeField]
		private DamageDealer[] _deathCloutDamage;
		/// <summary>
		/// Using for upgrading black hole skill
		/// </summary>
		[SerializeField]
		private DamageDealer[] _blackHoleDamage;
		/// <summary>
		/// Using for upgrading dark side effect
		/// </summary>
		[SerializeField]
		private DamageOnDebuffTarget _darkSide;
		[SerializeField]
		private ResetCooldownOnKillPassive _flash;

		[SerializeField]
		private PassiveAttribute _harmony;
		#endregion <<Private>>

		#endregion <<FIELD>>

		#region <<PUBLIC>>

		/// <summary>
		/// Table arrays have no defaults here and must be filled in the inspector with an entry for
		/// every level used.
		/// </summary>
		public override void OnSetUpgrade(int skillId,int level)
		{
			// Only using when the value of skill require upgrading
			switch (skillId)	{
				// For shadow kick skill
				case 0:
					foreach (DamageDealer dealer in _kickDamage) {
						// Every dealer of the skill gets the same value, so all hits of the skill
						// scale together.
						dealer.DamageSource.SetModifierValue(0,ConvertPercentageToAttributeValue(ShadowKickDamages[level]/100f));
					}
					break;
				// For death clout skill
				case 1:
					foreach (DamageDealer dealer in _deathCloutDamage) {
						dealer.DamageSource.SetModifierValue(0,ConvertPercentageToAttributeValue(DeathCloutDamages[level]/100f));
					}
					break;
				// For black hole skill
				case 2:
					foreach (DamageDealer dealer in _blackHoleDamage) {
						dealer.DamageSource.SetModifierValue(0,ConvertPercentageToAttributeValue(BlackHoleDamages[level]/100f));
					}
					break;
				// For dark side skill
				case 3:
					// Percent to fraction: 20 becomes a 0.2 attack modifier applied against
					// debuffed targets.
					_darkSide.Mod.Value = DarkSideDamageBuffs[level]/100f;
					break;
				// For flash skill
				case 4:
					// ResetChances holds percentages; the passive's chance is a fraction between 0
					// and 1, so 30 becomes 0.3.
					_flash.Chance = ResetChances[level]/100f;
					break;
				// For harmony skill
				case 5:
					// Only the first modifier of the passive attribute is scaled.
					_harmony.Mods[0].Value = HarmonyDamageBuff[level]/100f;
					break;
				
			}
		}
		#endregion <<PUBLIC_METHODS>>
	}
}
