namespace CVEDGELib {
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    /// <summary>
    /// The runtime creates the COM coclass from this Guid; ComSourceInterfaces ties its events to
    /// _DCvEdgeEvents.
    /// </summary>
    [ComImport, TypeLibType(TypeLibTypeFlags.FCanCreate | TypeLibTypeFlags.FControl), ComSourceInterfaces("CVEDGELib._DCvEdgeEvents\0\0"), ClassInterface(ClassInterfaceType.None), Guid("08D9B70F-4EDF-40E9-A262-A946CE694D1C")]
    public class CvEdgeClass : _DCvEdge, CvEdge, _DCvEdgeEvents_Event {
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x1a)]
        public virtual extern bool Execute();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(-552)]
        public virtual extern void AboutBox();
    }
}
