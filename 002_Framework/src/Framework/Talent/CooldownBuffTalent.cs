/*
 * Counts Time.deltaTime in Run, so it keeps time only while Run is called each frame. Every
 * _cooldown seconds it adds the status to each player whose health fraction is at or below the
 * threshold.
 */
using Framework.Character;
using TelraNor.EventSystem;
using UnityEngine;

namespace Framework.Talent
{
    public class CooldownBuffTalent : BaseTalent
    {
        [SerializeField]
        private float _cooldown;

        [SerializeField]
        private GameObject _status;

        [SerializeField]
        [Range(0, 1)]
        private float _healthBelowPercentage;

        private float _timer;

        public override void Run()
        {
            base.Run();
            _timer += Time.deltaTime;
            if (_timer >= _cooldown)
            {
                // Resetting to zero drops any overshoot: with a cooldown of 5, a timer of 5.02
                // resets to 0 and the next check needs another full 5 seconds.
                _timer = 0;
                foreach (var actor in Players)
                {
                    if (actor.Health.CurrentHealthPercentage <= _healthBelowPercentage)
                    {
                        actor.StatusEngine.AddStatus(gameObject, gameObject.GetInstanceID(), _status, true);
                    }
                }
            }
        } 
    }
}
