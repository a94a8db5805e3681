namespace CVEDGELib {
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIDispatch), Guid("AD056753-4E0C-4D3E-B304-23441F4C3CEE"), TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FDispatchable)]
    public interface _DCvEdge {
        /// <summary>
        /// Calls go through IDispatch by DispId, so these ids must match the control's type
        /// library.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x1a)]
        bool Execute();
        /// <summary>
        /// -552 is the standard DISPID_ABOUTBOX.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(-552)]
        void AboutBox();
    }
}
