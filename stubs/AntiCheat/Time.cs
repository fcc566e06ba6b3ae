// Placeholder for the Anti-Cheat Toolkit's speed-hack detection: it only makes the namespace CodeStage.AntiCheat.Time exist, for the game's
// "using CodeStage.AntiCheat.Time;" lines (nothing from it is used yet).
namespace CodeStage.AntiCheat.Time
{
    public static class AntiCheatTimePlaceholder { }
}
