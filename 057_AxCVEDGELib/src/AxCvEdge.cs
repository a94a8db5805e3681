/*
 * Hosts a COM control, reached through the CVEDGELib interop interfaces, as a Windows Forms
 * control, and relays its events to ordinary .NET events. AxHost calls AttachInterfaces to fill
 * the ocx field, and CreateSink to connect an AxCvEdgeEventMulticaster to the control's
 * _DCvEdgeEvents connection point. Every property and method forwards to ocx, and throws
 * InvalidActiveXStateException while ocx is still null. When the control fires a COM event, the
 * multicaster calls the matching internal Raise method on its parent, which invokes the public
 * event. For CVCError, the handler's choice flows back to the control through the continue flag.
 */
#pragma warning disable 1591

namespace AxCVEDGELib
{
    using System;
    using System.ComponentModel;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;
    using AxHost = System.Windows.Forms.AxHost;

    /// <summary>
    /// With ClassInterfaceType.None, COM sees no generated class interface, only the implemented
    /// _DCvEdgeEvents interface, which is the one the connection point looks up.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class AxCvEdgeEventMulticaster : CVEDGELib._DCvEdgeEvents
    {
        /// <summary>
        /// The AxCvEdge whose Raise methods receive every forwarded event; it is set once in the
        /// constructor and never replaced.
        /// </summary>
        private AxCvEdge parent;

        /// <summary>
        /// CreateSink builds one of these per sink connection, passing the host so callbacks can
        /// reach its events.
        /// </summary>
        public AxCvEdgeEventMulticaster(AxCvEdge parent)
        {
            this.parent = parent;
        }

        /// <summary>
        /// Called by the control through the connection point. It builds a fresh empty EventArgs
        /// and passes the parent as sender, so handlers see the AxCvEdge rather than this
        /// multicaster.
        /// </summary>
        public virtual void ImageUpdated()
        {
            System.EventArgs e = new System.EventArgs();
            this.parent.RaiseOnImageUpdated(this.parent, e);
        }

        /// <summary>
        /// The ref flag is wrapped into a mutable event object because a .NET event handler cannot
        /// take a ref parameter directly.
        /// </summary>
        public virtual void CVCError(CVEDGELib.ErrorCode errorCode, string errorString, ref bool @continue)
        {
            _DCvEdgeEvents_CVCErrorEvent e = new _DCvEdgeEvents_CVCErrorEvent(errorCode, errorString, @continue);
            this.parent.RaiseOnCVCError(this.parent, e);
            // Copying the field back is what returns the handlers' decision to the control: if the
            // control passes true and a handler sets e.@continue to false, the control reads
            // false. With no subscribers, the incoming value is returned unchanged.
            @continue = e.@continue;
        }
    }

    /// <summary>
    /// Identifies the COM class to create; the constructor passes the same GUID string to AxHost.
    /// </summary>
    [AxHost.Clsid("{08d9b70f-4edf-40e9-a262-a946ce694d1c}")]
    [DesignTimeVisible(true)]
    [DefaultEvent("ImageUpdated")]
    public class AxCvEdge : AxHost
    {
        /// <summary>
        /// Null until AttachInterfaces succeeds; every public member tests it before forwarding a
        /// call.
        /// </summary>
        private CVEDGELib._DCvEdge ocx;

        /// <summary>
        /// Keeps a reference to the sink object for as long as the connection made in CreateSink
        /// exists.
        /// </summary>
        private AxCvEdgeEventMulticaster eventMulticaster;

        /// <summary>
        /// Connection handle from CreateSink that DetachSink uses to disconnect. If CreateSink
        /// threw before assigning it, it stays null and the Disconnect call throws, which
        /// DetachSink's empty catch absorbs.
        /// </summary>
        private AxHost.ConnectionPointCookie cookie;

        #region 生成的代码

        /// <summary>
        /// Passes the CLSID to AxHost and registers AboutBox as the about-box delegate, so an
        /// about-box request from AxHost reaches the AboutBox method below.
        /// </summary>
        public AxCvEdge()
            : base("08d9b70f-4edf-40e9-a262-a946ce694d1c")
        {
            SetAboutBoxDelegate(new AboutBoxDelegate(AboutBox));
        }

        /// <summary>
        /// The properties follow one pattern: check ocx, then read or write the control's value
        /// unchanged. Hidden serialization keeps the designer from writing these values into
        /// generated form code, so they must be set at run time.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(1)]
        public virtual long Image
        {
            get
            {
                // Accessing a property before the control is attached, for example before its
                // handle exists, gives an InvalidActiveXStateException that names the property and
                // whether it was a get or a set.
                if (this.ocx == null)
                {
                    throw new InvalidActiveXStateException("Image", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.Image;
            }

            set
            {
                if (this.ocx == null)
                {
                    throw new InvalidActiveXStateException("Image", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.Image = value;
            }
        }

        /// <summary>
        /// X0 through Y2 are six doubles passed straight through; no range or ordering between them
        /// is enforced here, so any limits are up to the control.
        /// </summary>
        [DispId(2)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual double X0
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new InvalidActiveXStateException("X0", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.X0;
            }

            set
            {
                if (this.ocx == null)
                {
                    throw new InvalidActiveXStateException("X0", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.X0 = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(3)]
        public virtual double Y0
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new InvalidActiveXStateException("Y0", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.Y0;
            }

            set
            {
                if (this.ocx == null)
                {
                    throw new InvalidActiveXStateException("Y0", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.Y0 = value;
            }
        }

        [DispId(4)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual double X1
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new InvalidActiveXStateException("X1", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.X1;
            }

            set
            {
                if (this.ocx == null)
                {
                    throw new InvalidActiveXStateException("X1", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.X1 = value;
            }
        }

        [DispId(5)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual double Y1
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new InvalidActiveXStateException("Y1", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.Y1;
            }

            set
            {
                if (this.ocx == null)
                {
                    throw new InvalidActiveXStateException("Y1", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.Y1 = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(6)]
        public virtual double X2
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new InvalidActiveXStateException("X2", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.X2;
            }

            set
            {
                if (this.ocx == null)
                {
                    throw new InvalidActiveXStateException("X2", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.X2 = value;
            }
        }

        [DispId(7)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual double Y2
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new InvalidActiveXStateException("Y2", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.Y2;
            }

            set
            {
                if (this.ocx == null)
                {
                    throw new InvalidActiveXStateException("Y2", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.Y2 = value;
            }
        }

        /// <summary>
        /// Passed through as an int without bounds checking; an out-of-range value reaches the
        /// control as is.
        /// </summary>
        [DispId(8)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual int PlaneIndex
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new InvalidActiveXStateException("PlaneIndex", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.PlaneIndex;
            }

            set
            {
                if (this.ocx == null)
                {
                    throw new InvalidActiveXStateException("PlaneIndex", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.PlaneIndex = value;
            }
        }

        /// <summary>
        /// Same as PlaneIndex: forwarded unchanged, with no check on zero or negative values.
        /// </summary>
        [DispId(9)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual int Density
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new InvalidActiveXStateException("Density", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.Density;
            }

            set
            {
                if (this.ocx == null)
                {
                    throw new InvalidActiveXStateException("Density", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.Density = value;
            }
        }

        /// <summary>
        /// Entire, AffectOriginX, AffectOriginY and ResetCS are plain bool flags written straight
        /// to the control.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(10)]
        public virtual bool Entire
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new InvalidActiveXStateException("Entire", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.Entire;
            }

            set
            {
                if (this.ocx == null)
                {
                    throw new InvalidActiveXStateException("Entire", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.Entire = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(11)]
        public virtual bool AffectOriginX
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new InvalidActiveXStateException("AffectOriginX", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.AffectOriginX;
            }

            set
            {
                if (this.ocx == null)
                {
                    throw new InvalidActiveXStateException("AffectOriginX", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.AffectOriginX = value;
            }
        }

        [DispId(12)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool AffectOriginY
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new InvalidActiveXStateException("AffectOriginY", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.AffectOriginY;
            }

            set
            {
                if (this.ocx == null)
                {
                    throw new InvalidActiveXStateException("AffectOriginY", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.AffectOriginY = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(13)]
        public virtual bool ResetCS
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new InvalidActiveXStateException("ResetCS", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.ResetCS;
            }

            set
            {
                if (this.ocx == null)
                {
                    throw new InvalidActiveXStateException("ResetCS", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.ResetCS = value;
            }
        }

        /// <summary>
        /// Uses the interop library's enum type, so the value crosses to the control without
        /// conversion.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(14)]
        public virtual CVEDGELib.SearchMode SearchMode
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new InvalidActiveXStateException("SearchMode", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.SearchMode;
            }

            set
            {
                if (this.ocx == null)
                {
                    throw new InvalidActiveXStateException("SearchMode", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.SearchMode = value;
            }
        }

        [DispId(15)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual CVEDGELib.SearchFunction SearchFunction
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new InvalidActiveXStateException("SearchFunction", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.SearchFunction;
            }

            set
            {
                if (this.ocx == null)
                {
                    throw new InvalidActiveXStateException("SearchFunction", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.SearchFunction = value;
            }
        }

        /// <summary>
        /// Threshold1 and Threshold2 are independent doubles; nothing here relates them or keeps
        /// one below the other.
        /// </summary>
        [DispId(16)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual double Threshold1
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new InvalidActiveXStateException("Threshold1", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.Threshold1;
            }

            set
            {
                if (this.ocx == null)
                {
                    throw new InvalidActiveXStateException("Threshold1", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.Threshold1 = value;
            }
        }

        [DispId(17)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual double Threshold2
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new InvalidActiveXStateException("Threshold2", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.Threshold2;
            }

            set
            {
                if (this.ocx == null)
                {
                    throw new InvalidActiveXStateException("Threshold2", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.Threshold2 = value;
            }
        }

        /// <summary>
        /// Polarity1 and Polarity2 use the interop EdgePolarity enum and are forwarded unchanged.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(18)]
        public virtual CVEDGELib.EdgePolarity Polarity1
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new InvalidActiveXStateException("Polarity1", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.Polarity1;
            }

            set
            {
                if (this.ocx == null)
                {
                    throw new InvalidActiveXStateException("Polarity1", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.Polarity1 = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(19)]
        public virtual CVEDGELib.EdgePolarity Polarity2
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new InvalidActiveXStateException("Polarity2", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.Polarity2;
            }

            set
            {
                if (this.ocx == null)
                {
                    throw new InvalidActiveXStateException("Polarity2", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.Polarity2 = value;
            }
        }

        /// <summary>
        /// Read-only here because there is no setter, so only the control changes PX.
        /// </summary>
        [DispId(20)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual double PX
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new InvalidActiveXStateException("PX", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.PX;
            }
        }

        /// <summary>
        /// Read-only like PX, and read from the control on each get rather than cached.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(21)]
        public virtual double PY
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new InvalidActiveXStateException("PY", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.PY;
            }
        }

        /// <summary>
        /// Read-only count reported by the control; this wrapper stores no copy of it.
        /// </summary>
        [DispId(22)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual int EdgeCount
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new InvalidActiveXStateException("EdgeCount", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.EdgeCount;
            }
        }

        /// <summary>
        /// Settable, but not checked against EdgeCount here; whether an index equal to or above the
        /// count is accepted is up to the control.
        /// </summary>
        [DispId(23)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual int EdgeIndex
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new InvalidActiveXStateException("EdgeIndex", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.EdgeIndex;
            }

            set
            {
                if (this.ocx == null)
                {
                    throw new InvalidActiveXStateException("EdgeIndex", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.EdgeIndex = value;
            }
        }

        /// <summary>
        /// Forwarded as an int with no lower or upper bound applied by this wrapper.
        /// </summary>
        [DispId(24)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual int MaxEdgeCount
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new InvalidActiveXStateException("MaxEdgeCount", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.MaxEdgeCount;
            }

            set
            {
                if (this.ocx == null)
                {
                    throw new InvalidActiveXStateException("MaxEdgeCount", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.MaxEdgeCount = value;
            }
        }

        /// <summary>
        /// Read-only double read straight from the control each time it is accessed.
        /// </summary>
        [DispId(25)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual double PQuality
        {
            get
            {
                if (this.ocx == null)
                {
                    throw new InvalidActiveXStateException("PQuality", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.PQuality;
            }
        }

        #endregion

        #region 生成的事件

        /// <summary>
        /// Raised only through RaiseOnImageUpdated, which the multicaster calls when the control
        /// fires ImageUpdated.
        /// </summary>
        public event EventHandler ImageUpdated;

        public event _DCvEdgeEvents_CVCErrorEventHandler CVCError;

        #endregion

        #region 生成的方法

        /// <summary>
        /// Returns the control's bool result unchanged; this wrapper adds no interpretation of true
        /// or false.
        /// </summary>
        public virtual bool Execute()
        {
            if (this.ocx == null)
            {
                throw new InvalidActiveXStateException("Execute", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            bool ret = this.ocx.Execute();
            return ret;
        }

        /// <summary>
        /// Reached directly or through the delegate registered in the constructor; both paths throw
        /// if the control is not attached.
        /// </summary>
        public virtual void AboutBox()
        {
            if (this.ocx == null)
            {
                throw new InvalidActiveXStateException("AboutBox", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.AboutBox();
        }

        #endregion

        #region 生成的用户代码
        /// <summary>
        /// AxHost override that connects the multicaster to the control's _DCvEdgeEvents source
        /// interface through a ConnectionPointCookie.
        /// </summary>
        protected override void CreateSink()
        {
            // Any exception here is swallowed, so a failed connection leaves the control usable,
            // but ImageUpdated and CVCError never fire.
            try
            {
                this.eventMulticaster = new AxCvEdgeEventMulticaster(this);
                this.cookie = new AxHost.ConnectionPointCookie(this.ocx, this.eventMulticaster, typeof(CVEDGELib._DCvEdgeEvents));
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// AxHost override that ends the event connection made in CreateSink.
        /// </summary>
        protected override void DetachSink()
        {
            {
                // Failures while disconnecting, including a null cookie, are caught and ignored so
                // teardown continues.
                try
                {
                    this.cookie.Disconnect();
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// AxHost override that obtains the control's _DCvEdge interface; every forwarding member
        /// depends on the ocx field set here.
        /// </summary>
        protected override void AttachInterfaces()
        {
            // If GetOcx or the cast throws, the exception is swallowed and ocx stays null, so
            // later member calls throw InvalidActiveXStateException.
            try
            {
                this.ocx = (CVEDGELib._DCvEdge)this.GetOcx();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Internal, so only code in this assembly, such as the multicaster, can fire the public
        /// event. The null test skips the call when nobody has subscribed.
        /// </summary>
        internal void RaiseOnImageUpdated(object sender, System.EventArgs e)
        {
            if (ImageUpdated != null)
                ImageUpdated(sender, e);
        }

        /// <summary>
        /// Handlers run synchronously inside the multicaster's CVCError, so any change they make to
        /// e.@continue is visible when control returns there.
        /// </summary>
        internal void RaiseOnCVCError(object sender, _DCvEdgeEvents_CVCErrorEvent e)
        {
            if (CVCError != null)
                CVCError(sender, e);
        }
        #endregion

    }

    /// <summary>
    /// Delegate for CVCError; the argument type is a plain class rather than an EventArgs subclass.
    /// </summary>
    public delegate void _DCvEdgeEvents_CVCErrorEventHandler(object sender, _DCvEdgeEvents_CVCErrorEvent e);
    public class _DCvEdgeEvents_CVCErrorEvent
    {
        public CVEDGELib.ErrorCode errorCode;
        public string errorString;
        /// <summary>
        /// The @ prefix allows the C# keyword continue as a field name; handlers set it to choose
        /// the flag value returned to the control.
        /// </summary>
        public bool @continue;

        /// <summary>
        /// Copies the three values as received from the multicaster; the continue value starts as
        /// the control's own incoming flag.
        /// </summary>
        public _DCvEdgeEvents_CVCErrorEvent(CVEDGELib.ErrorCode errorCode, string errorString, bool @continue)
        {
            this.errorCode = errorCode;
            this.errorString = errorString;
            this.@continue = @continue;
        }
    }
}
