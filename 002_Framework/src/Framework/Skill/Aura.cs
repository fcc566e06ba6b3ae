/*
 * Applies statuses to the caster and, unless set to self-cast only, to every actor inside a
 * circular trigger while the skill runs. The trigger stays disabled until OnCasting, which
 * registers the caster as already affected. Enter and exit events then add or clear statuses per
 * actor, using the ally or enemy set. OnExit disables the trigger and clears statuses from
 * everyone still tracked. All statuses are keyed by this component's instance id, so clearing
 * removes only the ones this aura added.
 */
using UnityEngine;

using System.Collections.Generic;

using Framework.Character;
using LanrarixGames.Inspector;

namespace Framework.Skill {
    [RequireComponent(typeof(CircleCollider2D))]
    public class Aura : BaseSkill {
        [SerializeField]
        private float _radius;

        [SerializeField]
        private bool _selfCastOnly;

        [SerializeField]
        private GameObject[] _allyStatusPrefabs;

        [HideConditional("_selfCastOnly", false)]
        [SerializeField]
        private GameObject[] _enemyStatusPrefabs;

        private CircleCollider2D _trigger;
        /// <summary>
        /// Actors that currently carry this aura's statuses; the caster is added at cast time so
        /// its own trigger entry is ignored.
        /// </summary>
        private List<Actor> _affectedActors;

        /// <summary>
        /// Reads and writes the collider's radius directly; _radius is only the starting value
        /// copied in UnityAwake.
        /// </summary>
        public float Radius {
            get {
                return _trigger.radius;
            }

            set {
                _trigger.radius = value;
            }
        }

        public GameObject[] AllyStatusPrefabs {
            get {
                return _allyStatusPrefabs;
            }
        }

        #region BASE SKILL METHODS
        public override void UnityAwake() {
            if (IsLocked) {
                return;
            }

            base.UnityAwake();

            if (!_selfCastOnly) {
                _affectedActors = new List<Actor>(10);

                _trigger = GetComponent<CircleCollider2D>();
                if (_trigger == null) {
                    _trigger = gameObject.AddComponent<CircleCollider2D>();
                }

                // Kept off so nothing is affected before the skill is cast.
                _trigger.enabled = false;
                _trigger.isTrigger = true;
                _trigger.radius = _radius;
            }
        }

        protected override void OnCasting() {
            if (IsLocked) {
                return;
            }

            base.OnCasting();

            // With a casting animation, the caster is rooted and other skills are locked until
            // OnExecuting sees the animation finish.
            if (ExtensionString.IsNotEmpty(CastingAnimation)) {
                LockOtherSkill = true;
                Caster.MovementEngine.BlockMovement = true;
            }

            if (!_selfCastOnly) {
                _affectedActors.Add(Caster);
                _trigger.enabled = true;
            }

            Caster.StatusEngine.AddStatuses(gameObject, this.GetInstanceID(), _allyStatusPrefabs);
        }

        /// <summary>
        /// This method ends execution only when there is a casting animation, once that animation
        /// has been set and completes; it then releases movement and the skill lock.
        /// </summary>
        protected override void OnExecuting() {
            if (IsLocked) {
                return;
            }

            base.OnExecuting();

            if (ExtensionString.IsNotEmpty(CastingAnimation)
                && Caster.AnimationEngine.EnsureSetAnimation(CastingAnimation)
                && Caster.AnimationEngine.IsCurrentAnimationComplete
            ) {
                LockOtherSkill = false;
                Caster.MovementEngine.BlockMovement = false;
                IsExecuting = false;
            }
        }

        protected override void OnExit() {
            if (IsLocked) {
                return;
            }

            base.OnExit();

            if (!_selfCastOnly) {
                _trigger.enabled = false;
            }

            RemoveAllStatuses();
        }
        #endregion

        #region TRIGGER EVENTS
        private void OnTriggerEnter2D(Collider2D collider) {
            if (IsLocked || _selfCastOnly) {
                return;
            }

            var actor = collider.GetComponent<Actor>();
            // The Contains check keeps an actor that re-enters, or the caster, from receiving a
            // second set of statuses.
            if (actor != null && !_affectedActors.Contains(actor)) {
                if (Caster.IsAlly(actor.TeamId)) {
                    actor.StatusEngine.AddStatuses(this.gameObject, this.GetInstanceID(), _allyStatusPrefabs);
                } else {
                    actor.StatusEngine.AddStatuses(this.gameObject, this.GetInstanceID(), _enemyStatusPrefabs);
                }

                _affectedActors.Add(actor);
            }
        }

        private void OnTriggerExit2D(Collider2D collider) {
            if (IsLocked || _selfCastOnly) {
                return;
            }

            var actor = collider.GetComponent<Actor>();
            if (actor != null) {
                // Clears statuses only for the actor that is leaving, by this aura's instance id.
                actor.StatusEngine.ClearStatuses(this.GetInstanceID());
                _affectedActors.Remove(actor);
            }
        }
        #endregion

        #region PRIVATE METHODS
        private void RemoveAllStatuses() {
            if (_selfCastOnly) {
                Caster.StatusEngine.ClearStatuses(this.GetInstanceID());
            } else {
                foreach (var affectedActor in _affectedActors) {
                    affectedActor.StatusEngine.ClearStatuses(this.GetInstanceID());
                }

                // Emptied so the next cast starts tracking from scratch.
                _affectedActors.Clear();
            }
        }
        #endregion
    }
}
