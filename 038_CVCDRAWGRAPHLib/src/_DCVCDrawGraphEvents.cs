/*
 * Describes the dispatch interface the control calls to report errors: CVCError, DispId 1, with an
 * int code and BSTR text. The sink helper implements it to receive those calls.
 */
namespace CVCDRAWGRAPHLib
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [ComImport, Guid("E6702124-E4FE-11D2-B41A-444553540000"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), TypeLibType(TypeLibTypeFlags.FDispatchable)]
    public interface _DCVCDrawGraphEvents
    {
        [DispId(1), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void CVCError(int ErrorCode, [MarshalAs(UnmanagedType.BStr)] string ErrorString);
    }
}
