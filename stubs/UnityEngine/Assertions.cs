// Placeholder for the engine's assertions: it only makes the namespace UnityEngine.Assertions exist, for the game's
// "using UnityEngine.Assertions;" lines (nothing from it is used yet).
namespace UnityEngine.Assertions
{
    public static class AssertionsPlaceholder { }
}
