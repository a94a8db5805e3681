/*
 * Declares the COM-creatable edge component as a managed class whose members are all extern, so
 * the runtime forwards each property access and method call to the underlying COM object. Each
 * member is tagged with a dispatch ID. Properties with only a getter report values from the COM
 * side. The ImageUpdated and CVCError events carry callbacks from the component back to managed
 * handlers.
 */
namespace CVEDGELib {
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    /// <summary>
    /// ClassInterfaceType.None generates no class interface, so callers reach the members through
    /// _DCvEdge. The ComSourceInterfaces string names the event source interface and ends with null
    /// terminators.
    /// </summary>
    [ComImport, TypeLibType(TypeLibTypeFlags.FCanCreate | TypeLibTypeFlags.FControl), ComSourceInterfaces("CVEDGELib._DCvEdgeEvents\0\0"), ClassInterface(ClassInterfaceType.None), Guid("08D9B70F-4EDF-40E9-A262-A946CE694D1C")]
    public class CvEdgeClass : _DCvEdge, CvEdge, _DCvEdgeEvents_Event {
        /// <summary>
        /// DispIds 1 to 25 must match those in _DCvEdge, because dispatch calls are routed by ID,
        /// not by name. Image crosses the boundary as a 64-bit integer.
        /// </summary>
        [DispId(1)]
        public virtual extern long Image { get; set; }
        [DispId(2)]
        public virtual extern double X0 { get; set; }
        [DispId(3)]
        public virtual extern double Y0 { get; set; }
        [DispId(4)]
        public virtual extern double X1 { get; set; }
        [DispId(5)]
        public virtual extern double Y1 { get; set; }
        [DispId(6)]
        public virtual extern double X2 { get; set; }
        [DispId(7)]
        public virtual extern double Y2 { get; set; }
        [DispId(8)]
        public virtual extern int PlaneIndex { get; set; }
        [DispId(9)]
        public virtual extern int Density { get; set; }
        [DispId(10)]
        public virtual extern bool Entire { get; set; }
        [DispId(11)]
        public virtual extern bool AffectOriginX { get; set; }
        [DispId(12)]
        public virtual extern bool AffectOriginY { get; set; }
        [DispId(13)]
        public virtual extern bool ResetCS { get; set; }
        [DispId(14)]
        public virtual extern SearchMode SearchMode { get; set; }
        [DispId(15)]
        public virtual extern SearchFunction SearchFunction { get; set; }
        [DispId(16)]
        public virtual extern double Threshold1 { get; set; }
        [DispId(17)]
        public virtual extern double Threshold2 { get; set; }
        [DispId(18)]
        public virtual extern EdgePolarity Polarity1 { get; set; }
        [DispId(19)]
        public virtual extern EdgePolarity Polarity2 { get; set; }
        /// <summary>
        /// PX, PY, EdgeCount and PQuality have only getters, so callers can read them but never
        /// assign them.
        /// </summary>
        [DispId(20)]
        public virtual extern double PX { get; }
        [DispId(21)]
        public virtual extern double PY { get; }
        [DispId(22)]
        public virtual extern int EdgeCount { get; }
        [DispId(23)]
        public virtual extern int EdgeIndex { get; set; }
        [DispId(24)]
        public virtual extern int MaxEdgeCount { get; set; }
        [DispId(25)]
        public virtual extern double PQuality { get; }
        /// <summary>
        /// The events are extern too, so the runtime supplies their add and remove accessors.
        /// </summary>
        public virtual extern event _DCvEdgeEvents_ImageUpdatedEventHandler ImageUpdated;
        public virtual extern event _DCvEdgeEvents_CVCErrorEventHandler CVCError;

        /// <summary>
        /// PreserveSig hands back the method's declared bool directly instead of turning an HRESULT
        /// into an exception.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x1a)]
        public virtual extern bool Execute();
        /// <summary>
        /// -552 is the standard dispatch ID that ActiveX containers call to show a control's About
        /// box.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(-552)]
        public virtual extern void AboutBox();
    }
}
