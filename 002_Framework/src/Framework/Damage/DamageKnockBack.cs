/*
 * On a successful Chance roll, pushes the defender along the attacker's facing direction. Bosses,
 * obstacles and static movers are never pushed.
 */
using LanrarixGames.Util;
using UnityEngine;
using Framework.Character;

namespace Framework.Damage
{

    public class DamageKnockBack : BaseDamageEffect
    {
	    [SerializeField, Range( 0f, 10f )] private float _pushTargetBackDistance;

	    public override void Apply( Actor attacker, Actor defender )
	    {
		    if ( MathUtils.RandomBoolean( Chance ) && !defender.CompareTag( "Boss" ) && !defender.CompareTag( "Obstacle" ) && !defender.MovementEngine.Static )
		    {
			    var finalPos = defender.CachedTransform.position + attacker.MovementEngine.FacingDirection * _pushTargetBackDistance;
			    // Duration scales with distance: a 4-unit push takes 0.2 seconds at linear speed.
			    defender.MovementEngine.ForceMoveTweening( finalPos, _pushTargetBackDistance / 20, null, true, false, LeanTweenType.linear );
		    }
	    }
    }

}
