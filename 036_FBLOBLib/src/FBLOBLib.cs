/*
 * Declares the COM interop surface of a native blob-analysis object: the creatable class
 * FBlobClass, its dispatch interface _DFBlob, the outgoing event interface _DFBlobEvents with its
 * managed delegates, and enums for sort mode and error codes. None of the members has a body; each
 * is extern and bound by a DispId, so every property access or method call is dispatched by the
 * runtime to the native object. The per-blob result properties take no argument, so a caller
 * chooses the blob by setting BlobIndex before reading them. Events reach managed code through the
 * event provider and sink helper declared in the companion interop file.
 */
namespace FBLOBLib
{
    using System;
    using System.Runtime.InteropServices;
    using System.Runtime.CompilerServices;
    
    
    /// <summary>
    /// FBlob Class
    /// </summary>
    [ComImport()]
    [TypeLibType(((short)(34)))]
    [Guid("25956B6F-A3C0-4D0E-9F16-162E6E9E6ACF")]
    [ClassInterface(((short)(0)))]
    [ComSourceInterfaces("FBLOBLib._DFBlobEvents\0\0")]
    public class FBlobClass : _DFBlob, FBlob, _DFBlobEvents_Event
    {
        /// <summary>
        /// Image is passed as a 64-bit integer rather than a typed object reference, so nothing in
        /// this declaration checks what value a caller assigns.
        /// </summary>
        [DispId(1)]
        public virtual extern long Image { get; set; }
        [DispId(2)]
        public virtual extern int PlaneIndex { get; set; }
        [DispId(3)]
        public virtual extern int ThresholdLower { get; set; }
        [DispId(4)]
        public virtual extern int ThresholdUpper { get; set; }
        /// <summary>
        /// BinaryImage has only a getter, so managed code can read this value but never assign it.
        /// </summary>
        [DispId(5)]
        public virtual extern long BinaryImage { get; }
        /// <summary>
        /// X0, Y0, X1 and Y1 are doubles with both getter and setter, unlike the integer
        /// SortCenterX and SortCenterY further down.
        /// </summary>
        [DispId(6)]
        public virtual extern double X0 { get; set; }
        [DispId(7)]
        public virtual extern double Y0 { get; set; }
        [DispId(8)]
        public virtual extern double X1 { get; set; }
        [DispId(9)]
        public virtual extern double Y1 { get; set; }
        [DispId(10)]
        public virtual extern bool Entire { get; set; }
        /// <summary>
        /// BlobCount is read-only; its value comes entirely from the native object.
        /// </summary>
        [DispId(11)]
        public virtual extern int BlobCount { get; }
        /// <summary>
        /// BlobIndex selects the blob that every Blob* getter below reports on, because those
        /// getters take no index argument. No range is enforced in this declaration, so what
        /// happens for a negative value or one at or past BlobCount depends on the native object.
        /// </summary>
        [DispId(12)]
        public virtual extern int BlobIndex { get; set; }
        [DispId(13)]
        public virtual extern double BlobCenterX { get; }
        [DispId(14)]
        public virtual extern double BlobCenterY { get; }
        [DispId(15)]
        public virtual extern int BlobSize { get; }
        /// <summary>
        /// ExecutionTime is read-only and typed as a double.
        /// </summary>
        [DispId(16)]
        public virtual extern double ExecutionTime { get; }
        [DispId(17)]
        public virtual extern double BlobMinMoment { get; }
        [DispId(18)]
        public virtual extern double BlobMaxMoment { get; }
        [DispId(19)]
        public virtual extern double BlobMomentRatio { get; }
        [DispId(20)]
        public virtual extern double BlobMinMomentAxisAngle { get; }
        [DispId(21)]
        public virtual extern double BlobMinMomentAxisX0 { get; }
        [DispId(22)]
        public virtual extern double BlobMinMomentAxisY0 { get; }
        [DispId(23)]
        public virtual extern double BlobMinMomentAxisX1 { get; }
        [DispId(24)]
        public virtual extern double BlobMinMomentAxisY1 { get; }
        [DispId(25)]
        public virtual extern double BlobBoundingBoxX0 { get; }
        [DispId(26)]
        public virtual extern double BlobBoundingBoxY0 { get; }
        [DispId(27)]
        public virtual extern double BlobBoundingBoxX1 { get; }
        [DispId(28)]
        public virtual extern double BlobBoundingBoxY1 { get; }
        [DispId(29)]
        public virtual extern double BlobBoundingBoxWidth { get; }
        [DispId(30)]
        public virtual extern double BlobBoundingBoxHeight { get; }
        /// <summary>
        /// SortCenterX and SortCenterY are integers, although the region coordinates above are
        /// doubles.
        /// </summary>
        [DispId(31)]
        public virtual extern int SortCenterX { get; set; }
        [DispId(32)]
        public virtual extern int SortCenterY { get; set; }
        [DispId(33)]
        public virtual extern bool SortRising { get; set; }
        /// <summary>
        /// SortMode is typed as FBlobSortMode, so its underlying int value crosses the COM
        /// boundary. A cast integer outside 0 to 4 still compiles and is sent as is.
        /// </summary>
        [DispId(34)]
        public virtual extern FBlobSortMode SortMode { get; set; }
        /// <summary>
        /// The four border flags are independent booleans, each with its own DispId.
        /// </summary>
        [DispId(35)]
        public virtual extern bool FilterBlobTouchBorderLeft { get; set; }
        [DispId(36)]
        public virtual extern bool FilterBlobTouchBorderTop { get; set; }
        [DispId(37)]
        public virtual extern bool FilterBlobTouchBorderRight { get; set; }
        [DispId(38)]
        public virtual extern bool FilterBlobTouchBorderBottom { get; set; }
        /// <summary>
        /// Each size, width and height filter is an integer min and max pair. Nothing here checks
        /// that min is at most max.
        /// </summary>
        [DispId(39)]
        public virtual extern int FilterBlobSizeMin { get; set; }
        [DispId(40)]
        public virtual extern int FilterBlobSizeMax { get; set; }
        [DispId(41)]
        public virtual extern int FilterBlobWidthMin { get; set; }
        [DispId(42)]
        public virtual extern int FilterBlobWidthMax { get; set; }
        [DispId(43)]
        public virtual extern int FilterBlobHeightMin { get; set; }
        [DispId(44)]
        public virtual extern int FilterBlobHeightMax { get; set; }
        /// <summary>
        /// SkipBinarization is a settable boolean exposed next to the separate ExecuteBinarization
        /// and Execute methods.
        /// </summary>
        [DispId(45)]
        public virtual extern bool SkipBinarization { get; set; }
        /// <summary>
        /// These three extern events are bound through the ComSourceInterfaces attribute on the
        /// class, which names _DFBlobEvents in a null-separated list that ends with a double null.
        /// </summary>
        public virtual extern event _DFBlobEvents_CVCErrorEventHandler CVCError;
        public virtual extern event _DFBlobEvents_ImageUpdatedEventHandler ImageUpdated;
        public virtual extern event _DFBlobEvents_BinaryImageUpdatedEventHandler BinaryImageUpdated;

        /// <summary>
        /// 
        ///            Execute FBlob binarization stage
        ///             
        /// </summary>
        /// <returns>
        /// true on success
        /// </returns>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(46)]
        public virtual extern bool ExecuteBinarization();
        
        /// <summary>
        /// 
        ///            Execute FBlob analysis stage
        ///             
        /// </summary>
        /// <returns>
        /// true on success
        /// </returns>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(47)]
        public virtual extern bool Execute();
        
        /// <summary>
        /// 
        ///            Sort the list of identified blobs
        ///             
        /// </summary>
        /// <returns>
        /// true on success
        /// </returns>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(48)]
        public virtual extern bool SortResults();
    }
    
    /// <summary>
    /// FBlob Sort modes
    /// </summary>
    public enum FBlobSortMode
    {
        
        /// <summary>
        /// Result list not sorted
        /// </summary>
        SORT_UNSORTED = 0,
        
        /// <summary>
        /// Sort by size
        /// </summary>
        SORT_BY_SIZE = 1,
        
        /// <summary>
        /// Left to right
        /// </summary>
        SORT_BY_X_POSITION = 2,
        
        /// <summary>
        /// Top to bottom
        /// </summary>
        SORT_BY_Y_POSITION = 3,
        
        /// <summary>
        /// Top left to bottom right
        /// </summary>
        SORT_BY_DISTANCE = 4,
    }
    
    /// <summary>
    /// The dispatch interface FBlobClass implements. Calls through it are resolved by DispId, so
    /// each DispId here must stay equal to the matching member's DispId on FBlobClass.
    /// </summary>
    [ComImport()]
    [InterfaceType(((short)(2)))]
    [Guid("4F3F3F51-0CEA-4716-98B7-1286E9A9067F")]
    [TypeLibType(((short)(4096)))]
    public interface _DFBlob
    {
        /// <summary>
        /// DispIds 1 to 45 are the properties in declaration order. Methods continue at 46, so a
        /// new property cannot take 46 to 48 without a clash.
        /// </summary>
        [DispId(1)]
        long Image { get; set; }
        [DispId(2)]
        int PlaneIndex { get; set; }
        [DispId(3)]
        int ThresholdLower { get; set; }
        [DispId(4)]
        int ThresholdUpper { get; set; }
        [DispId(5)]
        long BinaryImage { get; }
        [DispId(6)]
        double X0 { get; set; }
        [DispId(7)]
        double Y0 { get; set; }
        [DispId(8)]
        double X1 { get; set; }
        [DispId(9)]
        double Y1 { get; set; }
        [DispId(10)]
        bool Entire { get; set; }
        [DispId(11)]
        int BlobCount { get; }
        [DispId(12)]
        int BlobIndex { get; set; }
        [DispId(13)]
        double BlobCenterX { get; }
        [DispId(14)]
        double BlobCenterY { get; }
        [DispId(15)]
        int BlobSize { get; }
        [DispId(16)]
        double ExecutionTime { get; }
        [DispId(17)]
        double BlobMinMoment { get; }
        [DispId(18)]
        double BlobMaxMoment { get; }
        [DispId(19)]
        double BlobMomentRatio { get; }
        [DispId(20)]
        double BlobMinMomentAxisAngle { get; }
        [DispId(21)]
        double BlobMinMomentAxisX0 { get; }
        [DispId(22)]
        double BlobMinMomentAxisY0 { get; }
        [DispId(23)]
        double BlobMinMomentAxisX1 { get; }
        [DispId(24)]
        double BlobMinMomentAxisY1 { get; }
        [DispId(25)]
        double BlobBoundingBoxX0 { get; }
        [DispId(26)]
        double BlobBoundingBoxY0 { get; }
        [DispId(27)]
        double BlobBoundingBoxX1 { get; }
        [DispId(28)]
        double BlobBoundingBoxY1 { get; }
        [DispId(29)]
        double BlobBoundingBoxWidth { get; }
        [DispId(30)]
        double BlobBoundingBoxHeight { get; }
        [DispId(31)]
        int SortCenterX { get; set; }
        [DispId(32)]
        int SortCenterY { get; set; }
        [DispId(33)]
        bool SortRising { get; set; }
        [DispId(34)]
        FBlobSortMode SortMode { get; set; }
        [DispId(35)]
        bool FilterBlobTouchBorderLeft { get; set; }
        [DispId(36)]
        bool FilterBlobTouchBorderTop { get; set; }
        [DispId(37)]
        bool FilterBlobTouchBorderRight { get; set; }
        [DispId(38)]
        bool FilterBlobTouchBorderBottom { get; set; }
        [DispId(39)]
        int FilterBlobSizeMin { get; set; }
        [DispId(40)]
        int FilterBlobSizeMax { get; set; }
        [DispId(41)]
        int FilterBlobWidthMin { get; set; }
        [DispId(42)]
        int FilterBlobWidthMax { get; set; }
        [DispId(43)]
        int FilterBlobHeightMin { get; set; }
        [DispId(44)]
        int FilterBlobHeightMax { get; set; }
        [DispId(45)]
        bool SkipBinarization { get; set; }

        /// <summary>
        /// PreserveSig returns the native bool result directly instead of mapping a failure HRESULT
        /// to an exception, so a false result is the caller's signal to check.
        /// </summary>
        [DispId(46)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        bool ExecuteBinarization();
        
        /// <summary>
        /// Execute returns a bool just as ExecuteBinarization does, and it is a separate DispId, so
        /// callers may invoke either one on its own.
        /// </summary>
        [DispId(47)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        bool Execute();
        
        /// <summary>
        /// SortResults is a separate call, so changing SortMode, SortRising or the sort center
        /// afterwards has no visible effect in this code until the native object acts on it.
        /// </summary>
        [DispId(48)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        bool SortResults();
    }
    
    /// <summary>
    /// Event handler delegate for CVCErrors
    /// </summary>
    [ComVisible(false)]
    public delegate void _DFBlobEvents_CVCErrorEventHandler(FBLOBLib.ErrorCode ErrorNumber, [MarshalAs(UnmanagedType.BStr)] string ErrorString, ref bool Continue);
    
    /// <summary>
    /// Event handler delegate for ImageUpdated
    /// </summary>
    [ComVisible(false)]
    public delegate void _DFBlobEvents_ImageUpdatedEventHandler();
    
    /// <summary>
    /// Event handler delegate for BinaryImageUpdated
    /// </summary>
    [ComVisible(false)]
    public delegate void _DFBlobEvents_BinaryImageUpdatedEventHandler();
    
    /// <summary>
    /// Outgoing event interface the native object calls. Its declaration order does not match the
    /// DispIds (ImageUpdated is 1, CVCError 2, BinaryImageUpdated 3). Dispatch uses only the
    /// DispIds, so reordering the methods is harmless, but changing a DispId would route a callback
    /// to the wrong method.
    /// </summary>
    [ComImport()]
    [Guid("B28177EF-4C6C-4E56-8E17-DD0A06F1CCB3")]
    [InterfaceType(((short)(2)))]
    [TypeLibType(((short)(4096)))]
    public interface _DFBlobEvents
    {
        /// <summary>
        /// 
        ///            Notification for CVC errors
        ///             
        /// </summary>
        /// 
        /// <param name="ErrorNumber">
        /// Error number occurred
        /// </param>
        /// 
        /// <param name="ErrorString">
        /// String representation of the occurred error number
        /// </param>
        /// 
        /// <param name="Continue">
        /// Determines if the object should continue processing
        /// </param>
        [DispId(2)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void CVCError(FBLOBLib.ErrorCode ErrorNumber, [MarshalAs(UnmanagedType.BStr)] string ErrorString, ref bool Continue);
        
        /// <summary>
        /// 
        ///            Notification when Image has been updated
        ///             
        /// </summary>
        [DispId(1)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void ImageUpdated();
        
        /// <summary>
        /// 
        ///            Notification when binary image has been updated
        ///             
        /// </summary>
        [DispId(3)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void BinaryImageUpdated();
    }
    
    /// <summary>
    /// CVC Error Codes
    /// </summary>
    public enum ErrorCode
    {
        
        /// <summary>
        /// Everything went well
        /// </summary>
        CVC_E_OK = 0,
        
        /// <summary>
        /// Unknown error, this constant should be mapped only if no mapping possible
        /// </summary>
        CVC_E_ERROR = 1,
        
        /// <summary>
        /// The values from here on run consecutively to 47 and are marshaled as plain integers, so
        /// each number must equal the code the native object sends in CVCError.
        /// </summary>
        CVC_E_PARAMETER = 2,
        
        CVC_E_FILEIO = 3,
        
        CVC_E_TIMEOUT = 4,
        
        CVC_E_MEMORY = 5,
        
        /// <summary>
        /// Members without a summary carry only their name; their numeric value is what the native
        /// side reports.
        /// </summary>
        CVC_E_INVALIDPLANE = 6,
        
        CVC_E_UNSUPPORTEDDATATYPE = 7,
        
        CVC_E_INVALIDCAMERAPORT = 8,
        
        CVC_E_BOARDSELECT = 9,
        
        CVC_E_INVALIDTRIGGERMODE = 10,
        
        /// <summary>
        /// A property value could not be read
        /// </summary>
        CVC_E_PROPERTYREAD = 11,
        
        /// <summary>
        /// A property value could not be written
        /// </summary>
        CVC_E_PROPERTYWRITE = 12,
        
        /// <summary>
        /// An invalid TTL I/O port was specified
        /// </summary>
        CVC_E_INVALIDPORT = 13,
        
        /// <summary>
        /// PORTREAD and PORTWRITE sit directly after INVALIDPORT, numbered 14 and 15.
        /// </summary>
        CVC_E_PORTREAD = 14,
        
        CVC_E_PORTWRITE = 15,
        
        /// <summary>
        /// No image present in cvc RGB Buffer
        /// </summary>
        CVC_E_NOIMAGE = 16,
        
        /// <summary>
        /// No interface present
        /// </summary>
        CVC_E_NOINTERFACE = 17,
        
        /// <summary>
        /// Operation failed because board is busy
        /// </summary>
        CVC_E_BUSY = 18,
        
        /// <summary>
        /// The enum has no Flags attribute, so each error arrives as a single value, not a
        /// combination.
        /// </summary>
        CVC_E_NOTSUPPORTED = 19,
        
        CVC_E_GRABABORTED = 20,
        
        CVC_E_NOPIXELLIST = 21,
        
        CVC_E_NOTENOUGHDATA = 22,
        
        CVC_E_NOTRANSFORMATION = 23,
        
        CVC_E_LINEAR_ONLY = 24,
        
        /// <summary>
        /// DIVISIONBYZERO (25) is the native object's own code. It is not a managed
        /// DivideByZeroException.
        /// </summary>
        CVC_E_DIVISIONBYZERO = 25,
        
        CVC_E_INVALIDDIMENSION = 26,
        
        CVC_E_INVALIDCOLORMODEL = 27,
        
        CVC_E_INVALIDDATATYPE = 28,
        
        CVC_E_WRONGOBJECT = 29,
        
        CVC_E_NOTREADY = 30,
        
        CVC_E_NOANGLE = 31,
        
        CVC_E_NOVECTOR2D = 32,
        
        CVC_E_NOLINE2D = 33,
        
        CVC_E_VECTOR2D_ZERO_LENGTH = 34,
        
        CVC_E_VECTORS_IDENTICAL = 35,
        
        CVC_E_LINE2D_VERTICAL = 36,
        
        CVC_E_LINE2D_HORIZONTAL = 37,
        
        CVC_E_NOARGUMENT = 38,
        
        CVC_E_LINE2D_UNDEFINED = 39,
        
        CVC_E_NOINTERSECTION = 40,
        
        CVC_E_NOCLIPPING = 41,
        
        CVC_E_NOTENOUGHLINES = 42,
        
        /// <summary>
        /// OVERFLOW is 43, well inside the int range the enum uses.
        /// </summary>
        CVC_E_OVERFLOW = 43,
        
        CVC_E_NOCIRCLE = 44,
        
        CVC_E_ACCESS = 45,
        
        CVC_E_NOTPRESENT = 46,
        
        /// <summary>
        /// 47 is the highest named value. A larger integer from the native side still converts to
        /// ErrorCode, but as an unnamed value, so a switch over the named members would not match
        /// it.
        /// </summary>
        CVC_E_UNSUPPORTEDFEATURE = 47,
    }
}
