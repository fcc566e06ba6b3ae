/*
 * Holds the parent actor in place while the status lasts. On start it makes the actor immune to
 * Panic and Taunt, clears any of those it already has, and locks and interrupts its skills. Each
 * Execute stops and blocks movement, locks player input when that input is active, and slows
 * animation to a tenth of normal speed. End undoes each of these, puts animation speed back to 1
 * and returns the actor to its default state.
 */
using Framework.Character;
using UnityEngine;

namespace Framework.Status
{
    public class StunStopMotion : BaseStatus
    {
        private Actor _actor;

        public override void StartStatus()
        {
            base.StartStatus();
            // The actor is only looked up here, and Execute and End do nothing without it, so
            // StartStatus must run first.
            _actor = GetComponentInParent<Actor>();
            if (_actor != null)
            {
                _actor.StatusEngine.SetImmune<Panic>(true);
                _actor.StatusEngine.SetImmune<Taunt>(true);
                _actor.StatusEngine.ClearStatuses<Panic>(false);
                _actor.StatusEngine.ClearStatuses<Taunt>(false);
                _actor.SkillEngine.IsLocked = true;
                _actor.SkillEngine.InterrupAllSkills();
            }
        }

        public override void Execute()
        {
            base.Execute();
            if (_actor != null)
            {
                _actor.AnimationEngine.TimeScale = 1f;
                if (_actor.PlayerInput.Active)
                {
                    _actor.PlayerInput.Lock = true;
                }
                _actor.MovementEngine.IsMoving = false;
                _actor.MovementEngine.BlockMovement = true;
                _actor.AnimationEngine.TimeScale = 1 / 10f;
            }
        }

        protected override void End()
        {
            base.End();
            if (_actor != null)
            {
                _actor.LockStateTransitions = false;
                _actor.MovementEngine.BlockMovement = false;
                if (_actor.PlayerInput.Active)
                {
                    _actor.PlayerInput.Lock = false;
                }
                _actor.SkillEngine.IsLocked = false;
                _actor.StatusEngine.SetImmune<Panic>(false);
                _actor.StatusEngine.SetImmune<Taunt>(false);
                _actor.AnimationEngine.TimeScale = 1f;
                _actor.BackToDefaultState();
            }
        }
    }
}
