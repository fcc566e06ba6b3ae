/*
 * An area hazard run as a machine state. Its timer starts full, so the first Execute hits at once.
 * After that it hits every period, dealing damage with DamageDealer to each living actor on the
 * machine's enemy layers within the radius, and credits Master as the attacker.
 */
using Framework.Character;
using Framework.Damage;
using TelraNor.StateMachine;
using UnityEngine;

namespace Framework.Skill
{
    /// <summary>
    /// The brigand's surface: every period its DamageDealer hits each enemy within the radius, for
    /// the Master that cast it.
    /// </summary>
    public class BrigandSurfaceState : State<Actor>
    {
        [SerializeField]
        private float _radius = 1f;

        [SerializeField]
        private float _period = 0.5f;

        private float _timer;

        public Actor Master { get; set; }

        public DamageDealer DamageDealer { get; set; }

        public override void Enter()
        {
            base.Enter();
            _timer = _period;
        }

        public override void Execute()
        {
            base.Execute();
            _timer += Time.deltaTime;
            // Without a DamageDealer the timer keeps growing, so the first Execute after one is
            // set hits immediately.
            if (_timer < _period || DamageDealer == null)
            {
                return;
            }

            _timer = 0f;
            foreach (var c in Physics2D.OverlapCircleAll(machine.CachedTransform.position, _radius, machine.EnemyLayerMask))
            {
                // The Actor is taken from the collider's own object, so colliders on child objects
                // of an actor are skipped.
                var actor = c.GetComponent<Actor>();
                if (actor != null && !actor.Die)
                {
                    // The hit result is not used, and Master may be null, which the calculator
                    // handles as a hit with no attacker.
                    DamageDealer.DealDamage(Master, actor);
                }
            }
        }
    }
}
