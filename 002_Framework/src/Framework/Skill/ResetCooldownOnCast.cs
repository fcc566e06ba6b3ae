/*
 * Each time one skill starts casting, resets another skill's cooldown with the configured
 * probability; 0.25 resets on about one cast in four.
 */
using LanrarixGames.Util;
using UnityEngine;

namespace Framework.Skill
{
	public class ResetCooldownOnCast : MonoBehaviour
	{
		[SerializeField] private BaseSkill _castSkill;
		[SerializeField] private BaseSkill _resetSkill;
		[SerializeField,  Range(0.0f, 1.0f)] private float _chance;

		private void Awake()
		{
			_castSkill.OnCastingEvent.AddListener(OnCast);
		}

		private void OnDestroy()
		{
			_castSkill.OnCastingEvent.RemoveListener(OnCast);
		}

		private void OnCast()
		{
			if ( MathUtils.RandomBoolean( _chance ) )
			{
				_resetSkill.ResetCooldown();
			}
		}
	}
}
