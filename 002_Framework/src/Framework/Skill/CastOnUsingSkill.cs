/*
 * Casts the attached skill whenever any listed skill begins casting. It does so only while the
 * attached skill and its caster's skill engine are unlocked and the skill is not executing.
 */
using UnityEngine;

namespace Framework.Skill
{
	[RequireComponent( typeof( BaseSkill ) )]
	public class CastOnUsingSkill : MonoBehaviour
	{
		[SerializeField] private BaseSkill[] _skills;

		private BaseSkill             _skill;
		private Character.ISkillEngine _skillEngine;

		private void Awake()
		{
			_skillEngine      = GetComponentInParent<Character.ISkillEngine>();
			_skill            = GetComponent<BaseSkill>();
			_skill.AutoCast   = true;
			// With no lock on other skills, this skill can run alongside the one that triggered
			// it.
			_skill.LockOtherSkill = false;

			foreach ( var skill in _skills )
			{
				if ( skill != null )
				{
					skill.OnCastingEvent.AddListener( OnUsingSkill );
				}
			}
		}

		private void OnUsingSkill()
		{
			if ( !_skill.IsLocked && !_skill.Caster.SkillEngine.IsLocked && !_skill.IsExecuting)
			{
				_skill.Cast();
			}
		}
	}
}
