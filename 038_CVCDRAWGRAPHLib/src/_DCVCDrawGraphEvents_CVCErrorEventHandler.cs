/*
 * Delegate matching CVCError's signature; ComVisible(false) keeps it out of COM type exports.
 */
namespace CVCDRAWGRAPHLib
{
    using System.Runtime.InteropServices;

    [ComVisible(false)]
    public delegate void _DCVCDrawGraphEvents_CVCErrorEventHandler(int ErrorCode, [MarshalAs(UnmanagedType.BStr)] string ErrorString);
}
