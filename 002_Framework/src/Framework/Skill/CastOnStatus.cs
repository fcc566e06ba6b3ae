/*
 * Ties a skill to a status on its caster. When a status of the chosen type is added to the caster,
 * the component becomes active and Update force-casts the skill whenever it is not executing. If
 * an original skill is set, it is swapped for this skill on activation and swapped back by Reset.
 * Reset runs on status removal and whenever this skill exits, so after one cast finishes the
 * component idles until the status is added again.
 */
using System;
using Framework.Character;
using Framework.Status;
using LanrarixGames.EventSystem;
using LanrarixGames.Inspector;
using TypeReferences;
using UnityEngine;
using UnityEngine.Events;

namespace Framework.Skill
{
    [RequireComponent( typeof( BaseSkill ) )]
    public class CastOnStatus : MonoBehaviour
    {
        [SerializeField, ClassExtends(typeof(BaseStatus))] private ClassTypeReference _statusType;
        [SerializeField, Comment("Only use if you want to replace original skill by this skill")] private BaseSkill  _originalSkill;
        [SerializeField] private bool                     _useOriginalCooldown;
        [SerializeField] private bool                     _limitUse;
        [SerializeField, HideConditional("_limitUse", true), Range(1, 10)] private int                      _numberOfUse = 1;
        [SerializeField] private UnityEvent               _onEndStatus;

        private ISkillEngine _skillEngine;
        private BaseSkill    _skill;
        private bool         _active;
        private int          _count;

        private void OnEnable()
        {
            _active = false;
            _count  = 0;
            Messenger.AddListener<GameObject, BaseStatus>("ast", OnAddStatus);
            Messenger.AddListener<GameObject, BaseStatus>("rst", OnRemoveStatus);
        }

        private void OnDisable()
        {
            Messenger.RemoveListener<GameObject, BaseStatus>("ast", OnAddStatus);
            Messenger.RemoveListener<GameObject, BaseStatus>("rst", OnRemoveStatus);
        }

        private void Awake()
        {
            _skillEngine         = GetComponentInParent<ISkillEngine>();
            _skill               = GetComponent<BaseSkill>();
            _skill.AutoCast      = true;
            // On exit, Reset clears the active flag and count and restores the original skill.
            _skill.OnExitEvent.AddListener( Reset );
        }

        private void Start()
        {
            _count = 0;
            if (_useOriginalCooldown)
            {
               // Requires _originalSkill to be assigned when this option is on.
               _skill.Cooldown = _originalSkill.Cooldown;
            }
        }

        private void Update()
        {
            // Retries every frame while active; Cast also skips while cooling down.
            if ( _active && !_skill.IsExecuting )
            {
                Cast();
            }
        }

        private void OnAddStatus( GameObject go, BaseStatus status )
        {
            // Matches the caster by instance id and the status by exact runtime type, so
            // subclasses of the chosen status do not match. A second add while already active is
            // ignored.
            if (_active || go.GetInstanceID() != _skill.Caster.gameObject.GetInstanceID() || status.GetType() != _statusType.Type )
            {
                return;
            }

            if ( _originalSkill != null )
            {
                // Reset calls the same swap with the ids reversed to undo it.
                _skillEngine.SwapActiveSkillById( _originalSkill.Id, _skill.Id );
            }
            
            _active = true;
        }

        private void OnRemoveStatus( GameObject go, BaseStatus status )
        {
            if ( !_active || go.GetInstanceID() != _skill.Caster.gameObject.GetInstanceID() || status.GetType() != _statusType.Type )
            {
                return;
            }

            Reset();
            // _onEndStatus fires only on status removal, not when Reset runs from skill exit.
            _onEndStatus?.Invoke();
        }

        private void Reset()
        {
            _active                   = false;
            _count                    = 0;
            if ( _originalSkill != null )
            {
                _skillEngine.SwapActiveSkillById( _skill.Id, _originalSkill.Id );
            }
        }

        public void Cast()
        {
            if ( _limitUse )
            {
                // The count advances on each call under the limit whether or not a cast goes
                // ahead: with 2 uses, two calls during cooldown use both.
                if ( _count < _numberOfUse )
                {
                    ++_count;
                    if ( !_skill.IsExecuting && !_skill.IsCooldowning)
                    {
                        _skillEngine.ForceCastSkillById( _skill.Id );
                    }
                }
            }
            else
            {
                if ( !_skill.IsExecuting && !_skill.IsCooldowning)
                {
                    _skillEngine.ForceCastSkillById( _skill.Id );
                }
            }
        }
    }
}
