// Stand-in for ProCamera2D (Com.LuisPedroFonseca.ProCamera2D): the camera that follows its
// targets, the shake extension with its presets, and the MinMaxSlider inspector attribute.
// There is no renderer here: the camera object follows its targets, and a shake moves nothing;
// each shake is written to the log (Debug.Log) with its duration and strength.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Com.LuisPedroFonseca.ProCamera2D
{
    [Serializable]
    public class CameraTarget
    {
        public Transform TargetTransform;
    }

    public class ProCamera2D : MonoBehaviour
    {
        public List<CameraTarget> CameraTargets = new List<CameraTarget>();

        /// <summary>Centres the camera (x and y; z is kept) on the average position of its live targets.</summary>
        void LateUpdate()
        {
            Vector3 sum = Vector3.zero;
            int count = 0;
            foreach (CameraTarget target in CameraTargets)
            {
                if (target == null || target.TargetTransform == null) continue;
                sum += target.TargetTransform.position;
                count++;
            }
            if (count == 0) return;
            Vector3 pos = transform.position;
            transform.position = new Vector3(sum.x / count, sum.y / count, pos.z);
        }
    }

    public class ShakePreset : ScriptableObject
    {
        public Vector3 Strength;
        public float Duration;
    }

    public class ProCamera2DShake : MonoBehaviour
    {
        static ProCamera2DShake instance;

        public List<ShakePreset> ShakePresets = new List<ShakePreset>();

        /// <summary>The shake extension in the scene (one is added to a new camera object when the scene has none).</summary>
        public static ProCamera2DShake Instance
        {
            get
            {
                if (instance == null) instance = FindObjectOfType<ProCamera2DShake>();
                if (instance == null) instance = new GameObject("ProCamera2DShake").AddComponent<ProCamera2DShake>();
                return instance;
            }
        }

        public void Shake(float duration, Vector2 strength)
        {
            Debug.Log("ProCamera2D: shake " + duration + "s strength " + strength);
        }

        public void Shake(ShakePreset preset)
        {
            Debug.Log("ProCamera2D: shake " + preset.name + " " + preset.Duration + "s strength " + preset.Strength);
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class MinMaxSliderAttribute : PropertyAttribute
    {
        public MinMaxSliderAttribute(float min, float max) { }
    }
}
