// Stand-in for the Anti-Cheat Toolkit's CodeStage.AntiCheat.Time namespace, which the game only
// imports (UserStandard.cs); nothing in it is used. The internal holder makes the namespace exist.
namespace CodeStage.AntiCheat.Time
{
    internal static class NamespaceHolder { }
}
