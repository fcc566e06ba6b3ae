/*
 * State that walks an actor to a rebirth point and then loops a ritual animation there.
 * RebirthMaster sets RebirthPosition before switching a minion into this state, and it polls
 * ReachTarget to learn when every minion has arrived. On arrival the actor is made untouchable:
 * its collider and health bar are hidden, it becomes invincible, and its statuses are cleared and
 * locked. Exit undoes each of these and also releases LockStateTransitions.
 */
using DG.Tweening;
using TelraNor.EventSystem;
using TelraNor.StateMachine;
using UnityEngine;

namespace Framework.Character
{
    public class ActorRebirthState : State<Actor>
    {
        [HideInInspector] public Vector3 RebirthPosition;
        [HideInInspector] public bool ReachTarget;

        [SerializeField] private string _movingAnimation = "run";
        [SerializeField] private string _ritualAnimation = "victory";
        /// <summary>
        /// This value is compared with a squared distance, so it is in squared units: a value of 4
        /// stops the walk within 2 units.
        /// </summary>
        [SerializeField] private float _minDist;

        public override void Enter()
        {
            base.Enter();

            // Reset on every entry so that a reused state starts by walking again.
            ReachTarget = false;
        }

        public override void Exit()
        {
            base.Exit();

            machine.Health.Invincible = false;
            machine.SetActiveHealthBar(true);
            machine.StatusEngine.IsLocked = false;
            machine.LockStateTransitions = false;
            machine.SetActiveCollider(true);
        }

        public override void Execute()
        {
            base.Execute();

            if (!ReachTarget)
            {
                machine.AnimationEngine.ChangeAnimation(_movingAnimation, true);
                machine.MovementEngine.MoveTo(RebirthPosition);
                var sqrDistToRebirthTarget = Vector3.SqrMagnitude(machine.CachedTransform.position - RebirthPosition);
                // The check is made after MoveTo within the same frame. Once it passes, the walk
                // branch never runs again until the next Enter.
                if (sqrDistToRebirthTarget <= _minDist)
                {
                    machine.SetActiveCollider(false);
                    machine.Health.Invincible = true;
                    machine.SetActiveHealthBar(false);
                    machine.StatusEngine.ClearAllStatus();
                    machine.StatusEngine.IsLocked = true;
                    ReachTarget = true;
                }
            }
            else
            {
                machine.AnimationEngine.ChangeAnimation(_ritualAnimation, true);
            }
        }
    }
}
