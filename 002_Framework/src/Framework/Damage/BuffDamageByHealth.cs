/*
 * Before a hit is calculated, adds a flat attack bonus equal to a fraction of the attacker's own
 * attack, as a temporary modifier on the defender's damage calculator.
 */
using Framework.Character;
using Framework.Skill;
using LanrarixGames.Attributes;
using UnityEngine;

namespace Framework.Damage
{
	public class BuffDamageByHealth : BaseDamageEffect
	{
		[SerializeField, Range( 0f, 1f )] private float _healthPercentToDamage;

		private AttributeModifier _mod;

		private void Start()
		{
			ApplyingOrder = HitApplyingOrder.BEFORE;
			_mod = new AttributeModifier( 0.0f, AttributeModType.Flat );
		}

		public override void Apply( Actor attacker, Actor defender )
		{
			// With attack 50 and fraction 0.3 the bonus is 15. The one modifier instance is
			// overwritten on each hit.
			_mod.Value = attacker.Attribute.GetAttributeValue( "attack" ) * _healthPercentToDamage;
			defender.DamageCalculator.AddAttackerTemporaryModifier( "attack", _mod );
		}
	}
}
