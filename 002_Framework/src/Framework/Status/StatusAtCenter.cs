/*
 * Places a status visual at the parent actor's center plus a serialized offset, then turns it each
 * frame to face the actor's facing direction.
 */
using Framework.Character;
using UnityEngine;

namespace Framework.Status
{
    // the position is based on actor's center 
    // and looking at the facing direction
    public class StatusAtCenter : BaseStatusPlacement
    {
        [SerializeField]
        private Vector3 _offset;

        private IMovementEngine _movementEngine;

        public override void Place()
        {
            var actor = GetComponentInParent<Actor>();
            if (actor != null)
            {
                _movementEngine = actor.MovementEngine;
                Vector3 position = actor.CenterTransform.localPosition;
                position += _offset;
                CachedTransform.localPosition = position;
            }
        }

        private void Update()
        {
            // This is null until Place finds a parent Actor, so nothing rotates before Place runs
            // or when there is no actor.
            if (_movementEngine != null)
            {
                CachedTransform.LookAt2D(CachedTransform.position + _movementEngine.FacingDirection, Vector3.up);
            }
        }
    }
}
