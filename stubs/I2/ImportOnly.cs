// Stand-in for I2 Localization's I2.Loc namespace where a file only imports it
// (SetDataItemsInGame.cs). The internal holder makes the namespace exist; the I2 stand-in proper
// replaces this file.
namespace I2.Loc
{
    internal static class ImportOnlyHolder { }
}
