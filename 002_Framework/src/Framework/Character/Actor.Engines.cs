/*
 * Gathers the engine components in InitializeEngines. Actor.Initialize calls it after Attribute is
 * set, since the animation engine is initialized with Attribute. Each frame TickEngines runs input
 * before movement, and runs nothing while the actor is dead.
 */
using UnityEngine;

namespace Framework.Character
{
    /// <summary>
    /// The actor's parts that stand on the 2D physics and Spine: movement, animation, input,
    /// target finding, its enemies' layers and its collider.
    /// </summary>
    public partial class Actor
    {
        [SerializeField]
        private LayerMask _enemyLayerMask;

        /// <summary>
        /// Filled by InitializeEngines from this object only, not its children; SetActiveCollider
        /// needs it filled first.
        /// </summary>
        private Collider2D[] _colliders;

        public IMovementEngine MovementEngine { get; private set; }

        public IAnimationEngine AnimationEngine { get; private set; }

        public IPlayerInput PlayerInput { get; private set; }

        public TargetFinder TargetFinder { get; private set; }

        public LayerMask EnemyLayerMask { get { return _enemyLayerMask; } set { _enemyLayerMask = value; } }

        partial void InitializeEngines()
        {
            _colliders = GetComponents<Collider2D>();
            // Movement and input come from this object, while animation and the target finder may
            // sit on children. Missing engines stay null and are skipped below.
            MovementEngine = GetComponent<IMovementEngine>();
            AnimationEngine = GetComponentInChildren<IAnimationEngine>();
            PlayerInput = GetComponent<IPlayerInput>();
            TargetFinder = GetComponentInChildren<TargetFinder>();
            if (MovementEngine != null)
            {
                MovementEngine.Initialize(this);
            }

            if (AnimationEngine != null)
            {
                AnimationEngine.Initialize(Attribute);
            }

            if (PlayerInput != null)
            {
                // The input is handed the movement engine, which may be null here.
                PlayerInput.Initialize(this, new[] { MovementEngine });
            }
        }

        partial void ResetEngines()
        {
            // Colliders are re-enabled and movement unblocked, so a reused actor can be hit and
            // move again.
            SetActiveCollider(true);
            if (MovementEngine != null)
            {
                MovementEngine.BlockMovement = false;
            }
        }

        partial void TickEngines()
        {
            if (_die)
            {
                return;
            }

            if (PlayerInput != null && PlayerInput.Active)
            {
                PlayerInput.Tick();
            }

            if (MovementEngine != null)
            {
                MovementEngine.Tick();
            }
        }

        partial void PlayAnimationPart(string name, bool loop)
        {
            if (AnimationEngine != null)
            {
                AnimationEngine.ForceChangeAnimation(name, loop);
            }
        }

        public void SetActiveCollider(bool active)
        {
            foreach (var c in _colliders)
            {
                c.enabled = active;
            }
        }
    }
}
