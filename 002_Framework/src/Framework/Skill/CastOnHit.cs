/*
 * Casts a skill automatically after its caster is hit. It listens for hit messages addressed to
 * the caster's game object and rolls a chance for each hit. It can also require the caster to be
 * under a given status type, and it counts the hits that pass. On every Nth passing hit it
 * broadcasts conhit, asks the skill engine to cast this skill, invokes the casting event and
 * spawns detached task runners. Listener registration follows enable and disable, and enabling
 * resets the counter and the status flag.
 */
using Framework.Character;
using Framework.Status;
using UnityEngine;
using UnityEngine.Events;
using Event = LanrarixGames.EventSystem.Messenger;
using TypeReferences;

namespace Framework.Skill {
    public class CastOnHit : MonoBehaviour {
        /// <summary>
        /// Number of qualifying hits per trigger: with 3, the third, sixth and so on cast the
        /// skill.
        /// </summary>
        [Range(1, 100)]
        [SerializeField]
        private int _hitNumberPeriod = 1;

        [SerializeField]
        private bool _whileInStatus;

        [ClassExtends(typeof(BaseStatus))]
        [SerializeField]
        private ClassTypeReference _triggerStatus;

        [Range(0f, 1f)]
        [SerializeField]
        private float _chance = 1f;

        [SerializeField]
        private GameObject[] _taskRunners;

        [SerializeField]
        private UnityEvent _onCasting;

        private StatusEngine _statusEngine;

        private ISkillEngine _skillEngine;
        private BaseSkill _skill;
        private int _hitCounter;
        /// <summary>
        /// Tracked from add and remove status messages, so it is only updated when _whileInStatus
        /// was true at enable time.
        /// </summary>
        private bool _isInStatus;

        public BaseSkill Skill {
            get {
                if (_skill == null) {
                    _skill = GetComponent<BaseSkill>();
                }

                return _skill;
            }
        }

        public float Chance {
            get {
                return _chance;
            }

            set {
                _chance = value;
            }
        }

        #region UNITY METHODS
        private void OnEnable() {
            _hitCounter = 0;
            _isInStatus = false;

            Event.AddListener<Actor, int, int>("hit", OnHit);

            if (_whileInStatus) {
                Event.AddListener<GameObject, BaseStatus>("ast", OnAddStatus);
                Event.AddListener<GameObject, BaseStatus>("rst", OnRemoveStatus);
            }
        }

        private void OnDisable() {
            Event.RemoveListener<Actor, int, int>("hit", OnHit);

            if (_whileInStatus) {
                Event.RemoveListener<GameObject, BaseStatus>("ast", OnAddStatus);
                Event.RemoveListener<GameObject, BaseStatus>("rst", OnRemoveStatus);
            }
        }

        private void Awake() {
            _statusEngine = GetComponent<StatusEngine>();
            _skill = GetComponent<BaseSkill>();
            _skillEngine = GetComponentInParent<ISkillEngine>();
        }
        #endregion

        #region PRIVATE METHODS
        private void OnAddStatus(UnityEngine.GameObject go, BaseStatus status) {
            if (_skill == null || go.GetInstanceID() != _skill.Caster.gameObject.GetInstanceID() || status.GetType() != _triggerStatus.Type) {
                return;
            }

            _isInStatus = true;
        }

        private void OnRemoveStatus(UnityEngine.GameObject go, BaseStatus status) {
            if (_skill == null || go.GetInstanceID() != _skill.Caster.gameObject.GetInstanceID() || status.GetType() != _triggerStatus.Type) {
                return;
            }

            // Stays true while another status of the same type remains on the caster.
            if (!_skill.Caster.StatusEngine.HasStatus(_triggerStatus.Type)) {
                _isInStatus = false;
            }
        }

        private void OnHit(Actor attacker, int id, int idSkill) {
            // The chance roll happens before the status check, so a hit while not in the status
            // still uses up a roll but never advances the counter. Example: with chance 0.5 and
            // period 2, on average every fourth matching hit casts.
            if (_skill == null || !_skill.CanCast || _skillEngine.IsLocked || id != _skill.Caster.gameObject.GetInstanceID() || !LanrarixGames.Util.MathUtils.RandomBoolean(_chance)) {
                return;
            }

            if (_whileInStatus && !_isInStatus) {
                return;
            }

            _hitCounter++;
            if (_hitCounter == _hitNumberPeriod) {
                _hitCounter = 0;
                Event.Broadcast("conhit", _skill.Caster, _skill.Caster.gameObject.GetInstanceID());
                _skillEngine.CastSkillById(_skill.Id);

                if (_onCasting != null) {
                    _onCasting.Invoke();
                }

                if (_taskRunners != null) {
                    foreach (var runner in _taskRunners) {
                        var multiTask = PoolFactory.Spawn<MultiTaskSkill>(runner, transform, Vector3.zero);
                        // Unparented after spawning so the runner stays where it was spawned
                        // instead of following this object.
                        multiTask.transform.parent = null;
                        multiTask.Cast();
                    }
                }
            }
        }
        #endregion
    }
}
