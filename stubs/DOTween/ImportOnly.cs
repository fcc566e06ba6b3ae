// Stand-in for DOTween's DG.Tweening namespace where a file only imports it (UserStandard.cs).
// The internal holder makes the namespace exist; the DOTween stand-in proper replaces this file.
namespace DG.Tweening
{
    internal static class ImportOnlyHolder { }
}
