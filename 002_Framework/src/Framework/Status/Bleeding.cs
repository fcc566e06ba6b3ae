/*
 * Fits a bleeding particle effect to the character it sits under. The emitter found in Awake is
 * moved to the actor's center, and its shape radius is set to half the actor's width; a width of 2
 * gives a radius of 1.
 */
using Framework.Character;
using UnityEngine;

namespace Framework.Status
{
    public class Bleeding : BaseStatus
    {
        private ParticleSystem _particleSystem;
        private Actor _actor;

        protected override void Awake()
        {
            base.Awake();

            _particleSystem = GetComponentInChildren<ParticleSystem>();
        }

        public override void StartStatus()
        {
            base.StartStatus();

            // Adjust position on character's parent
            _actor = GetComponentInParent<Actor>();
            if (_actor != null && _particleSystem != null)
            {
                _particleSystem.transform.position = _actor.CenterPosition;
                // ShapeModule is a struct wrapper, but setting its radius writes through to the
                // particle system.
                var particleShape = _particleSystem.shape;
                particleShape.radius = _actor.Width / 2f;
            }
        }
    }
}
