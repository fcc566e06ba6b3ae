/*
 * Gives a skill a follow-up window. The first cast is made cooldown-free. When that cast exits, a
 * timer runs for the set duration, then the cooldown starts.
 */
using LanrarixGames.Inspector;
using UnityEngine;

namespace Framework.Skill
{
	public class CastOneMoreTime : MonoBehaviour
	{
		[SerializeField] private BaseSkill _skill;
		[SerializeField, Range(0.0f, 10.0f)] private float _duration;

		private bool  _wait;
		private bool  _firstCast;
		private float _timer;

		private void Awake()
		{
			_skill.OnCastingEvent.AddListener(OnCast);
			_skill.OnExitEvent.AddListener(OnExit);
		}

		private void OnDestroy()
		{
			_skill.OnCastingEvent.RemoveListener(OnCast);
			_skill.OnExitEvent.RemoveListener(OnExit);
		}

		private void OnCast()
		{
			if ( !_wait )
			{
				_skill.CastNoCooldown = true;
				_firstCast            = true;
			}
		}

		private void OnExit()
		{
			if ( _firstCast )
			{
				_wait      = true;
				_firstCast = false;
			}
		}

		private void Update()
		{
			if ( _wait )
			{
				_timer += Time.deltaTime;
				// With duration 3, the cooldown begins 3 seconds after the first cast exits.
				if ( _timer >= _duration )
				{
					_timer = 0;
					_skill.StartCooldown();
					_wait = false;
				}
			}
		}
	}
}
