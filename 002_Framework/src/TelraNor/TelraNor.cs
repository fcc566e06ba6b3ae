// The same in-house library under its older name: each type here is the LanrarixGames one.
namespace TelraNor.EventSystem
{
    /// <summary>
    /// A subclass, not an alias: objects made as the base type are not of this type.
    /// </summary>
    public class Messenger : LanrarixGames.EventSystem.Messenger
    {
    }
}

namespace TelraNor.Util
{
    public class MathUtils : LanrarixGames.Util.MathUtils
    {
    }

    /// <summary>
    /// Serializable is not inherited, so this type needs its own mark for Unity to serialize its
    /// fields.
    /// </summary>
    [System.Serializable]
    public class Bound2D : LanrarixGames.Util.Bound2D
    {
    }
}

namespace TelraNor.Attributes
{
    public class AttributeModifier : LanrarixGames.Attributes.AttributeModifier
    {
        /// <summary>
        /// C# does not inherit constructors, so each base constructor callers use is repeated here
        /// and passed straight on.
        /// </summary>
        public AttributeModifier(float value, AttributeModType type) : base(value, type)
        {
        }

        public AttributeModifier(float value, AttributeModType type, object source) : base(value, type, source)
        {
        }
    }
}

namespace TelraNor.Bullet2D
{
    public class Bullet2D : LanrarixGames.Bullet2D.Bullet2D
    {
    }
}
