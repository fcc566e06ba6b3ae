using System;

namespace LanrarixGames.Util
{
    /// <summary>
    /// An axis-aligned 2D box given by its low and high x and y. A class, so a movement engine's
    /// bound can be edited in place.
    /// </summary>
    [Serializable]
    public class Bound2D
    {
        public float XLow;
        public float XHigh;
        public float YLow;
        public float YHigh;
    }
}
