/*
 * Flickers the defender on hit. It tweens the skeleton alpha from its current value to a target
 * opacity, repeats the tween a set number of times, and then restores full opacity.
 */
using Framework.Character;
using LanrarixGames.Inspector;
using UnityEngine;

namespace Framework.Damage
{
	public class DamageFlickeringHurt : BaseDamageEffect
	{
		[SerializeField] private float _flickerDuration;
		[SerializeField, Range( 0, 100 )] private int        _amount;
		[SerializeField, Range( 0f, 1f ), HideConditional("_active", true)] private float _opacity;
		
		private int _id;
		private bool _lock;

		public override void Apply( Actor attacker, Actor defender )
		{
			if ( _lock)
			{
				return;
			}

			var oldAlpha = defender.AnimationEngine.SkeletonAlpha;
			_id = LeanTween.value( gameObject, oldAlpha, _opacity, _flickerDuration  )
				.setOnUpdate(( float value ) =>
				{
					defender.AnimationEngine.SkeletonAlpha = value;
				}).setOnComplete( () =>
				{
					_lock = false;
					// The defender can be destroyed before the tween finishes, so it is checked
					// before alpha is reset to 1.
					if ( defender != null )
					{
						defender.AnimationEngine.SkeletonAlpha = 1;
					}
				}).setRepeat( _amount ).id;
		}
	}
}
