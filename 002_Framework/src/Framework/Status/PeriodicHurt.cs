/*
 * Keeps the actor above this status in a hurt state. StartStatus raises this object by the actor's
 * Height and interrupts all of its skills. Execute then sets IsHurt to true whenever it is false
 * and _period has elapsed, and End clears it.
 */
using Framework.Character;
using UnityEngine;

namespace Framework.Status
{
    public class PeriodicHurt : BaseStatus
    {
        [SerializeField] [Range(0f, 10f)] private float _period;

        private Actor _actor;
        private float _timer;

        public override void StartStatus()
        {
            base.StartStatus();

            _actor = GetComponentInParent<Actor>();

            if (_actor != null)
            {
                Vector3 pos = CachedTransform.position;
                pos.y += _actor.Height;
                CachedTransform.position = pos;

                // Starting at _period lets the first Execute with IsHurt false set it right away.
                _timer = _period;
                _actor.SkillEngine.InterrupAllSkills();
            }
        }

        public override void Execute()
        {
            base.Execute();

            if (_actor != null)
            {
                // The timer advances only while IsHurt is false.
                if (!_actor.IsHurt)
                {
                    _timer += Time.deltaTime;
                    if (_timer >= _period)
                    {
                        _timer = 0f;
                        _actor.IsHurt = true;
                    }
                }
            }
        }

        protected override void End()
        {
            base.End();

            if (_actor != null)
            {
                _timer = 0f;
                // End sets IsHurt back to false only when an Actor was found.
                _actor.IsHurt = false;
            }
        }
    }
}
