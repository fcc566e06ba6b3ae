/*
 * Raises a bullet's attack in proportion to how far the defender is from the bullet's starting
 * position. The raise is a percent-add temporary modifier on the defender's damage calculator.
 * Nothing happens without a Bullet2D on this object.
 */
using Framework.Character;
using LanrarixGames.Attributes;
using LanrarixGames.Bullet2D;
using UnityEngine;

namespace Framework.Damage
{
    public class DamageOverDistanceEffect : BaseDamageEffect
    {
	    [SerializeField] private float _buffPercentagePerMeter;
	    
	    private AttributeModifier _mod;

        private void Awake()
        {
            _mod = new AttributeModifier( _buffPercentagePerMeter, AttributeModType.PercentAdd );
            ApplyingOrder = HitApplyingOrder.BEFORE;
        }

        public override void Apply( Actor attacker, Actor defender )
        {
            var bullet = GetComponent<Bullet2D>();
            if ( bullet != null )
            {
	            var dist  = Vector3.Distance( defender.CachedTransform.position, bullet.StartingPosition );
	            // Overwrites the value set in Awake. At 0.05 per meter and 6 meters the modifier
	            // is 0.3.
	            _mod.Value = dist * _buffPercentagePerMeter;
                defender.DamageCalculator.AddAttackerTemporaryModifier( "attack", _mod );
            }
        }
    }   
}
