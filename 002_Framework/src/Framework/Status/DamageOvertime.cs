/*
 * Deals periodic raw damage to the Actor above this status, credited to the Actor on
 * SourceGameObject if there is one. StartStatus finds both actors and zeroes the timer. Execute
 * adds each frame's time and fires a hit through the holder's DamageCalculator once a full period
 * has built up.
 */
using Framework.Character;
using Framework.Damage;
using UnityEngine;

namespace Framework.Status
{
    /// <summary>
    /// Hurts its holder by Damage every period (raw damage that cannot be evaded), on behalf of
    /// the actor that applied it, if it is one.
    /// </summary>
    public class DamageOvertime : BaseStatus
    {
        [SerializeField]
        private float _damage;

        [SerializeField]
        private float _period = 1f;

        /// <summary>
        /// One DamageSource serves every tick; only Value is refreshed, so a change to Damage
        /// applies from the next hit.
        /// </summary>
        private readonly DamageSource _source = new DamageSource { Type = DamageType.RAW, Method = MethodType.OVERTIME, CannotEvade = true, CannotHurt = true, SourceSkillId = -1 };
        private Actor _actor;
        private Actor _attacker;
        private float _timer;

        public float Damage { get { return _damage; } set { _damage = value; } }

        public override void StartStatus()
        {
            base.StartStatus();
            _timer = 0f;
            _actor = GetComponentInParent<Actor>();
            _attacker = SourceGameObject != null ? SourceGameObject.GetComponent<Actor>() : null;
        }

        public override void Execute()
        {
            base.Execute();
            // With no holder the timer stops too, so no damage builds up.
            if (_actor == null)
            {
                return;
            }

            _timer += Time.deltaTime;
            if (_timer >= _period)
            {
                // Subtracting keeps the remainder: with a period of 1 and a timer of 1.03, the
                // next tick counts from 0.03. At most one tick fires per frame.
                _timer -= _period;
                _source.Value = _damage;
                _actor.DamageCalculator.CalculateDamage(_actor, _attacker, _source, out bool lastHit, out bool crit);
            }
        }
    }
}
