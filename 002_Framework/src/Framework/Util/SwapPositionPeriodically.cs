/*
 * Every _period seconds, shifts the transforms' positions one step around the array. Each
 * transform takes its successor's position, and the last takes the first one's saved position. For
 * example, positions A, B and C become B, C and A after one swap.
 */
using System;
using UnityEngine;
using DG.Tweening;

namespace Framework.Util
{
    public class SwapPositionPeriodically : MonoBehaviour
    {
        [SerializeField] private Transform[] _transforms = null;
        /// <summary>
        /// At 0, a swap happens every frame.
        /// </summary>
        [SerializeField, Range(0, 10)] private float _period;

        private float _timer = 0f;

        private void OnEnable()
        {
            _timer = 0f;
        }

        void Update()
        {
            _timer += Time.deltaTime;

            if (_timer >= _period)
            {
                _timer = 0f;

                // Saved before the loop because transform 0 is overwritten on the first step,
                // before the last one needs it.
                var firstPosition = _transforms[0].position;
                for (int i = 0; i < _transforms.Length; i++)
                {
                    int next = i == _transforms.Length - 1 ? 0 : i + 1;
                    if (next == 0)
                    {
                        _transforms[i].position = firstPosition;
                    }
                    else
                    {
                        _transforms[i].position = _transforms[next].position;
                    }
                }

            }
        }
    }
}
