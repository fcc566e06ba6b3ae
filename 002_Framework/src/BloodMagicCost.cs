/*
 * Charges a skill in health rather than another resource. The cost is a fraction of the owner's
 * max health plus a flat amount. CanCast checks it and Consume broadcasts it, then subtracts it.
 */
using Framework.Character;
using LanrarixGames.EventSystem;
using UnityEngine;

public class BloodMagicCost : Framework.Skill.BaseSkillCost
{
	private IHealth _health => GetComponentInParent<IHealth>();
	[SerializeField, Range( 0, 1 )] private float _percentage;
	[SerializeField] private float _flatHealth;
	
	public float HealthPercentageCost
	{
		get { return _percentage; }
		set { _percentage = value; }
	}

	public float HealthFlatCost
	{
		get { return _flatHealth; }
		set { _flatHealth = value; }
	}
	
	public override bool CanCast()
	{
		float cost = _percentage * _health.MaxHealth + _flatHealth;
		// Health must exceed the cost. With max 100, fraction 0.2 and flat 5 the cost is 25, so 25
		// health cannot cast and 26 can.
		if ( _health.CurrentHealth <= cost )
		{
			return false;
		}

		return true;
	}

	public override bool Consume()
	{
		float cost = _percentage * _health.MaxHealth + _flatHealth;
		Debug.Log( "Consume "+cost );
		Messenger.Broadcast( "sachealth", _health.gameObject.GetInstanceID(), cost );
		_health.CurrentHealth -= cost;
		return true;
	}
}
