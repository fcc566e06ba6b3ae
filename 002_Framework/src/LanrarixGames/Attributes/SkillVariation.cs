/*
 * Holds a skill's variation number and passes each new value to OnChangeVariation subscribers
 * whenever Variation is set.
 */
using System;
using UnityEngine;

namespace LanrarixGames.Attributes
{
    /// <summary>Which variation of a skill is chosen; listeners hear each change.</summary>
    public class SkillVariation : MonoBehaviour
    {
        [SerializeField]
        private int _variation;

        public event Action<int> OnChangeVariation;

        public int Variation
        {
            get
            {
                return _variation;
            }
            set
            {
                // Raised even when the value is unchanged; a value set in the inspector raises
                // nothing.
                _variation = value;
                if (OnChangeVariation != null)
                {
                    OnChangeVariation(value);
                }
            }
        }
    }
}
