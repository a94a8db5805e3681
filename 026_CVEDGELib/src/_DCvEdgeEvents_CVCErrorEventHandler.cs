/*
 * Delegate type for CVCError handlers; its ref bool mirrors the event method, and
 * ComVisible(false) keeps it out of COM export.
 */
namespace CVEDGELib {
    using System.Runtime.InteropServices;
    [ComVisible(false)]
    public delegate void _DCvEdgeEvents_CVCErrorEventHandler(ErrorCode ErrorCode, [MarshalAs(UnmanagedType.BStr)] string ErrorString, ref bool Continue);
}
