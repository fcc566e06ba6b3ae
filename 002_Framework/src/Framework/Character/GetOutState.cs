/*
 * State that makes an actor run off the side of its movement bound and then zeroes its health.
 * Enter locks and clears skills and statuses, switches off the movement bound, and picks an exit
 * point past one X edge. That point keeps the actor's current Y and Z. Execute runs toward it each
 * frame until the position matches. Exit unlocks skills and statuses and switches the bound back
 * on.
 */
using DG.Tweening;
using TelraNor.EventSystem;
using TelraNor.StateMachine;
using UnityEngine;

namespace Framework.Character
{
    public class GetOutState : State<Actor>
    {
        private Vector3 _destination = Vector3.zero;

        public override void Enter()
        {
            base.Enter();

            machine.SkillEngine.IsLocked = true;
            machine.SkillEngine.InterrupAllSkills();
            machine.StatusEngine.IsLocked = true;
            machine.StatusEngine.ClearAllStatus();
            machine.MovementEngine.UsingMovementBound = false;

            // Starts from the current position so that only X changes.
            _destination = machine.CachedTransform.position;
            var boundLowX = machine.MovementEngine.MovementBound.XLow;
            var boundHighX = machine.MovementEngine.MovementBound.XHigh;
            var boundWidth = Mathf.Abs(boundHighX - boundLowX);
            var distanceToBoundLow = Mathf.Abs(machine.CachedTransform.position.x - boundLowX);
            // The actor leaves by the nearer edge. For a bound from 0 to 10 with x at 6, the
            // distance 6 is at least the half width 5, so the target is 13. With x at 4 the target
            // is -3. An actor exactly at the middle leaves by the high edge.
            if (distanceToBoundLow >= Mathf.Abs(boundWidth/2))
            {
                _destination.x = boundHighX + 3;
            }
            else
            {
                _destination.x = boundLowX - 3;
            }
        }

        public override void Execute()
        {
            base.Execute();

            machine.AnimationEngine.ChangeAnimation("run", true);
            machine.MovementEngine.MoveTo(_destination);
            if (machine.CachedTransform.position.Compare(_destination, 0.0001))
            {
                // Zeroing health is how this state ends the actor once it is out of bounds.
                machine.Health.CurrentHealth = 0;
            }
        }

        public override void Exit()
        {
            base.Exit();

            machine.SkillEngine.IsLocked = false;
            machine.StatusEngine.IsLocked = false;
            machine.MovementEngine.UsingMovementBound = true;
        }
    }
}
