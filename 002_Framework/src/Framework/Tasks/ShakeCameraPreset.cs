/*
 * Plays a shake preset from the ProCamera2DShake singleton on Begin and sets IsCompleted without
 * waiting for it to finish.
 */
using Com.LuisPedroFonseca.ProCamera2D;
using LanrarixGames.TaskManagement;
using UnityEngine;

namespace Framework.Tasks
{
    public class ShakeCameraPreset : Task
    {
        [SerializeField]
        private int _presetId;

        public override void Begin()
        {
            base.Begin();

            // _presetId indexes ShakePresets, so it must lie within that collection's bounds.
            ShakePreset preset = ProCamera2DShake.Instance.ShakePresets[_presetId];

            ProCamera2DShake.Instance.Shake(preset);
            IsCompleted = true;
        }
    }
}
