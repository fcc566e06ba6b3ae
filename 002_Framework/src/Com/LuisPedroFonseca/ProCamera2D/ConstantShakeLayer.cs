/*
 * Range clamps each amplitude to 0–100 in the inspector; Frequency is a Vector2 pair bounded by
 * MinMaxSlider from 0.001 to 10.
 */
using UnityEngine;

namespace Com.LuisPedroFonseca.ProCamera2D
{
    [System.Serializable]
    public struct ConstantShakeLayer
    {
        [MinMaxSlider(0.001f, 10f)]
        public Vector2 Frequency;

        [Range(0, 100)]
        public float AmplitudeHorizontal;

        [Range(0, 100)]
        public float AmplitudeVertical;

        [Range(0, 100)]
        public float AmplitudeDepth;
    }
}
