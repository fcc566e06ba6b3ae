// Placeholder for the Arabic text support plugin: it only makes the namespace ArabicSupport exist, for the game's
// "using ArabicSupport;" lines (nothing from it is used yet).
namespace ArabicSupport
{
    public static class ArabicSupportPlaceholder { }
}
