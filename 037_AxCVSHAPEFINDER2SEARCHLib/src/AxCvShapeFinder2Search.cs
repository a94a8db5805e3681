/*
 * Hosts an ActiveX shape-search control in Windows Forms through AxHost and passes its properties,
 * methods and events across the COM boundary. AttachInterfaces stores the control's dispatch
 * interface in ocx. Every forwarding property and method checks that field first and throws
 * InvalidActiveXStateException while it is null. CreateSink connects an
 * AxCvShapeFinder2SearchEventMulticaster to the control's event interface, and DetachSink breaks
 * that link. COM callbacks reach the multicaster, which wraps their arguments and calls the host's
 * Raise methods, and those invoke the .NET subscribers; for CVCError, the continue flag a handler
 * sets is written back to the control.
 */
namespace AxCVSHAPEFINDER2SEARCHLib
{
	using System;
	using System.Runtime.InteropServices;
	using System.Runtime.CompilerServices;
	using System.ComponentModel;
	using System.Windows.Forms;
	
	
	/// <summary>
	/// The Forms designer wires ImageUpdated by default. The CLSID here is the same one passed to
	/// the base constructor, so the attribute and the instantiated COM class agree.
	/// </summary>
	[DefaultEvent("ImageUpdated")]
	[DesignTimeVisibleAttribute(true)]
	[AxHost.ClsidAttribute("{c8735067-7744-45c1-b219-e5aa80150682}")]
	public class AxCvShapeFinder2Search:AxHost
	{
		/// <summary>
		/// Stays null until AttachInterfaces casts the hosted object successfully; until then each
		/// forwarding member below throws instead of calling into COM.
		/// </summary>
		private CVSHAPEFINDER2SEARCHLib._DCvShapeFinder2Search ocx = null;
        /// <summary>
        /// Created in CreateSink with a back reference to this control, so COM callbacks can be
        /// routed to this instance's subscribers.
        /// </summary>
        private AxCvShapeFinder2SearchEventMulticaster eventMulticaster;
        /// <summary>
        /// Returned when the multicaster is advised to the control's connection point; DetachSink
        /// calls Disconnect on this cookie to end event delivery.
        /// </summary>
        private AxHost.ConnectionPointCookie cookie;
		
		/// <summary>
		/// Shows the control's own about box; the constructor registers this method as the AxHost
		/// about-box delegate, so the host's about request also ends up here.
		/// </summary>
		public virtual void AboutBox()
		{
			if ((ocx == null))
			{
				throw new AxHost.InvalidActiveXStateException("AboutBox", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			this.ocx.AboutBox();
		}
		
		
		/// <summary>
		/// The base constructor receives the CLSID string that selects which COM class AxHost
		/// creates for this wrapper.
		/// </summary>
		public AxCvShapeFinder2Search():base("c8735067-7744-45c1-b219-e5aa80150682")
		{
			SetAboutBoxDelegate(new AboutBoxDelegate(AboutBox));
		}


        /// <summary>
        /// Reads ocx, so it must run after AttachInterfaces has stored the interface; the sink is
        /// attached to that object, not created independently.
        /// </summary>
        protected override void CreateSink()
		{

            try
            {
                //Create an instance of the client class that implements
                //the event interface and advise it to the COM component.
                this.eventMulticaster = new AxCvShapeFinder2SearchEventMulticaster(this);
                // Advising the multicaster on the connection point for the event interface makes
                // the control call the multicaster's ImageUpdated and CVCError methods; the cookie
                // remembers this link for Disconnect.
                this.cookie = new AxHost.ConnectionPointCookie(this.ocx, this.eventMulticaster, typeof(CVSHAPEFINDER2SEARCHLib._DCvShapeFinder2SearchEvents));

            }
            catch (System.Exception e)
            {
            }
		}
		
		/// <summary>
		/// Disconnecting through the cookie stops the control from calling the multicaster, so no
		/// further events reach this wrapper's subscribers.
		/// </summary>
		protected override void DetachSink()
		{

            try
            {
                //Detach the event interface from the COM component
                this.cookie.Disconnect();
            }
            catch (System.Exception e)
            {
            }
		}

        protected override void AttachInterfaces() 
        {
            try 
            {
                // GetOcx returns the hosted COM object; if the cast to the dispatch interface
                // throws, the exception is caught and ocx remains null, so later member calls
                // raise InvalidActiveXStateException.
                this.ocx = ((CVSHAPEFINDER2SEARCHLib._DCvShapeFinder2Search)(this.GetOcx()));
            }
            catch (System.Exception e) 
            {
            }
        }
		
		/// <summary>
		/// Hidden serialization keeps the designer from writing this value into generated
		/// initialization code, so it is only set at run time; DispId matches the member's dispatch
		/// id on the COM interface. The value is a 64-bit long passed through unchanged.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DispId(1)]
		public virtual long Image
		{
			get
			{
				if ((ocx == null))
				{
					throw new AxHost.InvalidActiveXStateException("Image", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return this.ocx.Image;
			}
			set
			{
				if ((ocx == null))
				{
					throw new AxHost.InvalidActiveXStateException("Image", AxHost.ActiveXInvokeKind.PropertySet);
				}
				this.ocx.Image = value;
			}
		}
		
		/// <summary>
		/// Passed straight through like the other settable properties; the wrapper applies no range
		/// check, so invalid indexes are handled only by the control.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DispId(2)]
		public virtual int PlaneIndex
		{
			get
			{
				if ((ocx == null))
				{
					throw new AxHost.InvalidActiveXStateException("PlaneIndex", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return this.ocx.PlaneIndex;
			}
			set
			{
				if ((ocx == null))
				{
					throw new AxHost.InvalidActiveXStateException("PlaneIndex", AxHost.ActiveXInvokeKind.PropertySet);
				}
				this.ocx.PlaneIndex = value;
			}
		}
		
		/// <summary>
		/// X0, Y0, X1 and Y1 are four independent doubles forwarded unchanged; nothing here
		/// enforces X0 below X1 or Y0 below Y1, so any ordering rule belongs to the control.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DispId(3)]
		public virtual double X0
		{
			get
			{
				if ((ocx == null))
				{
					throw new AxHost.InvalidActiveXStateException("X0", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return this.ocx.X0;
			}
			set
			{
				if ((ocx == null))
				{
					throw new AxHost.InvalidActiveXStateException("X0", AxHost.ActiveXInvokeKind.PropertySet);
				}
				this.ocx.X0 = value;
			}
		}
		
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DispId(4)]
		public virtual double Y0
		{
			get
			{
				if ((ocx == null))
				{
					throw new AxHost.InvalidActiveXStateException("Y0", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return this.ocx.Y0;
			}
			set
			{
				if ((ocx == null))
				{
					throw new AxHost.InvalidActiveXStateException("Y0", AxHost.ActiveXInvokeKind.PropertySet);
				}
				this.ocx.Y0 = value;
			}
		}
		
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DispId(5)]
		public virtual double X1
		{
			get
			{
				if ((ocx == null))
				{
					throw new AxHost.InvalidActiveXStateException("X1", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return this.ocx.X1;
			}
			set
			{
				if ((ocx == null))
				{
					throw new AxHost.InvalidActiveXStateException("X1", AxHost.ActiveXInvokeKind.PropertySet);
				}
				this.ocx.X1 = value;
			}
		}
		
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DispId(6)]
		public virtual double Y1
		{
			get
			{
				if ((ocx == null))
				{
					throw new AxHost.InvalidActiveXStateException("Y1", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return this.ocx.Y1;
			}
			set
			{
				if ((ocx == null))
				{
					throw new AxHost.InvalidActiveXStateException("Y1", AxHost.ActiveXInvokeKind.PropertySet);
				}
				this.ocx.Y1 = value;
			}
		}
		
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DispId(7)]
		public virtual bool Entire
		{
			get
			{
				if ((ocx == null))
				{
					throw new AxHost.InvalidActiveXStateException("Entire", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return this.ocx.Entire;
			}
			set
			{
				if ((ocx == null))
				{
					throw new AxHost.InvalidActiveXStateException("Entire", AxHost.ActiveXInvokeKind.PropertySet);
				}
				this.ocx.Entire = value;
			}
		}
		
		/// <summary>
		/// The string goes to the control as given, including null or empty values; the wrapper
		/// does not inspect it.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DispId(8)]
		public virtual string ClfName
		{
			get
			{
				if ((ocx == null))
				{
					throw new AxHost.InvalidActiveXStateException("ClfName", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return this.ocx.ClfName;
			}
			set
			{
				if ((ocx == null))
				{
					throw new AxHost.InvalidActiveXStateException("ClfName", AxHost.ActiveXInvokeKind.PropertySet);
				}
				this.ocx.ClfName = value;
			}
		}
		
		/// <summary>
		/// MaxObjectCount, RelativeThreshold, MinimumThreshold and Locality are plain int
		/// pass-throughs; zero or negative values reach the control without any check here.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DispId(9)]
		public virtual int MaxObjectCount
		{
			get
			{
				if ((ocx == null))
				{
					throw new AxHost.InvalidActiveXStateException("MaxObjectCount", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return this.ocx.MaxObjectCount;
			}
			set
			{
				if ((ocx == null))
				{
					throw new AxHost.InvalidActiveXStateException("MaxObjectCount", AxHost.ActiveXInvokeKind.PropertySet);
				}
				this.ocx.MaxObjectCount = value;
			}
		}
		
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DispId(10)]
		public virtual int RelativeThreshold
		{
			get
			{
				if ((ocx == null))
				{
					throw new AxHost.InvalidActiveXStateException("RelativeThreshold", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return this.ocx.RelativeThreshold;
			}
			set
			{
				if ((ocx == null))
				{
					throw new AxHost.InvalidActiveXStateException("RelativeThreshold", AxHost.ActiveXInvokeKind.PropertySet);
				}
				this.ocx.RelativeThreshold = value;
			}
		}
		
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DispId(11)]
		public virtual int MinimumThreshold
		{
			get
			{
				if ((ocx == null))
				{
					throw new AxHost.InvalidActiveXStateException("MinimumThreshold", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return this.ocx.MinimumThreshold;
			}
			set
			{
				if ((ocx == null))
				{
					throw new AxHost.InvalidActiveXStateException("MinimumThreshold", AxHost.ActiveXInvokeKind.PropertySet);
				}
				this.ocx.MinimumThreshold = value;
			}
		}
		
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DispId(12)]
		public virtual int Locality
		{
			get
			{
				if ((ocx == null))
				{
					throw new AxHost.InvalidActiveXStateException("Locality", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return this.ocx.Locality;
			}
			set
			{
				if ((ocx == null))
				{
					throw new AxHost.InvalidActiveXStateException("Locality", AxHost.ActiveXInvokeKind.PropertySet);
				}
				this.ocx.Locality = value;
			}
		}
		
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DispId(13)]
		public virtual CVSHAPEFINDER2SEARCHLib.PrecisionBooster PrecisionBooster
		{
			get
			{
				if ((ocx == null))
				{
					throw new AxHost.InvalidActiveXStateException("PrecisionBooster", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return this.ocx.PrecisionBooster;
			}
			set
			{
				if ((ocx == null))
				{
					throw new AxHost.InvalidActiveXStateException("PrecisionBooster", AxHost.ActiveXInvokeKind.PropertySet);
				}
				this.ocx.PrecisionBooster = value;
			}
		}
		
		/// <summary>
		/// Another 64-bit long pass-through like Image; the wrapper does not interpret its value.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DispId(14)]
		public virtual long CLF
		{
			get
			{
				if ((ocx == null))
				{
					throw new AxHost.InvalidActiveXStateException("CLF", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return this.ocx.CLF;
			}
			set
			{
				if ((ocx == null))
				{
					throw new AxHost.InvalidActiveXStateException("CLF", AxHost.ActiveXInvokeKind.PropertySet);
				}
				this.ocx.CLF = value;
			}
		}
		
		/// <summary>
		/// Read-only: there is no setter, so PX, PY, PQuality, PAngle, PScale and ObjectCount can
		/// only be read from the control, and assigning them does not compile.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DispId(15)]
		public virtual double PX
		{
			get
			{
				if ((ocx == null))
				{
					throw new AxHost.InvalidActiveXStateException("PX", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return this.ocx.PX;
			}
		}
		
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DispId(16)]
		public virtual double PY
		{
			get
			{
				if ((ocx == null))
				{
					throw new AxHost.InvalidActiveXStateException("PY", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return this.ocx.PY;
			}
		}
		
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DispId(17)]
		public virtual double PQuality
		{
			get
			{
				if ((ocx == null))
				{
					throw new AxHost.InvalidActiveXStateException("PQuality", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return this.ocx.PQuality;
			}
		}
		
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DispId(18)]
		public virtual double PAngle
		{
			get
			{
				if ((ocx == null))
				{
					throw new AxHost.InvalidActiveXStateException("PAngle", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return this.ocx.PAngle;
			}
		}
		
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DispId(19)]
		public virtual double PScale
		{
			get
			{
				if ((ocx == null))
				{
					throw new AxHost.InvalidActiveXStateException("PScale", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return this.ocx.PScale;
			}
		}
		
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DispId(20)]
		public virtual int ObjectCount
		{
			get
			{
				if ((ocx == null))
				{
					throw new AxHost.InvalidActiveXStateException("ObjectCount", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return this.ocx.ObjectCount;
			}
		}
		
		/// <summary>
		/// Unlike ObjectCount, this index can be written; the wrapper does not compare it with
		/// ObjectCount, so an out-of-range value is passed on for the control to handle.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DispId(21)]
		public virtual int ObjectIndex
		{
			get
			{
				if ((ocx == null))
				{
					throw new AxHost.InvalidActiveXStateException("ObjectIndex", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return this.ocx.ObjectIndex;
			}
			set
			{
				if ((ocx == null))
				{
					throw new AxHost.InvalidActiveXStateException("ObjectIndex", AxHost.ActiveXInvokeKind.PropertySet);
				}
				this.ocx.ObjectIndex = value;
			}
		}
		
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DispId(22)]
		public virtual bool AffectMatrix
		{
			get
			{
				if ((ocx == null))
				{
					throw new AxHost.InvalidActiveXStateException("AffectMatrix", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return this.ocx.AffectMatrix;
			}
			set
			{
				if ((ocx == null))
				{
					throw new AxHost.InvalidActiveXStateException("AffectMatrix", AxHost.ActiveXInvokeKind.PropertySet);
				}
				this.ocx.AffectMatrix = value;
			}
		}
		
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DispId(23)]
		public virtual bool AffectOrigin
		{
			get
			{
				if ((ocx == null))
				{
					throw new AxHost.InvalidActiveXStateException("AffectOrigin", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return this.ocx.AffectOrigin;
			}
			set
			{
				if ((ocx == null))
				{
					throw new AxHost.InvalidActiveXStateException("AffectOrigin", AxHost.ActiveXInvokeKind.PropertySet);
				}
				this.ocx.AffectOrigin = value;
			}
		}
		
		/// <summary>
		/// ResetCS, AffectOrigin and AffectMatrix are bool pass-throughs with the same
		/// attached-state check as every other property.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DispId(24)]
		public virtual bool ResetCS
		{
			get
			{
				if ((ocx == null))
				{
					throw new AxHost.InvalidActiveXStateException("ResetCS", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return this.ocx.ResetCS;
			}
			set
			{
				if ((ocx == null))
				{
					throw new AxHost.InvalidActiveXStateException("ResetCS", AxHost.ActiveXInvokeKind.PropertySet);
				}
				this.ocx.ResetCS = value;
			}
		}
		
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DispId(25)]
		public virtual int BoosterMinQuality
		{
			get
			{
				if ((ocx == null))
				{
					throw new AxHost.InvalidActiveXStateException("BoosterMinQuality", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return this.ocx.BoosterMinQuality;
			}
			set
			{
				if ((ocx == null))
				{
					throw new AxHost.InvalidActiveXStateException("BoosterMinQuality", AxHost.ActiveXInvokeKind.PropertySet);
				}
				this.ocx.BoosterMinQuality = value;
			}
		}
		
		/// <summary>
		/// Calls the control's Execute and returns its bool result unchanged; the only check added
		/// here is that the control is attached.
		/// </summary>
		public virtual bool Execute()
		{
			if ((ocx == null))
			{
				throw new AxHost.InvalidActiveXStateException("Execute", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			bool result = this.ocx.Execute();
			return result;
		}
		
		/// <summary>
		/// The filename reaches the control exactly as given; null, empty or missing paths get no
		/// special handling in the wrapper.
		/// </summary>
		public virtual bool LoadClassifier(string filename)
		{
			if ((ocx == null))
			{
				throw new AxHost.InvalidActiveXStateException("LoadClassifier", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			bool result = this.ocx.LoadClassifier(filename);
			return result;
		}
		
		/// <summary>
		/// Same attached-state guard as LoadClassifier; whatever the control returns is passed back
		/// unchanged.
		/// </summary>
		public virtual bool LoadClassifierByDialog()
		{
			if ((ocx == null))
			{
				throw new AxHost.InvalidActiveXStateException("LoadClassifierByDialog", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			bool result = this.ocx.LoadClassifierByDialog();
			return result;
		}
		
		/// <summary>
		/// The backing delegates are null while no handler is subscribed, which is why each Raise
		/// method tests for null before invoking.
		/// </summary>
		private EventHandler EventOnImageUpdated;
		
		private _DCvShapeFinder2SearchEvents_CVCErrorEventHandler EventOnCVCError;
		
		/// <summary>
		/// Called by the multicaster when the control fires ImageUpdated; the sender it receives is
		/// this host control, so handlers see the wrapper as the source.
		/// </summary>
		internal void RaiseOnImageUpdated(object sender, System.EventArgs e)
		{
			if ((EventOnImageUpdated != null))
			{
				EventOnImageUpdated(sender, e);
			}
		}
		
		/// <summary>
		/// The event object passed to handlers is the same instance the multicaster reads
		/// afterwards, so a handler's change to its continue field is seen there.
		/// </summary>
		internal void RaiseOnCVCError(object sender, _DCvShapeFinder2SearchEvents_CVCErrorEvent e)
		{
			if ((EventOnCVCError != null))
			{
				EventOnCVCError(sender, e);
			}
		}
		
		public event EventHandler ImageUpdated
		{
			// Synchronized locks on this instance, so concurrent add and remove calls on the same
			// control run one at a time and no handler is lost between the read and the write.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				// Combine with a null first argument returns the new handler itself, so the first
				// subscription simply sets the field.
				EventOnImageUpdated = ((EventHandler)System.Delegate.Combine(EventOnImageUpdated, value));
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				// Removing the last handler returns null, and the Raise method then treats the
				// event as having no subscribers.
				EventOnImageUpdated = ((System.EventHandler)(System.Delegate.Remove(EventOnImageUpdated, value)));
			}
		}
		
		public event _DCvShapeFinder2SearchEvents_CVCErrorEventHandler CVCError
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				// Same Combine pattern as ImageUpdated, typed to the CVCError delegate.
				EventOnCVCError = ((_DCvShapeFinder2SearchEvents_CVCErrorEventHandler)(System.Delegate.Combine(EventOnCVCError, value)));
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				// Same Remove pattern; removing a handler that was never added leaves the list
				// unchanged.
				EventOnCVCError = ((_DCvShapeFinder2SearchEvents_CVCErrorEventHandler)(System.Delegate.Remove(EventOnCVCError, value)));
			}
		}
    }



    /// <summary>
    /// Carries the arguments of one CVCError callback; its fields are public and mutable so that
    /// handlers can change continue before the multicaster reads it back.
    /// </summary>
    public class _DCvShapeFinder2SearchEvents_CVCErrorEvent
    {
        
        public CVSHAPEFINDER2SEARCHLib.ErrorCode errorCode;

        public System.String errorString;

        /// <summary>
        /// The @ prefix is needed because continue is a C# keyword; the field starts with the value
        /// the control passed in.
        /// </summary>
        public bool @continue;

        public _DCvShapeFinder2SearchEvents_CVCErrorEvent(CVSHAPEFINDER2SEARCHLib.ErrorCode errorCode, System.String errorString, bool @continue)
        {
            this.errorCode = errorCode;
            this.errorString = errorString;
            this.@continue = @continue;
        }
    }
    /// <summary>
    ///This class contains the event-handler methods that the container must 
    ///implement.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class AxCvShapeFinder2SearchEventMulticaster : CVSHAPEFINDER2SEARCHLib._DCvShapeFinder2SearchEvents
    {

        /// <summary>
        /// Set once in the constructor; every callback is forwarded to this parent's Raise methods.
        /// </summary>
        private AxCvShapeFinder2Search parent;


        /// <summary>
        ///The constructor assigns the parent container to an internal variable.
        /// </summary>
        public AxCvShapeFinder2SearchEventMulticaster(AxCvShapeFinder2Search parent)
        {
            this.parent = parent;
        }


        /// <summary>
        ///Forwards the notification that the event-handler method was called
        ///to the container.
        /// </summary>
        public virtual void ImageUpdated()
        {
            // A new EventArgs is created for each callback, and the parent, not the multicaster,
            // is passed as sender.
            System.EventArgs e = new System.EventArgs();
            this.parent.RaiseOnImageUpdated(this.parent, e);
            return;
        }
        
        /// <summary>
        /// The ref parameter carries the control's continue flag both in and out. Example: the
        /// control passes true, a handler sets e.@continue to false, and the assignment below
        /// writes false back for the control to read. With no subscribers the flag comes back
        /// unchanged.
        /// </summary>
        public virtual void CVCError(CVSHAPEFINDER2SEARCHLib.ErrorCode errorCode, System.String errorString, ref bool @continue)
        {
            _DCvShapeFinder2SearchEvents_CVCErrorEvent e = new _DCvShapeFinder2SearchEvents_CVCErrorEvent(errorCode, errorString, @continue);
            this.parent.RaiseOnCVCError(this.parent, e);
            // Without this copy a handler's choice would stay inside the event object and never
            // reach the control.
            @continue = e.@continue;
            return;
        }
    }


    /// <summary>
    /// The sender is the host control, and e exposes errorCode, errorString and the writable
    /// continue flag.
    /// </summary>
    public delegate void _DCvShapeFinder2SearchEvents_CVCErrorEventHandler(object sender, _DCvShapeFinder2SearchEvents_CVCErrorEvent e);
}
