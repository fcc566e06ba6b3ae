/*
 * Moves a serialized transform to a fixed local position when the task begins, then sets
 * IsCompleted in the same call.
 */
using UnityEngine;
using LanrarixGames.TaskManagement;

namespace Framework.Tasks
{
    public class SetLocalPosition : Task 
    {
        [SerializeField]
        private UnityEngine.Transform _transform;
        [SerializeField]
        private Vector3 _localPosition;

        public override void Begin()
        {
            base.Begin();

            _transform.localPosition = _localPosition;

            IsCompleted = true;
        }
    }
}
