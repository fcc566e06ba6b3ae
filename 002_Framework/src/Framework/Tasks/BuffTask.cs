/*
 * Skill task that applies a set of status prefabs and completes at once. It applies them either to
 * the caster or to in-sight allies or enemies within a radius, optionally only those with a given
 * tag. Statuses are keyed by this task's game object instance id. Targets buffed by the latest
 * Begin are remembered so their statuses can be cleared when the hzero message names the caster.
 * BuffDuration lengthens the prefabs' durations for later applications.
 */
using UnityEngine;

using System.Collections.Generic;

using Framework.Character;
using Framework.Status;
using Event = LanrarixGames.EventSystem.Messenger;
using LanrarixGames.Inspector;

namespace Framework.Tasks {
    public class BuffTask : SkillTask, IBuffDuration {
        [SerializeField]
        private GameObject _effect;

        [SerializeField]
        private bool _selfBuff;

        [HideConditional("_selfBuff", false)]
        [SerializeField]
        private bool _targetEnemy;

        [HideConditional("_selfBuff", false)]
        [SerializeField]
        private int _targetNumber = 1;

        [SerializeField]
        private float _radius;

        [SerializeField]
        private bool _usingTagFilter;

        [Tag]
        [SerializeField]
        private string _tag;

        [SerializeField]
        private GameObject[] _statuses;

        private List<Actor> _buffedTargets;

        public GameObject[] Statuses {
            get {
                return _statuses;
            }
        }

        public bool SelfBuff {
            get {
                return _selfBuff;
            }

            set {
                _selfBuff = value;
            }
        }

        #region UNITY METHODS
        public override void UnityAwake() {
            base.UnityAwake();

            Event.AddListener<int>("hzero", OnHealthZero);
            // _targetNumber only sets the list's initial capacity; it does not limit how many
            // actors are buffed.
            _buffedTargets = new List<Actor>(_targetNumber);
        }
        #endregion

        #region BASE TASK METHODS
        public override void Begin() {
            base.Begin();

            if (_effect != null) {
                PoolFactory.Spawn(_effect, Caster.CachedTransform.position, Quaternion.identity);
            }

            if (_selfBuff) {
                Caster.StatusEngine.AddStatuses(Caster.gameObject, gameObject.GetInstanceID(), _statuses);
            } else {
                // Only targets from this Begin are remembered; earlier ones are forgotten, not
                // cleared.
                _buffedTargets.Clear();

                var actors = _targetEnemy ? Caster.TargetFinder.InSightEnemy : Caster.TargetFinder.InSightAllies;
                for (int i = actors.Count - 1; i >= 0; i--) {
                    var actor = actors[i];
                    if (actor != null) {
                        // Squared distances are compared to avoid a square root: a radius of 4
                        // accepts actors up to 16 away in squared units.
                        var dist = Vector3.SqrMagnitude(Caster.CachedTransform.position - actor.CachedTransform.position);
                        if (dist > _radius * _radius) {
                            continue;
                        }

                        if (_usingTagFilter) {
                            if (actor.CompareTag(_tag)) {
                                actor.StatusEngine.AddStatuses(Caster.gameObject, gameObject.GetInstanceID(), _statuses);
                                _buffedTargets.Add(actor);
                            }
                        } else {
                            actor.StatusEngine.AddStatuses(Caster.gameObject, gameObject.GetInstanceID(), _statuses);
                            _buffedTargets.Add(actor);
                        }


                    }
                }
            }

            IsCompleted = true;
        }
        #endregion

        public void BuffDuration(float percentage) {
            foreach (var prefab in _statuses) {
                var status = prefab.GetComponent<BaseStatus>();
                // Adds a fraction of the current duration to each prefab: 10 with 0.2 becomes 12.
                // It edits the prefab's component, so repeated calls compound (12, then 14.4).
                status.Duration += status.Duration * percentage;
            }
        }

        #region MESSAGE HANDLER
        private void OnHealthZero(int id) {
            // Ignores messages for other actors and for self buffs; self-applied statuses are not
            // cleared here.
            if (Caster == null || id != Caster.gameObject.GetInstanceID() || _selfBuff) {
                return;
            }

            for (int i = 0; i < _buffedTargets.Count; i++) {
                var actor = _buffedTargets[i];
                if (actor != null) {
                    actor.StatusEngine.ClearStatuses(gameObject.GetInstanceID());
                }
            }
        }
        #endregion
    }
}
