// Stand-in for Prism: namespaces the tree imports without using a type from them.
namespace Microsoft.Practices.Prism
{
    internal static class NamespaceMarker { }
}

namespace Microsoft.Practices.Prism.Events
{
    internal static class NamespaceMarker { }
}
