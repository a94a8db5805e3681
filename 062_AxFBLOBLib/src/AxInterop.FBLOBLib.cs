/*
 * Exposes a COM control, created from a fixed CLSID, as a Windows Forms control. Each property and
 * method forwards to the control's _DFBlob interface held in ocx. Every member first checks that
 * ocx is set and throws InvalidActiveXStateException otherwise. AxHost runs AttachInterfaces to
 * fill ocx, then CreateSink to connect an event sink to the control's _DFBlobEvents connection
 * point, and DetachSink to disconnect it. Three events (CVCError, ImageUpdated,
 * BinaryImageUpdated) are stored in private delegate fields and fired through the internal RaiseOn
 * methods.
 */
namespace AxFBLOBLib {
    /// <summary>
    /// AxHost creates the COM object from this CLSID, and it matches the string given to the base
    /// constructor. DefaultEvent makes ImageUpdated the event a designer wires by default, and
    /// DesignTimeVisible lets the control show in a designer toolbox.
    /// </summary>
    [System.Windows.Forms.AxHost.ClsidAttribute("{25956b6f-a3c0-4d0e-9f16-162e6e9e6acf}")]
    [System.ComponentModel.DefaultEvent("ImageUpdated")]
    [System.ComponentModel.DesignTimeVisible(true)]
    public class AxFBlob : System.Windows.Forms.AxHost {
        /// <summary>
        /// Typed handle to the running COM control. It stays null until AttachInterfaces succeeds,
        /// so every property and method below checks it before the call. If it is null they throw
        /// InvalidActiveXStateException rather than a NullReferenceException.
        /// </summary>
        private FBLOBLib._DFBlob ocx;
        /// <summary>
        /// Sink object built in CreateSink around this instance and registered with the control's
        /// _DFBlobEvents connection point. It is unset if CreateSink has not run or threw before
        /// assigning it.
        /// </summary>
        private AxFBlobEventMulticaster eventMulticaster;
        /// <summary>
        /// Live connection between the control's event interface and eventMulticaster. DetachSink
        /// disconnects it, and it is unset when CreateSink's connection attempt threw.
        /// </summary>
        private System.Windows.Forms.AxHost.ConnectionPointCookie cookie;
        /// <summary>
        /// Passes the CLSID string without braces to AxHost. Creating this object does not set ocx;
        /// until AxHost calls AttachInterfaces, every member below throws
        /// InvalidActiveXStateException.
        /// </summary>
        public AxFBlob() :
                base("25956b6f-a3c0-4d0e-9f16-162e6e9e6acf") {
        }
        #region PROPERTY
        /// <summary>
        /// DispId 1 ties this property to the control's dispatch member 1; the numbering continues
        /// up to 45 for SkipBinarization. Hidden serialization keeps the designer from writing
        /// these values into generated initialization code, which would need a running control.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual System.Int64 Image {
            // The getter needs a live control. For example, reading Image before AttachInterfaces
            // has set ocx throws InvalidActiveXStateException("Image", PropertyGet).
            get {
                if (this.ocx == null) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Image", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                // The interface value is cast to Int64 for callers. No conversion or validation
                // happens here beyond that cast.
                return ((System.Int64)(this.ocx.Image));
            }
            // The setter uses the same null check, but reports the PropertySet kind so the
            // exception says a write failed, not a read.
            set {
                if (this.ocx == null) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Image", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                // The value goes to the control as it is. Any range rules for Image are enforced,
                // if at all, by the control and not by this class.
                this.ocx.Image = value;
            }
        }
        /// <summary>
        /// Int32 pass-through on DispId 2. No lower or upper bound is checked here, so a negative
        /// or oversized index reaches the control unchanged.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(2)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual System.Int32 PlaneIndex {
            // Throws with the name "PlaneIndex" and the PropertyGet kind when ocx is null.
            get {
                if (this.ocx == null) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("PlaneIndex", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ((System.Int32)(this.ocx.PlaneIndex));
            }
            // Writes go straight to the control after the null check; this class keeps no copy of
            // the value.
            set {
                if (this.ocx == null) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("PlaneIndex", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.PlaneIndex = value;
            }
        }
        /// <summary>
        /// ThresholdLower (DispId 3) and ThresholdUpper (DispId 4) are set by separate calls.
        /// Nothing here requires lower to be at most upper, so a caller can pass, for example,
        /// lower 200 and upper 100, and the control decides what that means.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(3)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual System.Int32 ThresholdLower {
            // Reads ask the control each time, so the result reflects whatever the control
            // currently holds.
            get {
                if (this.ocx == null) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ThresholdLower", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ((System.Int32)(this.ocx.ThresholdLower));
            }
            // Throws with the PropertySet kind when the control is not attached; otherwise
            // forwards the Int32.
            set {
                if (this.ocx == null) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ThresholdLower", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.ThresholdLower = value;
            }
        }
        /// <summary>
        /// Partner of ThresholdLower on DispId 4. Setting it does not touch ThresholdLower.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(4)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual System.Int32 ThresholdUpper {
            get {
                if (this.ocx == null) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ThresholdUpper", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ((System.Int32)(this.ocx.ThresholdUpper));
            }
            // Forwards the new upper value unchanged after the attachment check.
            set {
                if (this.ocx == null) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ThresholdUpper", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.ThresholdUpper = value;
            }
        }
        /// <summary>
        /// Read-only Int64 on DispId 5. With no setter, assigning BinaryImage from C# is a
        /// compile-time error rather than a runtime one.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(5)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual System.Int64 BinaryImage {
            // Like Image, the value is cast to Int64. It is fetched from the control on every read
            // and never cached.
            get {
                if (this.ocx == null) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("BinaryImage", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ((System.Int64)(this.ocx.BinaryImage));
            }
        }
        /// <summary>
        /// X0, Y0, X1 and Y1 (DispIds 6 to 9) are four independent Double properties. Setting one
        /// does not adjust the others, and no ordering such as X0 below X1 is enforced here.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(6)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual System.Double X0 {
            get {
                if (this.ocx == null) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("X0", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ((System.Double)(this.ocx.X0));
            }
            // Forwards the Double unchanged once ocx is confirmed present.
            set {
                if (this.ocx == null) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("X0", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.X0 = value;
            }
        }
        /// <summary>
        /// Second coordinate of the first pair, DispId 7, with the same get and set forwarding as
        /// X0.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(7)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual System.Double Y0 {
            get {
                if (this.ocx == null) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Y0", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ((System.Double)(this.ocx.Y0));
            }
            set {
                if (this.ocx == null) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Y0", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.Y0 = value;
            }
        }
        /// <summary>
        /// First coordinate of the second pair, DispId 8. Nothing compares it with X0.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(8)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual System.Double X1 {
            get {
                if (this.ocx == null) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("X1", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ((System.Double)(this.ocx.X1));
            }
            set {
                if (this.ocx == null) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("X1", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.X1 = value;
            }
        }
        /// <summary>
        /// Last of the four coordinates, DispId 9. A write sends only this one value to the
        /// control.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(9)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual System.Double Y1 {
            get {
                if (this.ocx == null) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Y1", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ((System.Double)(this.ocx.Y1));
            }
            set {
                if (this.ocx == null) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Y1", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.Y1 = value;
            }
        }
        /// <summary>
        /// Boolean on DispId 10, read and written through the control. This class does not link it
        /// to the four coordinates above.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(10)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual System.Boolean Entire {
            get {
                if (this.ocx == null) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Entire", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ((System.Boolean)(this.ocx.Entire));
            }
            // The Boolean is forwarded as is after the null check.
            set {
                if (this.ocx == null) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Entire", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.Entire = value;
            }
        }
        /// <summary>
        /// Read-only Int32 on DispId 11. Each read queries the control, so the count can change
        /// between two reads if the control's state changes.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(11)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual System.Int32 BlobCount {
            get {
                if (this.ocx == null) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("BlobCount", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ((System.Int32)(this.ocx.BlobCount));
            }
        }
        /// <summary>
        /// Read-write Int32 on DispId 12. The setter does not compare the value with BlobCount or
        /// reject negatives; for example, setting 5 when BlobCount is 3 still reaches the control
        /// unchanged.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(12)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual System.Int32 BlobIndex {
            get {
                if (this.ocx == null) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("BlobIndex", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ((System.Int32)(this.ocx.BlobIndex));
            }
            // Throws with "BlobIndex" and PropertySet when the control is missing; otherwise
            // forwards.
            set {
                if (this.ocx == null) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("BlobIndex", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.BlobIndex = value;
            }
        }
        /// <summary>
        /// BlobCenterX (DispId 13) and BlobCenterY (DispId 14) are read-only Doubles fetched from
        /// the control on each access.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(13)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual System.Double BlobCenterX {
            get {
                if (this.ocx == null) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("BlobCenterX", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ((System.Double)(this.ocx.BlobCenterX));
            }
        }
        /// <summary>
        /// Read-only counterpart to BlobCenterX on DispId 14, with no setter.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(14)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual System.Double BlobCenterY {
            get {
                if (this.ocx == null) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("BlobCenterY", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ((System.Double)(this.ocx.BlobCenterY));
            }
        }
        /// <summary>
        /// Read-only Int32 on DispId 15. Unlike the Double center values, it is cast to Int32.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(15)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual System.Int32 BlobSize {
            get {
                if (this.ocx == null) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("BlobSize", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ((System.Int32)(this.ocx.BlobSize));
            }
        }
        /// <summary>
        /// Read-only Double on DispId 16. The value comes from the control; this class does no
        /// timing of its own.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(16)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual System.Double ExecutionTime {
            get {
                if (this.ocx == null) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ExecutionTime", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ((System.Double)(this.ocx.ExecutionTime));
            }
        }
        /// <summary>
        /// BlobMinMoment, BlobMaxMoment and BlobMomentRatio (DispIds 17 to 19) are read-only
        /// Doubles. This class does not compute the ratio from the other two; it reads all three
        /// from the control separately.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(17)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual System.Double BlobMinMoment {
            get {
                if (this.ocx == null) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("BlobMinMoment", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ((System.Double)(this.ocx.BlobMinMoment));
            }
        }
        /// <summary>
        /// Read-only Double on DispId 18, fetched on each access.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(18)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual System.Double BlobMaxMoment {
            get {
                if (this.ocx == null) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("BlobMaxMoment", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ((System.Double)(this.ocx.BlobMaxMoment));
            }
        }
        /// <summary>
        /// Read-only Double on DispId 19. Because it is read from the control, it may not equal a
        /// ratio computed in C# from the two moment properties.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(19)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual System.Double BlobMomentRatio {
            get {
                if (this.ocx == null) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("BlobMomentRatio", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ((System.Double)(this.ocx.BlobMomentRatio));
            }
        }
        /// <summary>
        /// BlobMinMomentAxisAngle and the four axis endpoints that follow (DispIds 20 to 24) are
        /// read-only Doubles. Each read is a separate call into the control.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(20)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual System.Double BlobMinMomentAxisAngle {
            get {
                if (this.ocx == null) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("BlobMinMomentAxisAngle", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ((System.Double)(this.ocx.BlobMinMomentAxisAngle));
            }
        }
        /// <summary>
        /// Read-only endpoint coordinate on DispId 21, with the same attachment check.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(21)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual System.Double BlobMinMomentAxisX0 {
            get {
                if (this.ocx == null) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("BlobMinMomentAxisX0", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ((System.Double)(this.ocx.BlobMinMomentAxisX0));
            }
        }
        /// <summary>
        /// Read-only endpoint coordinate on DispId 22.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(22)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual System.Double BlobMinMomentAxisY0 {
            get {
                if (this.ocx == null) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("BlobMinMomentAxisY0", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ((System.Double)(this.ocx.BlobMinMomentAxisY0));
            }
        }
        /// <summary>
        /// Read-only endpoint coordinate on DispId 23.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(23)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual System.Double BlobMinMomentAxisX1 {
            get {
                if (this.ocx == null) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("BlobMinMomentAxisX1", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ((System.Double)(this.ocx.BlobMinMomentAxisX1));
            }
        }
        /// <summary>
        /// Read-only endpoint coordinate on DispId 24, the last of the axis group.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(24)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual System.Double BlobMinMomentAxisY1 {
            get {
                if (this.ocx == null) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("BlobMinMomentAxisY1", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ((System.Double)(this.ocx.BlobMinMomentAxisY1));
            }
        }
        /// <summary>
        /// The bounding box group (DispIds 25 to 30) is six read-only Doubles. Width and height are
        /// read from the control rather than computed from the corner values here.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(25)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual System.Double BlobBoundingBoxX0 {
            get {
                if (this.ocx == null) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("BlobBoundingBoxX0", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ((System.Double)(this.ocx.BlobBoundingBoxX0));
            }
        }
        /// <summary>
        /// Read-only Double on DispId 26.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(26)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual System.Double BlobBoundingBoxY0 {
            get {
                if (this.ocx == null) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("BlobBoundingBoxY0", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ((System.Double)(this.ocx.BlobBoundingBoxY0));
            }
        }
        /// <summary>
        /// Read-only Double on DispId 27.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(27)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual System.Double BlobBoundingBoxX1 {
            get {
                if (this.ocx == null) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("BlobBoundingBoxX1", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ((System.Double)(this.ocx.BlobBoundingBoxX1));
            }
        }
        /// <summary>
        /// Read-only Double on DispId 28.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(28)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual System.Double BlobBoundingBoxY1 {
            get {
                if (this.ocx == null) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("BlobBoundingBoxY1", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ((System.Double)(this.ocx.BlobBoundingBoxY1));
            }
        }
        /// <summary>
        /// Read-only Double on DispId 29, fetched separately from BlobBoundingBoxX0 and
        /// BlobBoundingBoxX1.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(29)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual System.Double BlobBoundingBoxWidth {
            get {
                if (this.ocx == null) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("BlobBoundingBoxWidth", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ((System.Double)(this.ocx.BlobBoundingBoxWidth));
            }
        }
        /// <summary>
        /// Read-only Double on DispId 30, fetched separately from the Y corner values.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(30)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual System.Double BlobBoundingBoxHeight {
            get {
                if (this.ocx == null) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("BlobBoundingBoxHeight", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ((System.Double)(this.ocx.BlobBoundingBoxHeight));
            }
        }
        /// <summary>
        /// SortCenterX and SortCenterY (DispIds 31 and 32) are read-write Int32 values, unlike the
        /// Double BlobCenter properties. Writing them only stores the value in the control; no sort
        /// runs until SortResults is called.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(31)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual System.Int32 SortCenterX {
            get {
                if (this.ocx == null) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SortCenterX", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ((System.Int32)(this.ocx.SortCenterX));
            }
            // Forwards the Int32 to the control after the null check.
            set {
                if (this.ocx == null) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SortCenterX", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.SortCenterX = value;
            }
        }
        /// <summary>
        /// Read-write Int32 on DispId 32, paired with SortCenterX but set by a separate call.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(32)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual System.Int32 SortCenterY {
            get {
                if (this.ocx == null) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SortCenterY", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ((System.Int32)(this.ocx.SortCenterY));
            }
            // Forwards the new value without a range check.
            set {
                if (this.ocx == null) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SortCenterY", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.SortCenterY = value;
            }
        }
        /// <summary>
        /// Boolean on DispId 33, read and written through the control.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(33)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual System.Boolean SortRising {
            get {
                if (this.ocx == null) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SortRising", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ((System.Boolean)(this.ocx.SortRising));
            }
            // Throws with "SortRising" and PropertySet when unattached; otherwise forwards the
            // flag.
            set {
                if (this.ocx == null) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SortRising", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.SortRising = value;
            }
        }
        /// <summary>
        /// Typed as the library's FBlobSortMode enum, so callers work with named values rather than
        /// raw integers. DispId 34.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(34)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual FBLOBLib.FBlobSortMode SortMode {
            get {
                if (this.ocx == null) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SortMode", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                // Casts the interface value to FBlobSortMode. An enum cast does not check that the
                // value is a defined member.
                return ((FBLOBLib.FBlobSortMode)(this.ocx.SortMode));
            }
            set {
                if (this.ocx == null) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SortMode", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                // Passes the enum value to the interface unchanged.
                this.ocx.SortMode = value;
            }
        }
        /// <summary>
        /// The four FilterBlobTouchBorder flags (DispIds 35 to 38) are independent Booleans, one
        /// for each side. Setting one does not affect the others.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(35)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual System.Boolean FilterBlobTouchBorderLeft {
            get {
                if (this.ocx == null) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("FilterBlobTouchBorderLeft", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ((System.Boolean)(this.ocx.FilterBlobTouchBorderLeft));
            }
            // Forwards the Boolean after the attachment check.
            set {
                if (this.ocx == null) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("FilterBlobTouchBorderLeft", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.FilterBlobTouchBorderLeft = value;
            }
        }
        /// <summary>
        /// Flag on DispId 36, set independently of the other border flags.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(36)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual System.Boolean FilterBlobTouchBorderTop {
            get {
                if (this.ocx == null) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("FilterBlobTouchBorderTop", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ((System.Boolean)(this.ocx.FilterBlobTouchBorderTop));
            }
            set {
                if (this.ocx == null) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("FilterBlobTouchBorderTop", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.FilterBlobTouchBorderTop = value;
            }
        }
        /// <summary>
        /// Flag on DispId 37.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(37)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual System.Boolean FilterBlobTouchBorderRight {
            get {
                if (this.ocx == null) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("FilterBlobTouchBorderRight", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ((System.Boolean)(this.ocx.FilterBlobTouchBorderRight));
            }
            set {
                if (this.ocx == null) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("FilterBlobTouchBorderRight", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.FilterBlobTouchBorderRight = value;
            }
        }
        /// <summary>
        /// Flag on DispId 38, the last of the border group.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(38)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual System.Boolean FilterBlobTouchBorderBottom {
            get {
                if (this.ocx == null) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("FilterBlobTouchBorderBottom", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ((System.Boolean)(this.ocx.FilterBlobTouchBorderBottom));
            }
            set {
                if (this.ocx == null) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("FilterBlobTouchBorderBottom", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.FilterBlobTouchBorderBottom = value;
            }
        }
        /// <summary>
        /// FilterBlobSizeMin and FilterBlobSizeMax (DispIds 39 and 40) are separate Int32 settings.
        /// Nothing here requires min to be at most max or either to be non-negative.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(39)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual System.Int32 FilterBlobSizeMin {
            get {
                if (this.ocx == null) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("FilterBlobSizeMin", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ((System.Int32)(this.ocx.FilterBlobSizeMin));
            }
            // Forwards the minimum unchanged.
            set {
                if (this.ocx == null) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("FilterBlobSizeMin", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.FilterBlobSizeMin = value;
            }
        }
        /// <summary>
        /// Upper size bound on DispId 40. It is written independently of the minimum.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(40)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual System.Int32 FilterBlobSizeMax {
            get {
                if (this.ocx == null) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("FilterBlobSizeMax", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ((System.Int32)(this.ocx.FilterBlobSizeMax));
            }
            set {
                if (this.ocx == null) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("FilterBlobSizeMax", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.FilterBlobSizeMax = value;
            }
        }
        /// <summary>
        /// Width bounds on DispIds 41 and 42, handled like the size bounds with no cross-check
        /// between min and max.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(41)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual System.Int32 FilterBlobWidthMin {
            get {
                if (this.ocx == null) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("FilterBlobWidthMin", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ((System.Int32)(this.ocx.FilterBlobWidthMin));
            }
            set {
                if (this.ocx == null) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("FilterBlobWidthMin", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.FilterBlobWidthMin = value;
            }
        }
        /// <summary>
        /// Upper width bound on DispId 42.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(42)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual System.Int32 FilterBlobWidthMax {
            get {
                if (this.ocx == null) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("FilterBlobWidthMax", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ((System.Int32)(this.ocx.FilterBlobWidthMax));
            }
            set {
                if (this.ocx == null) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("FilterBlobWidthMax", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.FilterBlobWidthMax = value;
            }
        }
        /// <summary>
        /// Height bounds on DispIds 43 and 44, again with no check between min and max.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(43)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual System.Int32 FilterBlobHeightMin {
            get {
                if (this.ocx == null) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("FilterBlobHeightMin", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ((System.Int32)(this.ocx.FilterBlobHeightMin));
            }
            set {
                if (this.ocx == null) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("FilterBlobHeightMin", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.FilterBlobHeightMin = value;
            }
        }
        /// <summary>
        /// Upper height bound on DispId 44.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(44)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual System.Int32 FilterBlobHeightMax {
            get {
                if (this.ocx == null) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("FilterBlobHeightMax", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ((System.Int32)(this.ocx.FilterBlobHeightMax));
            }
            set {
                if (this.ocx == null) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("FilterBlobHeightMax", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.FilterBlobHeightMax = value;
            }
        }
        /// <summary>
        /// Boolean on DispId 45, the last property. It is stored in the control like the others;
        /// this class does not read it before calling Execute or ExecuteBinarization.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(45)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual System.Boolean SkipBinarization {
            get {
                if (this.ocx == null) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SkipBinarization", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ((System.Boolean)(this.ocx.SkipBinarization));
            }
            // Throws with "SkipBinarization" and PropertySet when unattached; otherwise forwards.
            set {
                if (this.ocx == null) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SkipBinarization", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.SkipBinarization = value;
            }
        }
        #endregion
        #region EVENT
        /// <summary>
        /// Backing delegate for CVCError. It is null while nothing is subscribed, and
        /// RaiseOnCVCError checks for that.
        /// </summary>
        private _DFBlobEvents_CVCErrorEventHandler event_CVCError;
        /// <summary>
        /// Custom accessors keep the handler list in event_CVCError, so the RaiseOn method can
        /// invoke it directly.
        /// </summary>
        public event _DFBlobEvents_CVCErrorEventHandler CVCError {
            // Synchronized locks on this instance for the duration of add and remove. Concurrent
            // subscriptions from different threads therefore cannot overwrite each other's
            // combined delegate.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add {
                event_CVCError += value;
            }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove {
                event_CVCError -= value;
            }
        }
        /// <summary>
        /// Backing delegate for ImageUpdated, the class's DefaultEvent. It is null when there are
        /// no handlers.
        /// </summary>
        private System.EventHandler event_ImageUpdated;
        /// <summary>
        /// Handlers are combined into event_ImageUpdated under the same instance lock as the other
        /// event accessors.
        /// </summary>
        public event System.EventHandler ImageUpdated {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add {
                event_ImageUpdated += value;
            }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove {
                event_ImageUpdated -= value;
            }
        }
        /// <summary>
        /// Backing delegate for BinaryImageUpdated. It is null when empty.
        /// </summary>
        private System.EventHandler event_BinaryImageUpdated;
        /// <summary>
        /// Add and remove are synchronized on this instance, like the other two events.
        /// </summary>
        public event System.EventHandler BinaryImageUpdated {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add {
                event_BinaryImageUpdated += value;
            }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove {
                event_BinaryImageUpdated -= value;
            }
        }
        #endregion
        #region METHOD
        /// <summary>
        /// Throws with the MethodInvoke kind when unattached. Otherwise it returns the control's
        /// Boolean result unchanged; this class gives false no meaning of its own.
        /// </summary>
        public virtual System.Boolean ExecuteBinarization() {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ExecuteBinarization", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // The call is synchronous. It blocks until the control returns, and any COM failure
            // comes back to the caller as an exception.
            System.Boolean ret = this.ocx.ExecuteBinarization();
            return ret;
        }
        /// <summary>
        /// Same pattern as ExecuteBinarization: attachment check, a direct call, and the Boolean
        /// returned without interpretation.
        /// </summary>
        public virtual System.Boolean Execute() {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Execute", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            System.Boolean ret = this.ocx.Execute();
            return ret;
        }
        /// <summary>
        /// Sorting settings such as SortMode, SortRising and the sort center are read by the
        /// control when this runs. They must be set beforehand for a call to use them.
        /// </summary>
        public virtual System.Boolean SortResults() {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SortResults", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            System.Boolean ret = this.ocx.SortResults();
            return ret;
        }
        #endregion
        #region EVENT_HANDLER
        /// <summary>
        /// Needs ocx already set by AttachInterfaces, because the cookie connects to that object.
        /// The sink is built before the cookie because the cookie registers it.
        /// </summary>
        protected override void CreateSink() {
            try {
                eventMulticaster = new AxFBlobEventMulticaster(this);
                // The ConnectionPointCookie constructor throws when it cannot find or connect the
                // _DFBlobEvents connection point. That exception is caught below, leaving cookie
                // unassigned and no events delivered.
                cookie = new System.Windows.Forms.AxHost.ConnectionPointCookie(this.ocx, eventMulticaster, typeof(FBLOBLib._DFBlobEvents));
            } catch (System.Exception) {
            }
        }
        /// <summary>
        /// Disconnects the event connection made in CreateSink. If cookie was never assigned, the
        /// call throws and the catch absorbs it, so no exception reaches AxHost.
        /// </summary>
        protected override void DetachSink() {
            try {
                cookie.Disconnect();
            } catch (System.Exception) {
            }
        }
        /// <summary>
        /// GetOcx returns the underlying COM object, which is cast to the _DFBlob interface. If the
        /// cast or the call throws, the exception is absorbed and ocx stays null, so every member
        /// throws InvalidActiveXStateException.
        /// </summary>
        protected override void AttachInterfaces() {
            try {
                this.ocx = ((FBLOBLib._DFBlob)(this.GetOcx()));
            } catch (System.Exception) {
            }
        }
        /// <summary>
        /// Internal, so only code in this assembly can raise the event. Sender and arguments are
        /// passed through unchanged, and nothing happens when no handler is attached.
        /// </summary>
        internal void RaiseOnCVCError(object sender, _DFBlobEvents_CVCErrorEvent e) {
            if ((this.event_CVCError != null)) {
                this.event_CVCError(sender, e);
            }
        }
        /// <summary>
        /// Fires ImageUpdated with the given sender and EventArgs. With no subscribers the null
        /// check makes it a no-op.
        /// </summary>
        internal void RaiseOnImageUpdated(object sender, System.EventArgs e) {
            if ((this.event_ImageUpdated != null)) {
                this.event_ImageUpdated(sender, e);
            }
        }
        /// <summary>
        /// Fires BinaryImageUpdated the same way. The caller's sender is passed on unchanged rather
        /// than being replaced with this.
        /// </summary>
        internal void RaiseOnBinaryImageUpdated(object sender, System.EventArgs e) {
            if ((this.event_BinaryImageUpdated != null)) {
                this.event_BinaryImageUpdated(sender, e);
            }
        }
        #endregion
    }
}
