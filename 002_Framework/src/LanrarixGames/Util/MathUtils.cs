using UnityEngine;

namespace LanrarixGames.Util
{
    public class MathUtils
    {
        protected MathUtils()
        {
        }

        /// <summary>True with the given chance, from 0 (never) to 1 (always).</summary>
        public static bool RandomBoolean(float chance)
        {
            return Random.value < chance;
        }

        public static Vector3 RandomPointInBound2D(Bound2D bound)
        {
            return new Vector3(Random.Range(bound.XLow, bound.XHigh), Random.Range(bound.YLow, bound.YHigh), 0f);
        }

        /// <summary>Clamps the point into the bound; z is kept.</summary>
        public static Vector3 Bound2D(Vector3 position, Bound2D bound)
        {
            return Bound2D(position, bound, 0f, 0f, 0f, 0f);
        }

        /// <summary>Clamps the point into the bound shrunk by the given margins.</summary>
        public static Vector3 Bound2D(Vector3 position, Bound2D bound, float left, float right, float top, float bottom)
        {
            position.x = Mathf.Clamp(position.x, bound.XLow + left, bound.XHigh - right);
            position.y = Mathf.Clamp(position.y, bound.YLow + bottom, bound.YHigh - top);
            return position;
        }
    }
}
