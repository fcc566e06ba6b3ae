/*
 * Exposes a settable Unity LayerMask named TargetMask.
 */
using UnityEngine;

namespace Framework
{
    public interface ITargetMask
    {
        LayerMask TargetMask { get; set; }
    }
}
