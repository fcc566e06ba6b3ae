// Namespaces of the in-house library that the files import but take nothing from.
namespace LanrarixGames.Core
{
    internal static class NamespaceMarker
    {
    }
}

namespace LanrarixGames.UI
{
    internal static class NamespaceMarker
    {
    }
}

namespace LanrarixGames.Extensions
{
    internal static class NamespaceMarker
    {
    }
}

namespace LanrarixGames.CollectionHelper
{
    internal static class NamespaceMarker
    {
    }
}
