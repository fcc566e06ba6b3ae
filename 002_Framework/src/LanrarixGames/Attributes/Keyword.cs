using System;

namespace LanrarixGames.Attributes
{
    /// <summary>An attribute key picked in the inspector; it stands for its string.</summary>
    [Serializable]
    public class Keyword
    {
        public string Value;

        public static implicit operator string(Keyword keyword)
        {
            return keyword == null ? null : keyword.Value;
        }

        public override string ToString()
        {
            return Value;
        }
    }
}
