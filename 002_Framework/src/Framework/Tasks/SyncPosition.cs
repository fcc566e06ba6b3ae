/*
 * Copies the source's world position onto the target once on Begin and completes; later movement
 * of the source is not tracked.
 */
using LanrarixGames.TaskManagement;
using UnityEngine;

namespace Framework.Tasks
{
    public class SyncPosition : Task
    {
        [SerializeField]
        private Transform _source;
        [SerializeField]
        private Transform _target;

        public override void Begin()
        {
            base.Begin();

            _target.position = _source.position;

            IsCompleted = true;
        }
    }
}
