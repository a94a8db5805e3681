/*
 * Hosts a COM control in a Windows Forms AxHost and gives it .NET properties, methods and events.
 * AxHost calls AttachInterfaces to fill ocx with the control's _DMovie2 interface, and every
 * property and method forwards to ocx. CreateSink connects an AxMovie2EventMulticaster to the
 * control's _DMovie2Events connection point, and DetachSink disconnects it. When the control fires
 * an event, the multicaster wraps the arguments in an event object and calls the matching internal
 * RaiseOn method on AxMovie2, which invokes the subscribed handlers. For the two events with ref
 * parameters, the multicaster then copies the handler-edited field back to the control.
 */
namespace AxMovie2Lib {
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Summary description for Movie2 ActiveX control.
    /// </summary>
    [DesignTimeVisible(true)]
    [DefaultEvent("ImageUpdated")]
    [ClsidAttribute("{1671509e-0744-44bc-8df8-03dc00fbba4c}")]
    public class AxMovie2 : AxHost {
        /// <summary>
        /// Wrapped IOCX instance.
        /// </summary>
        private Movie2Lib._DMovie2 ocx = null;

        /// <summary>
        /// Wrapped event multicaster instance.
        /// </summary>
        private AxMovie2EventMulticaster eventMulticaster = null;

        /// <summary>
        /// Wrapped connection point cookie instance.
        /// </summary>
        private AxHost.ConnectionPointCookie cookie = null;

        /// <summary>
        /// Handlers of the 'ImageUpdated' event.
        /// </summary>
        private EventHandler ImageUpdatedEvent;

        /// <summary>
        /// Handlers of the 'CVCError' event.
        /// </summary>
        private _DMovie2Events_CVCErrorEventHandler CVCErrorEvent;

        /// <summary>
        /// Handlers of the 'ImageSnapped' event.
        /// </summary>
        private EventHandler ImageSnappedEvent;

        /// <summary>
        /// Handlers of the 'ProvideMetaData' event.
        /// </summary>
        private _DMovie2Events_ProvideMetaDataEventHandler ProvideMetaDataEvent;

        /// <summary>
        /// Initialize Movie2 ActiveX control.
        /// </summary>
        public AxMovie2() : 
                base("1671509e-0744-44bc-8df8-03dc00fbba4c")
        {
        }

        /// <summary>
        /// The DispId matches the member's dispatch id on the COM interface. Hidden keeps the
        /// designer from writing this value into generated code, so the value is never restored
        /// from there.
        /// </summary>
        [
            DispId(1),
            DesignerSerializationVisibility(
                    DesignerSerializationVisibility.Hidden)
        ]
        public virtual long Image {
            get {
                // Throws instead of letting a NullReferenceException escape. The exception names
                // the property and whether it was a get or a set.
                if ((ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException(
                            "Image", 
                            AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ocx.Image;
            }
            set {
                if ((ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException(
                            "Image", 
                            AxHost.ActiveXInvokeKind.PropertySet);
                }
                ocx.Image = value;
            }
        }

        /// <summary>
        /// The enum type comes from the Movie2Lib interop assembly, and the value is passed through
        /// unchanged.
        /// </summary>
        [
            DispId(9),
            DesignerSerializationVisibility(
                    DesignerSerializationVisibility.Hidden)
        ]
        public virtual Movie2Lib.Movie2_Acq_Mode AcquisitionMode {
            get {
                if ((ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException(
                            "AcquisitionMode", 
                            AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ocx.AcquisitionMode;
            }
            set {
                if ((ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException(
                            "AcquisitionMode", 
                            AxHost.ActiveXInvokeKind.PropertySet);
                }
                ocx.AcquisitionMode = value;
            }
        }

        /// <summary>
        /// No setter, so NumCompressors is read-only from .NET.
        /// </summary>
        [
            DispId(10),
            DesignerSerializationVisibility(
                    DesignerSerializationVisibility.Hidden)
        ]
        public virtual int NumCompressors {
            get {
                if ((ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException(
                            "NumCompressors", 
                            AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ocx.NumCompressors;
            }
        }

        [
            DispId(12),
            DesignerSerializationVisibility(
                    DesignerSerializationVisibility.Hidden)
        ]
        public virtual double FrameRate {
            get {
                if ((ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException(
                            "FrameRate", 
                            AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ocx.FrameRate;
            }
            set {
                if ((ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException(
                            "FrameRate", 
                            AxHost.ActiveXInvokeKind.PropertySet);
                }
                ocx.FrameRate = value;
            }
        }

        /// <summary>
        /// Each read queries the control, so the result reflects the control's state at the moment
        /// of the call.
        /// </summary>
        [
            DispId(13),
            DesignerSerializationVisibility(
                    DesignerSerializationVisibility.Hidden)
        ]
        public virtual bool IsRecording {
            get {
                if ((ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException(
                            "IsRecording", 
                            AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ocx.IsRecording;
            }
        }

        /// <summary>
        /// The count lives in the control. A value read before ResetAcquiredFramesCounter keeps its
        /// old number, so read it again to see the reset.
        /// </summary>
        [
            DispId(14),
            DesignerSerializationVisibility(
                    DesignerSerializationVisibility.Hidden)
        ]
        public virtual int NumAcquiredFrames {
            get {
                if ((ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException(
                            "NumAcquiredFrames", 
                            AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ocx.NumAcquiredFrames;
            }
        }

        /// <summary>
        /// Read-only like NumAcquiredFrames. ResetDroppedFramesCounter clears it on the control
        /// side.
        /// </summary>
        [
            DispId(15),
            DesignerSerializationVisibility(
                    DesignerSerializationVisibility.Hidden)
        ]
        public virtual int NumDroppedFrames {
            get {
                if ((ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException(
                            "NumDroppedFrames", 
                            AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ocx.NumDroppedFrames;
            }
        }

        [
            DispId(16),
            DesignerSerializationVisibility(
                    DesignerSerializationVisibility.Hidden)
        ]
        public virtual Movie2Lib.Movie2_Sync_Mode SynchronizationMode {
            get {
                if ((ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException(
                            "SynchronizationMode", 
                            AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ocx.SynchronizationMode;
            }
            set {
                if ((ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException(
                            "SynchronizationMode", 
                            AxHost.ActiveXInvokeKind.PropertySet);
                }
                ocx.SynchronizationMode = value;
            }
        }

        /// <summary>
        /// The wrapper passes the string straight to the control without checking for null, empty
        /// or invalid paths.
        /// </summary>
        [
            DispId(17),
            DesignerSerializationVisibility(
                    DesignerSerializationVisibility.Hidden)
        ]
        public virtual string TargetFileName {
            get {
                if ((ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException(
                            "TargetFileName", 
                            AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ocx.TargetFileName;
            }
            set {
                if ((ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException(
                            "TargetFileName", 
                            AxHost.ActiveXInvokeKind.PropertySet);
                }
                ocx.TargetFileName = value;
            }
        }

        [
            DispId(18),
            DesignerSerializationVisibility(
                    DesignerSerializationVisibility.Hidden)
        ]
        public virtual bool UseMetaData {
            get {
                if ((ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException(
                            "UseMetaData", 
                            AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ocx.UseMetaData;
            }
            set {
                if ((ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException(
                            "UseMetaData", 
                            AxHost.ActiveXInvokeKind.PropertySet);
                }
                ocx.UseMetaData = value;
            }
        }

        /// <summary>
        /// The index goes to the control without a range check here. Any rejection of an
        /// out-of-range value comes from the control.
        /// </summary>
        [
            DispId(19),
            DesignerSerializationVisibility(
                    DesignerSerializationVisibility.Hidden)
        ]
        public virtual int CompressionCodecIndex {
            get {
                if ((ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException(
                            "CompressionCodecIndex", 
                            AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ocx.CompressionCodecIndex;
            }
            set {
                if ((ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException(
                            "CompressionCodecIndex", 
                            AxHost.ActiveXInvokeKind.PropertySet);
                }
                ocx.CompressionCodecIndex = value;
            }
        }

        /// <summary>
        /// Synchronized on an instance accessor locks this object, so concurrent add and remove
        /// calls cannot lose a handler.
        /// </summary>
        public event EventHandler ImageUpdated {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add {
                // Delegate.Combine with a null field returns value itself, so the first
                // subscription needs no special case.
                ImageUpdatedEvent = ((EventHandler)(System.Delegate.Combine(ImageUpdatedEvent, value)));
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove {
                // Removing the last handler leaves the field null, which the RaiseOn methods test
                // for. Removing a handler that was never added leaves the list unchanged.
                ImageUpdatedEvent = ((EventHandler)(System.Delegate.Remove(ImageUpdatedEvent, value)));
            }
        }
        
        public event _DMovie2Events_CVCErrorEventHandler CVCError {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add {
                CVCErrorEvent = ((_DMovie2Events_CVCErrorEventHandler)(System.Delegate.Combine(CVCErrorEvent, value)));
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove {
                CVCErrorEvent = ((_DMovie2Events_CVCErrorEventHandler)(System.Delegate.Remove(CVCErrorEvent, value)));
            }
        }
        
        public event EventHandler ImageSnapped {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add {
                ImageSnappedEvent = ((EventHandler)(System.Delegate.Combine(ImageSnappedEvent, value)));
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove {
                ImageSnappedEvent = ((EventHandler)(System.Delegate.Remove(ImageSnappedEvent, value)));
            }
        }
        
        /// <summary>
        /// ProvideMetaData handlers can replace dataString, and the new string is returned to the
        /// control.
        /// </summary>
        public event _DMovie2Events_ProvideMetaDataEventHandler ProvideMetaData {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add {
                ProvideMetaDataEvent = ((_DMovie2Events_ProvideMetaDataEventHandler)(System.Delegate.Combine(ProvideMetaDataEvent, value)));
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove {
                ProvideMetaDataEvent = ((_DMovie2Events_ProvideMetaDataEventHandler)(System.Delegate.Remove(ProvideMetaDataEvent, value)));
            }
        }

        public virtual bool AddFrame() {
            if ((ocx == null)) {
                throw new AxHost.InvalidActiveXStateException(
                        "AddFrame", 
                        AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // The bool is whatever the control returns; the wrapper adds no interpretation.
            bool retVal = ocx.AddFrame();
            return retVal;
        }
        
        /// <summary>
        /// Like the other methods, this one only checks ocx and forwards the call.
        /// </summary>
        public virtual bool PreStartRecording() {
            if ((ocx == null)) {
                throw new AxHost.InvalidActiveXStateException(
                        "PreStartRecording", 
                        AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            bool retVal = ocx.PreStartRecording();
            return retVal;
        }
        
        /// <summary>
        /// Changes only the control's counter. Nothing cached in this wrapper needs updating.
        /// </summary>
        public virtual void ResetAcquiredFramesCounter() {
            if ((ocx == null)) {
                throw new AxHost.InvalidActiveXStateException(
                        "ResetAcquiredFramesCounter", 
                        AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            ocx.ResetAcquiredFramesCounter();
        }
        
        public virtual void ResetDroppedFramesCounter() {
            if ((ocx == null)) {
                throw new AxHost.InvalidActiveXStateException(
                        "ResetDroppedFramesCounter", 
                        AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            ocx.ResetDroppedFramesCounter();
        }
        
        /// <summary>
        /// Any page or dialog is shown by the control, and the call returns only when the control
        /// does.
        /// </summary>
        public virtual bool ShowCodecPropertyPage() {
            if ((ocx == null)) {
                throw new AxHost.InvalidActiveXStateException(
                        "ShowCodecPropertyPage", 
                        AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            bool retVal = ocx.ShowCodecPropertyPage();
            return retVal;
        }
        
        public virtual bool StartRecording() {
            if ((ocx == null)) {
                throw new AxHost.InvalidActiveXStateException(
                        "StartRecording", 
                        AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            bool retVal = ocx.StartRecording();
            return retVal;
        }
        
        public virtual bool StopRecording() {
            if ((ocx == null)) {
                throw new AxHost.InvalidActiveXStateException(
                        "StopRecording", 
                        AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            bool retVal = ocx.StopRecording();
            return retVal;
        }

        /// <summary>
        /// compressorIndex goes to the control unchecked, and the returned string comes straight
        /// from it.
        /// </summary>
        public virtual string GetCompressorName(int compressorIndex) {
            if ((ocx == null)) {
                throw new AxHost.InvalidActiveXStateException(
                        "GetCompressorName", 
                        AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            string retVal = ocx.GetCompressorName(compressorIndex);
            return retVal;
        }

        /// <summary>
        /// Creates sink helper for handling events of ActiveX control.
        /// </summary>
        protected override void CreateSink() {
            // Any failure is caught and ignored. The control then works for properties and
            // methods, but none of the four events is ever raised.
            try {
                // The multicaster must exist before the cookie, because the cookie registers this
                // object as the sink. It keeps a reference to this control so it can call the
                // RaiseOn methods.
                eventMulticaster = new AxMovie2EventMulticaster(this);
                // Uses ocx, so AttachInterfaces must already have set it. The typeof argument
                // selects the _DMovie2Events connection point.
                cookie = new AxHost.ConnectionPointCookie(ocx, eventMulticaster, typeof(Movie2Lib._DMovie2Events));
            }
            catch (System.Exception) {
            }
        }

        /// <summary>
        /// Detaches sink helper from ActiveX contorl.
        /// </summary>
        protected override void DetachSink() {
            try {
                // If CreateSink failed, cookie is still null, and the resulting exception is
                // caught here like any Disconnect failure.
                cookie.Disconnect();
            }
            catch (System.Exception) {
            }
        }

        /// <summary>
        /// Called when this ActiveX control's state was activated.
        /// </summary>
        protected override void AttachInterfaces() {
            try {
                // If GetOcx returns an object that does not implement _DMovie2, the cast throws,
                // the exception is swallowed, and ocx stays null. Every later member call then
                // throws InvalidActiveXStateException.
                ocx = ((Movie2Lib._DMovie2)(GetOcx()));
            }
            catch (System.Exception) {
            }
        }

        /// <summary>
        /// Internal so the multicaster can call it. The null check covers the case with no
        /// subscribers, where the delegate field is null.
        /// </summary>
        internal void RaiseOnImageUpdated(object sender, EventArgs e) {
            if ((ImageUpdatedEvent != null)) {
                ImageUpdatedEvent(sender, e);
            }
        }
        
        internal void RaiseOnCVCError(object sender, _DMovie2Events_CVCErrorEvent e) {
            if ((CVCErrorEvent != null)) {
                // All subscribed handlers share the one event object in subscription order, so
                // each sees the changes earlier handlers made. The value left after the last
                // handler is the one returned to the control.
                CVCErrorEvent(sender, e);
            }
        }
        
        internal void RaiseOnImageSnapped(object sender, EventArgs e) {
            if ((ImageSnappedEvent != null)) {
                ImageSnappedEvent(sender, e);
            }
        }
        
        internal void RaiseOnProvideMetaData(object sender, _DMovie2Events_ProvideMetaDataEvent e) {
            if ((ProvideMetaDataEvent != null)) {
                ProvideMetaDataEvent(sender, e);
            }
        }
    }
    
    /// <summary>
    /// Delegate declaration.
    /// </summary>
    public delegate void _DMovie2Events_CVCErrorEventHandler(object sender, _DMovie2Events_CVCErrorEvent e);
    
    /// <summary>
    /// Delegate declaration.
    /// </summary>
    public delegate void _DMovie2Events_ProvideMetaDataEventHandler(object sender, _DMovie2Events_ProvideMetaDataEvent e);
    
    /// <summary>
    /// Event class.
    /// </summary>
    public class _DMovie2Events_CVCErrorEvent {
        /// <summary>
        /// Public fields rather than properties, so handlers read and assign them directly.
        /// </summary>
        public int errorCode;
        
        public string errorString;
        
        /// <summary>
        /// The @ prefix is needed because continue is a C# keyword. This is the only field of the
        /// class that the multicaster copies back to the control.
        /// </summary>
        public bool @continue;
        
        public _DMovie2Events_CVCErrorEvent(int errorCode, string errorString, bool @continue) {
            this.errorCode = errorCode;
            this.errorString = errorString;
            this.@continue = @continue;
        }
    }
    
    /// <summary>
    /// Event class.
    /// </summary>
    public class _DMovie2Events_ProvideMetaDataEvent {
        public string dataString;
        
        /// <summary>
        /// Copied in from the control and never copied back. The wrapper does not compare the
        /// length of a replacement dataString with this value.
        /// </summary>
        public int bufferSize;
        
        public _DMovie2Events_ProvideMetaDataEvent(string dataString, int bufferSize) {
            this.dataString = dataString;
            this.bufferSize = bufferSize;
        }
    }
    
    /// <summary>
    /// Event multicaster class.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class AxMovie2EventMulticaster : Movie2Lib._DMovie2Events {
        /// <summary>
        /// Set once in the constructor. Every callback forwards to this instance and passes it as
        /// the sender.
        /// </summary>
        private AxMovie2 parent;
        
        public AxMovie2EventMulticaster(AxMovie2 parent) {
            this.parent = parent;
        }
        
        /// <summary>
        /// Called by COM through the connection point. A fresh EventArgs is passed each time, and
        /// the sender is the AxMovie2, not the multicaster.
        /// </summary>
        public virtual void ImageUpdated() {
            System.EventArgs e = new System.EventArgs();
            parent.RaiseOnImageUpdated(parent, e);
        }
        
        public virtual void CVCError(int errorCode, string errorString, ref bool @continue) {
            _DMovie2Events_CVCErrorEvent e = new _DMovie2Events_CVCErrorEvent(errorCode, errorString, @continue);
            parent.RaiseOnCVCError(parent, e);
            // Without this copy, a handler's change would stay in the event object and the control
            // would never see it.
            @continue = e.@continue;
        }
        
        public virtual void ImageSnapped() {
            System.EventArgs e = new System.EventArgs();
            parent.RaiseOnImageSnapped(parent, e);
        }
        
        /// <summary>
        /// Example: the control passes dataString "a" with bufferSize 64; a handler sets
        /// e.dataString = "b"; the assignment after the raise returns "b" through the ref
        /// parameter. With no handler the string goes back as "a".
        /// </summary>
        public virtual void ProvideMetaData(ref string dataString, int bufferSize) {
            _DMovie2Events_ProvideMetaDataEvent e = new _DMovie2Events_ProvideMetaDataEvent(dataString, bufferSize);
            parent.RaiseOnProvideMetaData(parent, e);
            dataString = e.dataString;
        }
    }
}
