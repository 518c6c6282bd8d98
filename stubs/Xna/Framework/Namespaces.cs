// Stand-in for XNA Framework 1.0: namespaces the game imports but whose types it never uses.
namespace Microsoft.Xna.Framework.GamerServices
{
    // A namespace with no type does not exist for the assemblies that reference this one.
    internal static class NamespaceMarker
    {
    }
}

namespace Microsoft.Xna.Framework.Storage
{
    internal static class NamespaceMarker
    {
    }
}

namespace Microsoft.Xna.Framework.Media
{
    internal static class NamespaceMarker
    {
    }
}
