/*
 * Heals its parent character on a fixed period by broadcasting a health-change message.
 * StartStatus raises the status above the actor and fixes the heal amount. Execute counts elapsed
 * time and sends the message every _period seconds.
 */
using LanrarixGames.EventSystem;
using Framework.Character;
using UnityEngine;

namespace Framework.Status
{
    public class Healing : BaseStatus
    {
        [SerializeField] 
        private float _healthFlat;
        
        [Range(0f, 1f)]
        [SerializeField] 
        private float _healthPercentage;

        [Range(0f, 10f)]
        [SerializeField] 
        private float _period = 1f;

        private float _timer;
        private Actor _actor;
        private float _healthBuff;

        public int TargetId { get; private set; }

        public float HealthPercentage
        {
            get => _healthPercentage;
            set => _healthPercentage = value;
        }

        public float HealthFlat
        {
            get => _healthFlat;
            set => _healthFlat = value;
        }
        
        public override void StartStatus()
        {
            base.StartStatus();

            // Adjust position on character's parent
            _actor = GetComponentInParent<Actor>();
            if (_actor != null)
            {
                var pos = CachedTransform.position;
                pos.y += _actor.Height;
                CachedTransform.position = pos;

                // Computed once per start, so later changes to HealthFlat or HealthPercentage
                // apply from the next StartStatus; for example, 10 flat plus 0.05 of 200 max
                // health gives 20.
                _healthBuff = _healthFlat + (_healthPercentage * _actor.Health.MaxHealth);
            }
            
            // Receivers identify the target by the parent GameObject's instance id.
            TargetId = CachedTransform.parent.gameObject.GetInstanceID();
        }

        public override void Execute()
        {
            base.Execute();

            _timer += Time.deltaTime;
        
            if (_timer >= _period)
            {
                // Resetting to zero rather than subtracting the period drops the overshoot of the
                // frame that crossed it.
                _timer = 0f;
            
                Messenger.Broadcast("hchange", TargetId, _healthBuff);
            }
        }
    }
}
