// Namespaces of the framework that the files import but take nothing from.
namespace Framework.EventManager
{
    internal static class NamespaceMarker
    {
    }
}

namespace Framework.Battle
{
    internal static class NamespaceMarker
    {
    }
}

namespace Framework.Animation
{
    internal static class NamespaceMarker
    {
    }
}
