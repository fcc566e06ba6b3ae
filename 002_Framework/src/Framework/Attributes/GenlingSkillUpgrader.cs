namespace Framework.Attributes
{
	using System;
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
	public class GenlingSkillUpgrader : BaseLevelUpgrader
	{
		#region <<Private>>

		#region <<Serialized>>
		/// <summary>
		/// The Upgradable values for snowman damage
		/// </summary>
		[SerializeField]
		private float[] SnowmanDamages;
		/// <summary>
		/// The Upgradable values for slow effect
		/// </summary>
		[SerializeField]
		private float[] SlowPercentages;
		/// <summary>
		/// The Upgradable values for ice shield damage
		/// </summary>
		[SerializeField]
		private float[] IceShieldDamages;
		/// <summary>
		/// The Upgradable values for unity speed buff
		/// </summary>
		[SerializeField]
		private float[] BuffSpeedPercentages;
		/// <summary>
		/// The Upgradable values for unity evasion buff
		/// </summary>
		[SerializeField]
		private float[] BuffEvasionPercentages;
		/// <summary>
		/// Upgradable values for rebirth cooldown
		/// </summary>
		[SerializeField]
		private float[] RebirthCooldowns;
		/// <summary>
		/// Upgradable values for debuff damage
		/// </summary>
		[SerializeField]
		private float[] DebuffDamagePercentages;

		/// <summary>
		/// Using for upgrading snowman damage
		/// </summary>
		[SerializeField]
		private DamageDealer _snowmanDamageDealer;

		/// <summary>
		/// Using for upgrading slow effect
		/// </summary>
		[SerializeField]
		private AttributeStatus[] _coldFeetSlowStatus;
		/// <summary>
		/// Using for upgrading slow attack speed effect
		/// </summary>
		[SerializeField]
		private AttributeStatus[] _coldFeetSlowAtkSpeedStatus;
		/// <summary>
		/// Using for upgrading ice shield damage
		/// </summary>
		[SerializeField]
		private DamageDealer[] _iceShieldDamageDealer;
		/// <summary>
		/// Using for spawning the unity surface
		/// </summary>
		[SerializeField]
		private SpawnSurface[] _spawnUnitySurfaceTask;

		/// <summary>
		/// Using for upgrading unity buff
		/// </summary>
		[SerializeField]
		private CompositeStatus _unityBuff;

		/// <summary>
		/// Using for upgrading rebirth cooldown
		/// </summary>
		[SerializeField]
		private BaseSkill _rebirthSkill;

		[SerializeField]
		private StatusDamageEffect _debuffEffect;

		[SerializeField]
		private AttributeStatus _debuffDamageStatus;
		#endregion <<Private>>

		#endregion <<FIELD>>

		#region <<PUBLIC>>

		public override void OnSetUpgrade(int skillId,int level)
		{
			// Only using when the value of skill require upgrading
			switch (skillId)	{
				// For snowman skill
				case 0:
					// The base is reset to the caster's base attack first, so the modifier scales
					// from it instead of from an earlier value.
					_snowmanDamageDealer.DamageSource.Value = Actor.Attribute.GetAttributeBaseValue("attack");
					_snowmanDamageDealer.DamageSource.SetModifierValue(0,ConvertPercentageToAttributeValue(SnowmanDamages[level]/100f));
					break;
				// For cold effect
				case 1:
					foreach (var status in _coldFeetSlowStatus)
					{
						// Negated so the status slows; 25 becomes a modifier of -0.25.
						status.Mod.Value = -SlowPercentages[level]/100f;
					}
					foreach (var status in _coldFeetSlowAtkSpeedStatus)
					{
						status.Mod.Value = -SlowPercentages[level]/100f;
					}
					
					break;
				// For ice shield skill
				case 2:
					foreach (var dealer in _iceShieldDamageDealer) {
						dealer.DamageSource.Value = Actor.Attribute.GetAttributeBaseValue("attack");
						dealer.DamageSource.SetModifierValue(0,ConvertPercentageToAttributeValue(IceShieldDamages[level]/100f));
						// The area task on the same object must hit the caster's enemy layers.
						dealer.GetComponent<AreaDamageTask>().EnemyMask = Actor.EnemyLayerMask;
					}
					break;
				case 3:
					// A negative level turns the surface spawn off and leaves the buff values as
					// they are.
					if (level >= 0)
					{
						foreach (var task in _spawnUnitySurfaceTask)
						{
							task.Ignore = false;
						}
					}
					else
					{
						foreach (var task in _spawnUnitySurfaceTask)
						{
							task.Ignore = true;
						}
						break;
					}
					
					// The unity buff must keep speed as sub status 0 and evasion as sub status 1,
					// both AttributeStatus, or the as casts give null.
					var speedStatus = _unityBuff.SubStatuses[0] as AttributeStatus;
					var evasionStatus = _unityBuff.SubStatuses[1] as AttributeStatus;
					speedStatus.Mod.Value = BuffSpeedPercentages[level]/100f;
					evasionStatus.Mod.Value = BuffEvasionPercentages[level]/100f;
					break;
				case 4:
					// Values are used raw, in the same units as Cooldown, with no percent
					// conversion.
					_rebirthSkill.Cooldown = RebirthCooldowns[level];
					break;
				case 5:
					// Negated, so 15 becomes a -0.15 modifier.
					_debuffDamageStatus.Mod.Value = -DebuffDamagePercentages[level]/100f;
					foreach (var dealer in _iceShieldDamageDealer) {
						// Each call adds the effect again to every ice shield dealer.
						dealer.AddEffect(_debuffEffect);
					}
					break;
				
			}
		}
		#endregion <<PUBLIC_METHODS>>
	}
}
