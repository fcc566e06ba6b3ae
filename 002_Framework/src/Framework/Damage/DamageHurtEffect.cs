/*
 * Before damage is calculated, rolls Chance. On success it adds a flat 1 to the attacker's "hurt
 * chance" on the defender's damage calculator.
 */
using Framework.Character;
using LanrarixGames.Attributes;
using LanrarixGames.Util;

namespace Framework.Damage
{
	public class DamageHurtEffect : BaseDamageEffect
	{
		private AttributeModifier _mod;

		private void Awake()
		{
			_mod = new AttributeModifier( 1.0f, AttributeModType.Flat );
			ApplyingOrder = HitApplyingOrder.BEFORE;
		}

		public override void Apply( Actor attacker, Actor defender )
		{
			if ( MathUtils.RandomBoolean( Chance ) )
			{
				defender.DamageCalculator.AddAttackerTemporaryModifier( "hurt chance", _mod );
			}
		}
	}
}
