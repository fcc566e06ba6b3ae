/*
 * Four blur levels, from None (0) up to DetailBlur (3).
 */
namespace Coffee.UIExtensions
{
    public enum BlurMode
    {
        None = 0,
        FastBlur = 1,
        MediumBlur = 2,
        DetailBlur = 3,
    }
}
