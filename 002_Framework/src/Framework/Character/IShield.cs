/*
 * Current and max shield values, plus a read-only current percentage.
 */
using Framework;
using UnityEngine;

namespace Framework.Character
{
    public interface IShield
    {
        float CurrentShield { get; set; }

        float MaxShield { get; set; }

        float CurrentShieldPercentage { get; }
    }
}
