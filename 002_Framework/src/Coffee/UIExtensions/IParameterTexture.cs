namespace Coffee.UIExtensions
{
    /// <summary>
    /// Parameter texture interface.
    /// </summary>
    public interface IParameterTexture
    {
        /// <summary>
        /// Settable, so the index can be assigned from outside the effect.
        /// </summary>
        int parameterIndex { get; set; }
        ParameterTexture ptex { get; }
    }

    /// <summary>
    /// Explicit numbers keep stored choices stable; the enums below do the same.
    /// </summary>
    public enum EffectArea
    {
        RectTransform = 0,
        Fit = 1,
        Character = 2,
    }
    /// <summary>
    /// Shadow style.
    /// </summary>
    public enum ShadowStyle
    {
        None = 0,
        Shadow = 1,
        Outline = 2,
        Outline8 = 3,
        Shadow3 = 4,
    }
    /// <summary>
    /// Effect mode.
    /// </summary>
    public enum EffectMode
    {
        None = 0,
        Grayscale = 1,
        Sepia = 2,
        Nega = 3,
        Pixel = 4,
    }
    /// <summary>
    /// Color mode.
    /// </summary>
    public enum ColorMode
    {
        Multiply = 0,
        Fill = 1,
        Add = 2,
        Subtract = 3,
    }
}
