/*
 * Each LateUpdate, while the minion has a master, teleports the actor's movement engine to the
 * master's position, after Update calls have run.
 */
using Framework.Character;
using UnityEngine;

namespace Framework
{
    public class SyncPositionMaster : MonoBehaviour
    {
        [SerializeField] private Actor _actor;
        [SerializeField] private Minion _minion;

        private void LateUpdate()
        {
            if (_minion.Master != null)
            {
                _actor.MovementEngine.Teleport(_minion.Master.CachedTransform.position);
            }
        }
    }
}
