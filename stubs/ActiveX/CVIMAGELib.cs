// Stand-in for the type library of the SDK's image ActiveX control (namespace CVIMAGELib). The programs
// name the namespace but use nothing from it; the stand-in control (AxCVIMAGELib.AxCVimage) needs none
// of its types. One marker type makes the namespace exist for their using directives.
namespace CVIMAGELib
{
  internal static class TypeLibrary { }
}
