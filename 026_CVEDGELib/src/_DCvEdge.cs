/*
 * Declares the dispatch interface through which managed code drives the edge component. Each
 * property and method is reached by a late-bound IDispatch call keyed on its DispId. CvEdgeClass
 * implements it with the same IDs, so the two lists must stay in step.
 */
namespace CVEDGELib {
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    /// <summary>
    /// InterfaceIsIDispatch sends every call through IDispatch::Invoke. FHidden keeps the interface
    /// out of type-library browsers.
    /// </summary>
    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIDispatch), Guid("AD056753-4E0C-4D3E-B304-23441F4C3CEE"), TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FDispatchable)]
    public interface _DCvEdge {
        [DispId(1)]
        long Image { get; set; }
        [DispId(2)]
        double X0 { get; set; }
        [DispId(3)]
        double Y0 { get; set; }
        [DispId(4)]
        double X1 { get; set; }
        [DispId(5)]
        double Y1 { get; set; }
        [DispId(6)]
        double X2 { get; set; }
        [DispId(7)]
        double Y2 { get; set; }
        [DispId(8)]
        int PlaneIndex { get; set; }
        [DispId(9)]
        int Density { get; set; }
        [DispId(10)]
        bool Entire { get; set; }
        [DispId(11)]
        bool AffectOriginX { get; set; }
        [DispId(12)]
        bool AffectOriginY { get; set; }
        [DispId(13)]
        bool ResetCS { get; set; }
        [DispId(14)]
        SearchMode SearchMode { get; set; }
        [DispId(15)]
        SearchFunction SearchFunction { get; set; }
        [DispId(16)]
        double Threshold1 { get; set; }
        [DispId(17)]
        double Threshold2 { get; set; }
        [DispId(18)]
        EdgePolarity Polarity1 { get; set; }
        [DispId(19)]
        EdgePolarity Polarity2 { get; set; }
        /// <summary>
        /// Members declared with only a getter expose no setter, so assigning them does not
        /// compile.
        /// </summary>
        [DispId(20)]
        double PX { get; }
        [DispId(21)]
        double PY { get; }
        [DispId(22)]
        int EdgeCount { get; }
        [DispId(23)]
        int EdgeIndex { get; set; }
        [DispId(24)]
        int MaxEdgeCount { get; set; }
        [DispId(25)]
        double PQuality { get; }

        /// <summary>
        /// Execute's ID 0x1a is 26, the next ID after the 25 properties.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x1a)]
        bool Execute();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(-552)]
        void AboutBox();
    }
}
