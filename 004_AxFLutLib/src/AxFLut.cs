/*
 * Hosts a COM control, identified by its class id, as a Windows Forms control. AxFLut forwards
 * each property and method to the typed interface taken from the hosted control, and throws
 * InvalidActiveXStateException while that interface is not attached. AxHost calls AttachInterfaces
 * to fill the ocx field, then CreateSink to register an AxFLutEventMulticaster on the control's
 * event connection point; DetachSink later disconnects it. When the control fires ImageUpdated or
 * CVCError, the multicaster wraps the call in .NET event arguments and passes them to the parent's
 * Raise methods, which invoke the subscribed handlers. For CVCError, the continue flag that
 * handlers leave is copied back to the control.
 */
namespace AxFLutLib {
    using System;
    using System.Runtime.InteropServices;
    using System.ComponentModel;
    using System.Windows.Forms;
    
    
    /// <summary>
    /// The same class id is passed as a string to the base constructor below, which AxHost uses to
    /// create the COM instance.
    /// </summary>
    [AxHost.ClsidAttribute("{36010c43-b6fd-473a-91ff-c6bc7e6a3c8e}")]
    [DefaultEvent("ImageUpdated")]
    [DesignTimeVisible(true)]
    public class AxFLut : AxHost {
        /// <summary>
        /// Stays null until AttachInterfaces casts the hosted object successfully; every property
        /// and method checks it first, so use before creation or after a failed cast throws rather
        /// than dereferencing null.
        /// </summary>
        private FLutLib._DFLut ocx;
        /// <summary>
        /// Passed to the connection point in CreateSink and kept in a field together with cookie
        /// for as long as the connection exists.
        /// </summary>
        private AxFLutEventMulticaster eventMulticaster;
        /// <summary>
        /// Holds the registration made in CreateSink so DetachSink can undo it; if CreateSink
        /// failed it is still null, and the resulting exception in DetachSink is swallowed.
        /// </summary>
        private AxHost.ConnectionPointCookie cookie;
        /// <summary>
        /// Backing delegate for ImageUpdated; null when nobody has subscribed, which the Raise
        /// method checks.
        /// </summary>
        private EventHandler imageUpdatedHandlers;
        /// <summary>
        /// Backing delegate for CVCError, null when there are no subscribers.
        /// </summary>
        private _DFLutEvents_CVCErrorEventHandler cvcErrorHandlers;
        public AxFLut() : 
                base("36010c43-b6fd-473a-91ff-c6bc7e6a3c8e") {
        }
        /// <summary>
        /// Hidden serialization keeps the designer from writing this value into form setup code, so
        /// it is only set at run time once the control exists; every forwarded property below
        /// carries the same attribute.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(1)]
        public virtual long ImageIn {
            get {
                if ((ocx == null)) {
                    // The exception records the member name and whether a get, set or call failed,
                    // which tells the caller the control was not attached yet.
                    throw new AxHost.InvalidActiveXStateException("ImageIn", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ocx.ImageIn;
            }
            set {
                if ((ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("ImageIn", AxHost.ActiveXInvokeKind.PropertySet);
                }
                ocx.ImageIn = value;
            }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(2)]
        public virtual long ImageOut {
            get {
                if ((ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("ImageOut", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ocx.ImageOut;
            }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(3)]
        public virtual int Entire {
            get {
                if ((ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("Entire", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ocx.Entire;
            }
            set {
                if ((ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("Entire", AxHost.ActiveXInvokeKind.PropertySet);
                }
                ocx.Entire = value;
            }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(4)]
        public virtual FLutLib.TLUTMethod LUTMethod {
            get {
                if ((ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("LUTMethod", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ocx.LUTMethod;
            }
            set {
                if ((ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("LUTMethod", AxHost.ActiveXInvokeKind.PropertySet);
                }
                ocx.LUTMethod = value;
            }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(5)]
        public virtual int LUTIndex {
            get {
                if ((ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("LUTIndex", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ocx.LUTIndex;
            }
            set {
                if ((ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("LUTIndex", AxHost.ActiveXInvokeKind.PropertySet);
                }
                ocx.LUTIndex = value;
            }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(6)]
        public virtual int NumLUTEntries {
            get {
                if ((ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("NumLUTEntries", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ocx.NumLUTEntries;
            }
            set {
                if ((ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("NumLUTEntries", AxHost.ActiveXInvokeKind.PropertySet);
                }
                ocx.NumLUTEntries = value;
            }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(7)]
        public virtual int LUTValue {
            get {
                if ((ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("LUTValue", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ocx.LUTValue;
            }
            set {
                if ((ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("LUTValue", AxHost.ActiveXInvokeKind.PropertySet);
                }
                ocx.LUTValue = value;
            }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(8)]
        public virtual int LUTLevel {
            get {
                if ((ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("LUTLevel", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ocx.LUTLevel;
            }
            set {
                if ((ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("LUTLevel", AxHost.ActiveXInvokeKind.PropertySet);
                }
                ocx.LUTLevel = value;
            }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(11)]
        public virtual int Index {
            get {
                if ((ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("Index", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ocx.Index;
            }
            set {
                if ((ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("Index", AxHost.ActiveXInvokeKind.PropertySet);
                }
                ocx.Index = value;
            }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(12)]
        public virtual double X0 {
            get {
                if ((ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("X0", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ocx.X0;
            }
            set {
                if ((ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("X0", AxHost.ActiveXInvokeKind.PropertySet);
                }
                ocx.X0 = value;
            }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(13)]
        public virtual double Y0 {
            get {
                if ((ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("Y0", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ocx.Y0;
            }
            set {
                if ((ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("Y0", AxHost.ActiveXInvokeKind.PropertySet);
                }
                ocx.Y0 = value;
            }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(14)]
        public virtual double X1 {
            get {
                if ((ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("X1", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ocx.X1;
            }
            set {
                if ((ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("X1", AxHost.ActiveXInvokeKind.PropertySet);
                }
                ocx.X1 = value;
            }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(15)]
        public virtual double Y1 {
            get {
                if ((ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("Y1", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ocx.Y1;
            }
            set {
                if ((ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("Y1", AxHost.ActiveXInvokeKind.PropertySet);
                }
                ocx.Y1 = value;
            }
        }
        
        public event EventHandler ImageUpdated {
            // Synchronized locks the instance during add and remove, so two threads subscribing at
            // once cannot lose a combined handler.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add {
                // Combine with a null field returns value itself, and a null value leaves the list
                // unchanged.
                imageUpdatedHandlers = ((EventHandler)(System.Delegate.Combine(imageUpdatedHandlers, value)));
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove {
                // Remove drops the last matching occurrence; removing the only handler sets the
                // field back to null.
                imageUpdatedHandlers = ((EventHandler)(System.Delegate.Remove(imageUpdatedHandlers, value)));
            }
        }
        
        /// <summary>
        /// Same locked add and remove pattern as ImageUpdated, over the CVCError delegate type.
        /// </summary>
        public event _DFLutEvents_CVCErrorEventHandler CVCError {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add {
                cvcErrorHandlers = ((_DFLutEvents_CVCErrorEventHandler)(System.Delegate.Combine(cvcErrorHandlers, value)));
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove {
                cvcErrorHandlers = ((_DFLutEvents_CVCErrorEventHandler)(System.Delegate.Remove(cvcErrorHandlers, value)));
            }
        }
        
        /// <summary>
        /// Like the other methods, checks ocx first and then forwards the call with no extra logic.
        /// </summary>
        public virtual void ResetLUT() {
            if ((ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("ResetLUT", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            ocx.ResetLUT();
        }
        
        public virtual void SortLUT() {
            if ((ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("SortLUT", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            ocx.SortLUT();
        }
        
        /// <summary>
        /// Returns the control's boolean result without interpreting it.
        /// </summary>
        public virtual bool Execute() {
            if ((ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("Execute", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            bool returnValue = ocx.Execute();
            return returnValue;
        }
        
        /// <summary>
        /// AxHost calls this after the control is created; any failure is swallowed, so the control
        /// still hosts but neither event ever fires.
        /// </summary>
        protected override void CreateSink() {
            try {
                eventMulticaster = new AxFLutEventMulticaster(this);
                // Relies on ocx having been set by AttachInterfaces; a null ocx makes this throw
                // and fall into the empty catch.
                cookie = new AxHost.ConnectionPointCookie(ocx, eventMulticaster, typeof(FLutLib._DFLutEvents));
            }
            catch (Exception ) {
            }
        }
        
        /// <summary>
        /// Disconnect undoes the registration; a null or already disconnected cookie throws, and
        /// that exception is ignored.
        /// </summary>
        protected override void DetachSink() {
            try {
                cookie.Disconnect();
            }
            catch (Exception ) {
            }
        }
        
        /// <summary>
        /// A failing GetOcx or a failed cast to _DFLut is swallowed and leaves ocx null, so every
        /// later member throws InvalidActiveXStateException.
        /// </summary>
        protected override void AttachInterfaces() {
            try {
                ocx = ((FLutLib._DFLut)(GetOcx()));
            }
            catch (Exception ) {
            }
        }
        
        /// <summary>
        /// Invokes each subscribed handler in subscription order; sender is the AxFLut that the
        /// multicaster passes.
        /// </summary>
        internal void RaiseOnImageUpdated(object sender, System.EventArgs e) {
            if ((imageUpdatedHandlers != null)) {
                imageUpdatedHandlers(sender, e);
            }
        }
        
        /// <summary>
        /// Handlers receive the same event object, so a later handler sees any change an earlier
        /// one made to its continue flag.
        /// </summary>
        internal void RaiseOnCVCError(object sender, _DFLutEvents_CVCErrorEvent e) {
            if ((cvcErrorHandlers != null)) {
                cvcErrorHandlers(sender, e);
            }
        }
    }
    
    /// <summary>
    /// ClassInterfaceType.None exposes only the _DFLutEvents interface to COM, which is the
    /// interface the connection point expects.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class AxFLutEventMulticaster : FLutLib._DFLutEvents {
        private AxFLut parent;
        public AxFLutEventMulticaster(AxFLut parent) {
            this.parent = parent;
        }
        /// <summary>
        /// Called by the control; builds fresh empty event arguments and raises with the wrapper,
        /// not this object, as sender.
        /// </summary>
        public virtual void ImageUpdated() {
            System.EventArgs e = new System.EventArgs();
            parent.RaiseOnImageUpdated(parent, e);
        }
        /// <summary>
        /// Copies the arguments into a mutable event object, runs handlers, then writes the flag
        /// back through ref. Example: the control passes true, a handler sets e.@continue to false,
        /// and the control receives false; with no handlers the value returns unchanged.
        /// </summary>
        public virtual void CVCError(int errorCode, string errorString, ref bool @continue) {
            _DFLutEvents_CVCErrorEvent e = new _DFLutEvents_CVCErrorEvent(errorCode, errorString, @continue);
            parent.RaiseOnCVCError(parent, e);
            @continue = e.@continue;
        }
    }
    
    // Delegate and EventArgs classes generated from ActiveX event handlers.
    public delegate void _DFLutEvents_CVCErrorEventHandler(object sender, _DFLutEvents_CVCErrorEvent e);
    
    // Event class.
    public class _DFLutEvents_CVCErrorEvent {
        public int errorCode;
        public string errorString;
        /// <summary>
        /// The one field the multicaster copies back to the control after handlers run.
        /// </summary>
        public bool @continue;
        public _DFLutEvents_CVCErrorEvent(int errorCode, string errorString, bool @continue) {
            this.errorCode = errorCode;
            this.errorString = errorString;
            this.@continue = @continue;
        }
    }
}
