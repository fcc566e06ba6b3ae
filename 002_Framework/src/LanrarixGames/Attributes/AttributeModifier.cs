using System;

namespace LanrarixGames.Attributes
{
    /// <summary>
    /// How a modifier changes an attribute: Flat adds to the base, PercentAdd values add up and
    /// then scale the sum, PercentMul values each scale the result.
    /// </summary>
    public enum AttributeModType
    {
        Flat = 100,
        PercentAdd = 200,
        PercentMul = 300
    }

    /// <summary>A change to an attribute; Source lets every change from one owner be removed together.</summary>
    [Serializable]
    public class AttributeModifier
    {
        public float Value;
        public AttributeModType Type;
        [NonSerialized]
        public object Source;

        protected AttributeModifier()
        {
        }

        public AttributeModifier(float value, AttributeModType type) : this(value, type, null)
        {
        }

        public AttributeModifier(float value, AttributeModType type, object source)
        {
            Value = value;
            Type = type;
            Source = source;
        }
    }
}
