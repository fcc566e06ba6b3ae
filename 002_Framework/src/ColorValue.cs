/*
 * Holds named Color constants: most alias Unity's built-in colors, and three are custom mixes.
 * Other code, such as the hero-copy skill's black tint, refers to them by name.
 */
using UnityEngine;

public static class ColorValue
{
    public static readonly Color WHITE = Color.white;
    public static readonly Color BLACK = Color.black;
    public static readonly Color RED = Color.red;
    public static readonly Color GREEN = Color.green;
    public static readonly Color MAGENTA = Color.magenta;
    public static readonly Color BLUE = Color.blue;
    /// <summary>
    /// Channels are red, green and blue in the range 0 to 1, and alpha defaults to 1.
    /// </summary>
    public static readonly Color BLUE_LIGHT = new Color(0, 0.5f, 1f);
    public static readonly Color CYAN = Color.cyan;
    public static readonly Color ORANGE = new Color(1f, 0.65f, 0);
    public static readonly Color ORANGE_DARK = new Color(1f, 0.55f, 0);

}
