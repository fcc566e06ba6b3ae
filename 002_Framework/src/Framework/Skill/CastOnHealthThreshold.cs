/*
 * Force-casts a chosen skill whenever the parent actor's health fraction is at or below a
 * threshold, checked each frame. Casting waits while the skill is executing, cooling down or
 * locked. A positive use limit caps the casts per enable. With keep-alive set, MinHP is held at 1
 * from Start until a cast sets it to 0.
 */
using Framework.Character;
using LanrarixGames.Inspector;
using UnityEngine;
using UnityEngine.Events;

namespace Framework.Skill
{
    public class CastOnHealthThreshold : MonoBehaviour
    {
        [SerializeField, Range( 0.0f, 1.0f )] private float      _percentage;
        [SerializeField]                      private bool       _stopWhenOverThreshold;
        /// <summary>
        /// Zero removes the cap, so the skill is cast again on each eligible frame while health
        /// stays low.
        /// </summary>
        [SerializeField, Range( 0.0f, 100.0f )] private int      _limitUse = 1;
        [SerializeField]                      private bool       _resetWhenAboveThreshold = true;
        [SerializeField]                      private UnityEvent _onCasting;
        [SerializeField]                      private UnityEvent _onStop;
        [SerializeField]                      private BaseSkill  _skill;
        [SerializeField]                      private bool       _interruptOther;
        [SerializeField]                      private bool       _keepAliveUntilCast;


        private Actor _actor;
        private int   _useCount;

        private void OnEnable()
        {
            // Re-enabling restores every use.
            _useCount = 0;
        }

        private void Awake()
        {
            _actor = GetComponentInParent<Actor>();
            if ( _skill == null )
            {
                _skill = GetComponent<BaseSkill>();
            }

            _skill.AutoCast = true;
        }

        private void Start()
        {
            if ( _keepAliveUntilCast )
            {
                // Health cannot drop below 1, so the actor survives until the threshold cast
                // fires.
                _actor.Health.MinHP = 1;
            }
        }

        private void Update()
        {
            if (_actor.Health.CurrentHealthPercentage <= _percentage)
            {
	            // Checked before counting, so a busy skill does not use up a cast.
	            if ( _skill.IsExecuting || _skill.IsCooldowning || _skill.IsLocked)
	            {
		            return;
	            }

	            if ( _limitUse > 0 )
	            {
		            if ( _useCount >= _limitUse )
		            {
			            return;
		            }

		            _onCasting.Invoke();
		            _useCount++;
		            if ( _interruptOther )
		            {
			            _actor.SkillEngine.InterrupAllSkills();
		            }

		            _actor.SkillEngine.ForceCastSkillById( _skill.Id );

		            if ( _keepAliveUntilCast )
		            {
			            _actor.Health.MinHP = 0;
		            }
	            }
	            else
	            {
		            _onCasting.Invoke();

		            if ( _interruptOther )
		            {
			            _actor.SkillEngine.InterrupAllSkills();
		            }

		            _actor.SkillEngine.ForceCastSkillById( _skill.Id );

		            if ( _keepAliveUntilCast )
		            {
			            _actor.Health.MinHP = 0;
		            }
	            }
            }
        }
    }
}
