/*
 * Exposes one read-only integer, ComboAnimationIndex, to implementing classes.
 */
using UnityEngine;

namespace Framework
{
    public interface IComboAnimationIndex
    {
        int ComboAnimationIndex { get; }
    }
}
