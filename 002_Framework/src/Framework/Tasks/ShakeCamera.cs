/*
 * Starts a ProCamera2D shake with the serialized duration and strength on Begin, and sets
 * IsCompleted at once rather than after the shake ends.
 */
using Com.LuisPedroFonseca.ProCamera2D;
using LanrarixGames.TaskManagement;
using UnityEngine;

namespace Framework.Tasks
{
    public class ShakeCamera : Task
    {
        [SerializeField]
        private Vector2 _strength;
        [SerializeField]
        private float _duration = 0.2f;

        public override void Begin()
        {
            base.Begin();

            ProCamera2DShake.Instance.Shake(_duration, _strength);
            IsCompleted = true;
        }
    }
}
