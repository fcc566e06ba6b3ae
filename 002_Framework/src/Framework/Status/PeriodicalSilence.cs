/*
 * Silences the parent actor's skills for a fixed stretch once every period, then lifts the
 * silence. StartStatus finds the actor and resets the timers, so it must run before Execute. Each
 * Execute call adds Time.deltaTime to a period timer; reaching _period turns silence on, and a
 * second timer then counts to _silentDuration before turning it off. End lifts any silence still
 * active.
 */
using UnityEngine;

namespace Framework.Status
{
    public class PeriodicalSilence : BaseStatus
    {
        [SerializeField]
        private float _silentDuration;

        [SerializeField]
        private float _period;

        private Character.Actor _actor;

        private float _silentTimer;

        private float _periodTimer;

        private bool _isSilent;

        public override void StartStatus()
        {
            base.StartStatus();
            _actor = GetComponentInParent<Character.Actor>();
            _isSilent = false;
            _periodTimer = 0;
            _silentTimer = 0;
        }

        public override void Execute()
        {
            base.Execute();
            if (_actor != null)
            {
                _periodTimer += Time.deltaTime;
                // The period timer keeps counting during silence, so with _period 5 and
                // _silentDuration 2, silence starts at 5s, ends at 7s, and starts again at 10s.
                if (_periodTimer >= _period)
                {
                    _periodTimer = 0;
                    _isSilent = true;
                    _actor.SkillEngine.SetSilence(true);
                }

                // This runs in the same call that set silence, so that frame's deltaTime already
                // counts toward the duration.
                if (_isSilent)
                {
                    _silentTimer += Time.deltaTime;
                    if (_silentTimer >= _silentDuration)
                    {
                        _silentTimer = 0;
                        _actor.SkillEngine.SetSilence(false);
                        _isSilent = false;
                    }
                }
            }

        }

        protected override void End()
        {
            base.End();
            // Ending inside a silence window gives the skills back.
            if (_actor != null && _isSilent)
            {
                _isSilent = false;
                _actor.SkillEngine.SetSilence(false);
            }
        }
    }
}
