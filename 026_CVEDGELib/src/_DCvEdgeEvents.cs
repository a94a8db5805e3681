/*
 * Declares the outgoing event interface the COM component calls back on. _DCvEdgeEvents_SinkHelper
 * implements it to receive those calls and pass them to managed delegates.
 */
namespace CVEDGELib {
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    [ComImport, TypeLibType(TypeLibTypeFlags.FDispatchable), Guid("D0741D14-59BF-4A86-A182-F3E1EBEF2C4E"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface _DCvEdgeEvents {
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(1)]
        void ImageUpdated();
        /// <summary>
        /// Continue is passed by reference so a handler can send a value back to the component.
        /// ErrorString arrives as a BSTR.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(2)]
        void CVCError(ErrorCode ErrorCode, [MarshalAs(UnmanagedType.BStr)] string ErrorString, ref bool Continue);
    }
}
