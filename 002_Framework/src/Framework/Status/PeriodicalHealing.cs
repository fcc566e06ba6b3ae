/*
 * Heals the actor above this status by a fraction of its max health every _period seconds. Each
 * heal is sent as an "hchange" message keyed by that actor's instance id. There is no End
 * override, so nothing needs undoing when the status stops.
 */
using LanrarixGames.Attributes;
using LanrarixGames.Core;
using Framework.Character;
using UnityEngine;
using LanrarixGames.EventSystem;

namespace Framework.Status
{
    public class PeriodicalHealing : BaseStatus
    {
        [SerializeField] private float _healingPercentage;
        [SerializeField] private float _period;

        private Actor _actor;
        private float _periodTimer;

        public override void StartStatus()
        {
            base.StartStatus();
            _actor = GetComponentInParent<Actor>();
            // Starting at _period makes the first Execute heal at once.
            _periodTimer = _period;
        }

        public override void Execute()
        {
            base.Execute();

            if (_actor != null)
            {
                _periodTimer += Time.deltaTime;

                // A _period of 0 or less heals on every frame.
                if (_periodTimer >= _period)
                {
                    _periodTimer = 0f;
                    // For example, 0.1 * 500 max health gives 50 per tick.
                    float healing = _healingPercentage * _actor.Health.MaxHealth;
                    Messenger.Broadcast("hchange", _actor.gameObject.GetInstanceID(), healing);
                }
            }
        }
    }
}
