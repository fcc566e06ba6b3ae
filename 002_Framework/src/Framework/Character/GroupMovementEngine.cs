/*
 * Presents one BaseMovementEngine to callers by forwarding IsStuck, MoveDirection, MoveTo and
 * Unstuck to _currentEngine and returning its results. The engines available for that role are
 * listed in the serialized _movementEngines array.
 */
using UnityEngine;
using UnityEngine.Serialization;

namespace Framework.Character
{
    public class GroupMovementEngine : BaseMovementEngine
    {
        [SerializeField]
        BaseMovementEngine[] _movementEngines;

        BaseMovementEngine _currentEngine;

        public override bool IsStuck()
        {
            return _currentEngine.IsStuck();
        }

        public override bool MoveDirection(Vector3 direction, float speed)
        {
            return _currentEngine.MoveDirection(direction, speed);
        }

        public override bool MoveTo(Vector3 position, float speed)
        {
            return _currentEngine.MoveTo(position, speed);
        }

        public override void Unstuck()
        {
            _currentEngine.Unstuck();
        }
    }
}
