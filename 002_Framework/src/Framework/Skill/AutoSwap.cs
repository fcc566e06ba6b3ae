/*
 * Once this skill has waited Period seconds with neither it nor the parent skill engine locked,
 * swaps the target skill's id with this skill's id in the engine. When this skill's exit event
 * fires, the swap is undone with the arguments reversed. _casted blocks a second swap until that
 * exit, and enabling resets both the timer and the flag.
 */
using UnityEngine;
using Framework.Character;

#pragma warning disable 649
namespace Framework.Skill
{
	public class AutoSwap : MonoBehaviour
	{
		[SerializeField]
		private BaseSkill _targetSkill;

		[SerializeField]
		private float _period;

		private BaseSkill _skill;

		private ISkillEngine _skillEngine;

		private float _timer;

		private bool _casted;

		public float Period
		{
			get
			{
				return _period;
			}
			set
			{
				_period = value;
			}
		}

		private void Awake()
		{
			// Needs an ISkillEngine on a parent object and a BaseSkill on this object; auto-cast
			// is forced on.
			_skillEngine = GetComponentInParent<ISkillEngine>();
			_skill = GetComponent<BaseSkill>();
			_skill.AutoCast = true;
			_skill.OnExitEvent.AddListener(OnExit);
		}

		private void OnEnable()
		{
			_casted = false;
			_timer = 0f;
		}

		private void Update()
		{
			if (!_casted && !_skillEngine.IsLocked && !_skill.IsLocked)
			{
				_timer += Time.deltaTime;
				if (_timer >= _period)
				{
					_timer = 0f;
					_skillEngine.SwapActiveSkillById(_targetSkill.Id, _skill.Id);
					_casted = true;
				}
			}
		}

		private void OnExit()
		{
			if (_casted)
			{
				_casted = false;
				_skillEngine.SwapActiveSkillById(_skill.Id, _targetSkill.Id);
			}
		}
	}
}
