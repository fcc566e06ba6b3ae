using UnityEngine;

namespace LanrarixGames.Inspector
{
    public enum ColorEnum
    {
        White, Red, Green, Blue, Yellow, Cyan, Magenta, Grey
    }

    /// <summary>Hides the field in the inspector while the named bool field has the given value.</summary>
    public class HideConditionalAttribute : PropertyAttribute
    {
        public readonly string ConditionalSourceField;
        public readonly bool HideInInspector;

        public HideConditionalAttribute(string conditionalSourceField, bool hideInInspector)
        {
            ConditionalSourceField = conditionalSourceField;
            HideInInspector = hideInInspector;
        }
    }

    public class BackgroundAttribute : PropertyAttribute
    {
        public readonly ColorEnum Color;

        public BackgroundAttribute(ColorEnum color)
        {
            Color = color;
        }
    }

    /// <summary>Shows a string field as a tag picker.</summary>
    public class TagAttribute : PropertyAttribute
    {
    }

    public class CommentAttribute : PropertyAttribute
    {
        public readonly string Text;

        public CommentAttribute(string text)
        {
            Text = text;
        }
    }
}
