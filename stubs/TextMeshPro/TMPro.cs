// Placeholder for TextMeshPro: it only makes the namespace TMPro exist, for the game's
// "using TMPro;" lines (nothing from it is used yet).
namespace TMPro
{
    public static class TMProPlaceholder { }
}
