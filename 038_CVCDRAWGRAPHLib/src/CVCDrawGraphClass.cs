/*
 * Declares a COM-creatable control class whose members are all extern, so the runtime forwards
 * every call to the underlying COM object and none of the drawing logic runs in managed code. The
 * Add and Create methods take a long handle by reference, and the per-buffer getters and setters
 * take a long handle by value. Status comes back as a plain int that callers must test themselves,
 * and errors can also arrive through the CVCError event. The event is tied to the
 * _DCVCDrawGraphEvents source interface.
 */
namespace CVCDRAWGRAPHLib
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// FCanCreate lets callers use new, which makes the runtime create the COM object identified by
    /// this Guid. FControl marks it as a control, and ClassInterfaceType.None means no class
    /// interface is generated. The ComSourceInterfaces string is a null-separated list ending in
    /// two null characters, the form that attribute expects.
    /// </summary>
    [ComImport, Guid("E6702125-E4FE-11D2-B41A-444553540000"), ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FCanCreate | TypeLibTypeFlags.FControl), ComSourceInterfaces("CVCDRAWGRAPHLib._DCVCDrawGraphEvents\0\0")]
    public class CVCDrawGraphClass : _DCVCDrawGraph, CVCDrawGraph, _DCVCDrawGraphEvents_Event
    {
        /// <summary>
        /// Extern event: adding a handler is wired by the runtime to the _DCVCDrawGraphEvents
        /// source interface. Each handler gets the int code and BSTR text the control sends.
        /// </summary>
        public virtual extern event _DCVCDrawGraphEvents_CVCErrorEventHandler CVCError;

        /// <summary>
        /// PreserveSig on this and every member below hands the native result back unchanged
        /// instead of turning failures into exceptions. GetStopWatch returns a double rather than a
        /// status int, so it has no status to test.
        /// </summary>
        [DispId(9), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern double GetStopWatch(int lIndex);
        /// <summary>
        /// lHandle is by ref so the control can write back into the caller's variable. lDataBuffer
        /// goes by value, unlike CreateDataBuffer where it is also by ref. The uint colour is typed
        /// as OLE_COLOR for type-library tools.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(10)]
        public virtual extern int AddDataBuffer(ref long lHandle, long lDataBuffer, int lDataBufferEntries, int lDataBufferEntrySize, [ComAliasName("stdole.OLE_COLOR")] uint OCColor);
        /// <summary>
        /// The buffer is passed as a reference to a single int, with entry count and entry size as
        /// separate arguments. Nothing on the managed side checks that they agree with the memory
        /// behind that reference.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(11)]
        public virtual extern int AddDataBufferVBLong(ref long lHandle, ref int lDataBuffer, int lDataBufferEntries, int lDataBufferEntrySize, [ComAliasName("stdole.OLE_COLOR")] uint OCColor);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(12)]
        public virtual extern int AddDataBufferVBDouble(ref long lHandle, ref double dDataBuffer, int lDataBufferEntries, int lDataBufferEntrySize, [ComAliasName("stdole.OLE_COLOR")] uint OCColor);
        /// <summary>
        /// Unlike the other per-buffer calls, the handle is taken by ref here, so the control may
        /// change the caller's variable.
        /// </summary>
        [DispId(13), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern int DeleteDataBuffer(ref long lHandle);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(14)]
        public virtual extern int DeleteAllDataBuffers();
        [DispId(15), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern int ConnectDGSList(long lHandle);
        [DispId(0x10), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern int DisconnectDGSList(long lDGSList);
        [DispId(0x11), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern int GetProcessFlag(long lHandle, ref bool boProcessFlag);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x12)]
        public virtual extern int SetProcessFlag(long lHandle, bool boProcessFlag);
        [DispId(0x13), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern int GetGraphColor(long lHandle, [ComAliasName("stdole.OLE_COLOR")] ref uint OCColor);
        [DispId(20), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern int SetGraphColor(long lHandle, [ComAliasName("stdole.OLE_COLOR")] uint OCColor);
        /// <summary>
        /// -550 is the standard stock dispatch ID for Refresh, and -552 below is the stock ID for
        /// AboutBox.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(-550)]
        public virtual extern void Refresh();
        [DispId(0x15), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern int GetFIFOPosition(long lHandle, ref int lPosition);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x16)]
        public virtual extern int SetFIFOPosition(long lHandle, int lPosition);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x17)]
        public virtual extern int SetAllFIFOPositions(int lPosition);
        /// <summary>
        /// Both the handle and lDataBuffer are by ref, so the control may write back either value.
        /// AddDataBuffer, by contrast, only reads lDataBuffer.
        /// </summary>
        [DispId(0x18), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern int CreateDataBuffer(ref long lHandle, ref long lDataBuffer, int lDataBufferEntries, int lDataBufferEntrySize, [ComAliasName("stdole.OLE_COLOR")] uint OCColor);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x19)]
        public virtual extern int AddFIFOValue(long lHandle, ref int lpvValue);
        /// <summary>
        /// The object is marshalled as a VARIANT (UnmanagedType.Struct), so a boxed int or double
        /// travels with its type tag. AddFIFOValue instead passes a reference to one int.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x1a)]
        public virtual extern int AddFIFOValueVB(long lHandle, [MarshalAs(UnmanagedType.Struct)] object Value);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x1b)]
        public virtual extern int AddBufferValue(long lHandle, ref int lpvValue, int lPosition);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x1c)]
        public virtual extern int AddBufferValueVB(long lHandle, [MarshalAs(UnmanagedType.Struct)] object Value, int lPosition);
        /// <summary>
        /// The result is written through the ref parameter; the int return is the status.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x20)]
        public virtual extern int GetDLLHandle(ref long plDllHandle);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(-552)]
        public virtual extern void AboutBox();
    }
}
