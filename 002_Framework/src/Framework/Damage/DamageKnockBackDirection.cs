/*
 * On a successful Chance roll, pushes the defender straight away from the attacker with an
 * ease-out curve. Bosses, obstacles and static movers are skipped.
 */
using LanrarixGames.Util;
using UnityEngine;

using Framework.Character;

namespace Framework.Damage
{
	public class DamageKnockBackDirection : BaseDamageEffect
	{
		[SerializeField, Range( 0f, 10f )] private float _pushTargetBackDistance;
		[SerializeField] private bool _horizontalOnly;

		public override void Apply( Actor attacker, Actor defender )
		{
			if ( MathUtils.RandomBoolean( Chance ) && !defender.CompareTag( "Boss" ) && !defender.CompareTag( "Obstacle" ) &&
				 !defender.MovementEngine.Static )
			{
				var defenderPos = defender.CachedTransform.position;
				var attackerPos = attacker.CachedTransform.position;
				var dir         = Vector3.Normalize( defenderPos - attackerPos );
				// The direction is normalized before z, and y if horizontal-only, are zeroed. An
				// actor offset in those axes is therefore pushed less than the set distance.
				dir.z = 0;

				if ( _horizontalOnly )
				{
					dir.y = 0;
				}
				
				var finalPos = defenderPos + dir * _pushTargetBackDistance;

				// A 10-unit push lasts 0.5 seconds.
				defender.MovementEngine.ForceMoveTweening( finalPos, _pushTargetBackDistance / 20, null, true, false, LeanTweenType.easeOutQuart );
			}
		}
	}
}
