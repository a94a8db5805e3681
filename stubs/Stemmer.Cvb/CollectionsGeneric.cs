// Stand-in for the imaging SDK's object API: the generic collections namespace, which the callers import
// without using a type of it.
namespace Stemmer.Cvb.Collections.Generic
{
  internal static class NamespaceMarker { }
}
