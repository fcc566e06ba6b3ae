// Placeholder for the UtilityAI library: it only makes the namespace UtilityAI exist, for the game's
// "using UtilityAI;" lines (nothing from it is used yet).
namespace UtilityAI
{
    public static class UtilityAIPlaceholder { }
}
