using LanrarixGames.EventSystem;
using TelraNor.StateMachine;
using UnityEngine;

namespace Framework.Character
{
    /// <summary>
    /// Plays the death animation and, after _despawnDelay seconds, returns the actor to its pool
    /// unless DespawnOnDeath is off.
    /// </summary>
    public class ActorDeathState : State<Actor>
    {
        [SerializeField]
        private string _deathAnimation = "die";

        [SerializeField]
        private float _despawnDelay = 1f;

        [HideInInspector]
        public bool DespawnOnDeath = true;

        private float _timer;

        public override void Enter()
        {
            base.Enter();
            _timer = 0f;
            machine.SetActiveHealthBar(false);
            machine.PlayAnimation(_deathAnimation, false);
        }

        public override void Execute()
        {
            base.Execute();
            if (_timer >= _despawnDelay)
            {
                return;
            }

            // Statuses go on the first frame of death, once the kill's listeners ("killby") have
            // seen what the dead actor carried.
            if (_timer == 0f)
            {
                machine.StatusEngine.ClearAllStatus();
            }

            _timer += Time.deltaTime;
            if (_timer < _despawnDelay)
            {
                return;
            }

            // The death animation is over: "endieanim" (instance id) tells who waits for the dead.
            Messenger.Broadcast("endieanim", machine.gameObject.GetInstanceID());
            if (DespawnOnDeath)
            {
                machine.ChangeToEmptyState();
                PoolFactory.Despawn(machine.gameObject);
            }
        }

        public override void Exit()
        {
            base.Exit();
            machine.SetActiveHealthBar(true);
        }
    }
}
