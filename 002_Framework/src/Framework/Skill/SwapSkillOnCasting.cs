/*
 * With a set chance, stands in for a target skill when the caster casts it. A matching cast
 * broadcast swaps the target for this skill in the skill engine, and this skill's exit swaps them
 * back.
 */
using Framework.Character;
using LanrarixGames.EventSystem;
using LanrarixGames.Util;
using UnityEngine;

namespace Framework.Skill
{
	[RequireComponent( typeof( BaseSkill ) )]
	public class SwapSkillOnCasting : MonoBehaviour
	{
		[SerializeField] private BaseSkill _targetSkill;
		[SerializeField, Range( 0f, 1f )] private float _chance;

		private BaseSkill _skill;
		private bool      _swapped;

		public float Chance
		{
			get { return _chance;  }
			set { _chance = value; }
		}

		private void Awake()
		{
			_skill = GetComponent<BaseSkill>();
			_skill.OnExitEvent.AddListener( OnExitCasting );
		}

		private void OnEnable()
		{
			Messenger.AddListener<Actor, BaseSkill>( "cast", OnCastSkill );
		}

		private void OnDisable()
		{
			Messenger.RemoveListener<Actor, BaseSkill>( "cast", OnCastSkill );
		}

		private void OnCastSkill( Actor caster, BaseSkill skill )
		{
			// Ignores casts by other actors or of other skills, and any cast while this skill or
			// the caster's skill engine is locked.
			if ( caster.GetInstanceID() != _skill.Caster.GetInstanceID() ||
				 _skill.IsLocked || _skill.Caster.SkillEngine.IsLocked || _targetSkill != skill )
			{
				return;
			}

			// Records the roll, so only a swapped cast is undone on exit.
			_swapped = MathUtils.RandomBoolean( _chance );

			if ( _swapped )
			{
				_skill.Caster.SkillEngine.SwapActiveSkillById( skill.Id, _skill.Id );
			}
		}

		private void OnExitCasting()
		{
			if ( _swapped )
			{
				_skill.Caster.SkillEngine.SwapActiveSkillById( _skill.Id, _targetSkill.Id );
				_swapped = false;
			}
		}
	}
}
