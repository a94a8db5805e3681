/*
 * Declares the drawing control's dispatch-only interface. Every call goes through IDispatch by the
 * DispId on each member, so those numbers, not the member names or their order, decide which
 * native routine runs. CVCDrawGraphClass repeats the same DispId on each matching member. Buffer
 * members follow one pattern: they take a long handle, return an int status unchanged thanks to
 * PreserveSig, and pass outputs back through ref parameters.
 */
namespace CVCDRAWGRAPHLib
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// FHidden keeps the interface out of object browsers. Because it is InterfaceIsIDispatch,
    /// there are no vtable slots, so reordering members has no effect while changing a DispId does.
    /// </summary>
    [ComImport, Guid("E6702123-E4FE-11D2-B41A-444553540000"), TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FDispatchable), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface _DCVCDrawGraph
    {
        /// <summary>
        /// DispIds here run from 9 through 0x1c, then 0x20, plus the stock IDs -550 and -552.
        /// </summary>
        [DispId(9), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        double GetStopWatch(int lIndex);
        /// <summary>
        /// With PreserveSig the int status reaches the caller as the control returned it. OLE_COLOR
        /// on the uint tells type-library tools it carries a colour.
        /// </summary>
        [DispId(10), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        int AddDataBuffer(ref long lHandle, long lDataBuffer, int lDataBufferEntries, int lDataBufferEntrySize, [ComAliasName("stdole.OLE_COLOR")] uint OCColor);
        [DispId(11), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        int AddDataBufferVBLong(ref long lHandle, ref int lDataBuffer, int lDataBufferEntries, int lDataBufferEntrySize, [ComAliasName("stdole.OLE_COLOR")] uint OCColor);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(12)]
        int AddDataBufferVBDouble(ref long lHandle, ref double dDataBuffer, int lDataBufferEntries, int lDataBufferEntrySize, [ComAliasName("stdole.OLE_COLOR")] uint OCColor);
        /// <summary>
        /// The handle is by ref here, while the other per-buffer members take it by value.
        /// </summary>
        [DispId(13), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        int DeleteDataBuffer(ref long lHandle);
        [DispId(14), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        int DeleteAllDataBuffers();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(15)]
        int ConnectDGSList(long lHandle);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x10)]
        int DisconnectDGSList(long lDGSList);
        /// <summary>
        /// Over IDispatch the bool is carried as a VARIANT_BOOL by reference, so the control's
        /// answer lands in boProcessFlag.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x11)]
        int GetProcessFlag(long lHandle, ref bool boProcessFlag);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x12)]
        int SetProcessFlag(long lHandle, bool boProcessFlag);
        [DispId(0x13), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        int GetGraphColor(long lHandle, [ComAliasName("stdole.OLE_COLOR")] ref uint OCColor);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(20)]
        int SetGraphColor(long lHandle, [ComAliasName("stdole.OLE_COLOR")] uint OCColor);
        [DispId(-550), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void Refresh();
        /// <summary>
        /// Get reads a buffer's FIFO position into the ref int, Set writes one buffer's position,
        /// and SetAllFIFOPositions applies one position without any handle.
        /// </summary>
        [DispId(0x15), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        int GetFIFOPosition(long lHandle, ref int lPosition);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x16)]
        int SetFIFOPosition(long lHandle, int lPosition);
        [DispId(0x17), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        int SetAllFIFOPositions(int lPosition);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x18)]
        int CreateDataBuffer(ref long lHandle, ref long lDataBuffer, int lDataBufferEntries, int lDataBufferEntrySize, [ComAliasName("stdole.OLE_COLOR")] uint OCColor);
        /// <summary>
        /// This overload passes a reference to a single int; the VB overload below passes a VARIANT
        /// holding any boxed value.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x19)]
        int AddFIFOValue(long lHandle, ref int lpvValue);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x1a)]
        int AddFIFOValueVB(long lHandle, [MarshalAs(UnmanagedType.Struct)] object Value);
        /// <summary>
        /// Same value-passing split as the FIFO pair, with an added lPosition argument.
        /// </summary>
        [DispId(0x1b), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        int AddBufferValue(long lHandle, ref int lpvValue, int lPosition);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x1c)]
        int AddBufferValueVB(long lHandle, [MarshalAs(UnmanagedType.Struct)] object Value, int lPosition);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x20)]
        int GetDLLHandle(ref long plDllHandle);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(-552)]
        void AboutBox();
    }
}
