/*
 * Exposes a settable Locked flag and a callback for a health threshold.
 */
using Framework;
using UnityEngine;

namespace Framework.Character
{
    public interface IHealthLocker
    {
        bool Locked { get; set; }

        void OnReachHealthThreshold();
    }
}
