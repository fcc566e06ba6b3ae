/*
 * Describes one hit. The serialized fields are edited on the asset, while the NonSerialized ones
 * are filled at run time for each hit. Value combines the base with its modifiers: flat values are
 * added, PercentAdd values are summed into one factor, and every other type multiplies separately.
 * Example: base 100, Flat +20, PercentAdd 0.1 and 0.2, and one other modifier of 0.5 give 120 ×
 * 1.3 × 1.5 = 234.
 */
using System;
using System.Collections.Generic;
using LanrarixGames.Attributes;
using UnityEngine;

namespace Framework.Damage
{
    public enum DamageType
    {
        PHYSICAL, MAGIC, RAW
    }

    public enum MethodType
    {
        DIRECT, OVERTIME
    }

    /// <summary>
    /// What one hit carries. Value is BaseDamage changed by the source's own modifiers, the same
    /// way an attribute is.
    /// </summary>
    [Serializable]
    public class DamageSource
    {
        [SerializeField]
        private float _value;

        [SerializeField]
        private List<AttributeModifier> _modifiers = new List<AttributeModifier>();

        public DamageType Type;
        public MethodType Method;

        /// <summary>
        /// DamageCalculator adds this fraction of the defender's max health on top of Value.
        /// </summary>
        [Range(0f, 1f)]
        public float DamageHealthPercentage;

        public bool CannotEvade;
        public bool CannotHurt;

        [NonSerialized]
        public bool IsReflected;

        [NonSerialized]
        public int SourceSkillId;

        [NonSerialized]
        public Vector3 HitPosition;

        public float BaseDamage
        {
            get { return _value; }
        }

        public float Value
        {
            get
            {
                float flat = 0f, percentAdd = 0f, percentMul = 1f;
                foreach (var mod in _modifiers)
                {
                    if (mod.Type == AttributeModType.Flat) flat += mod.Value;
                    else if (mod.Type == AttributeModType.PercentAdd) percentAdd += mod.Value;
                    else percentMul *= 1f + mod.Value;
                }

                return (_value + flat) * (1f + percentAdd) * percentMul;
            }
            // The setter writes the base, so with modifiers present, reading Value right after
            // setting it returns a different number.
            set { _value = value; }
        }

        public void AddModifier(AttributeModifier modifier)
        {
            _modifiers.Add(modifier);
        }

        public void RemoveModifier(AttributeModifier modifier)
        {
            _modifiers.Remove(modifier);
        }

        public void SetModifierValue(int index, float value)
        {
            // This changes the modifier object itself, so any other holder of that same instance
            // sees the new value.
            _modifiers[index].Value = value;
        }
    }
}
