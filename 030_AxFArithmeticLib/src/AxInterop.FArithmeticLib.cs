/*
 * Wraps an ActiveX control, identified by the class id in the attributes, as a Windows Forms
 * control so that its properties, methods and events can be used from .NET. Every property and
 * method forwards to the COM interface held in ocx, and throws InvalidActiveXStateException while
 * that interface has not been obtained. Events run the other way: the control calls the
 * multicaster through a connection point, the multicaster calls the RaiseOn methods, and those
 * invoke the delegates that subscribers added. In the CVCError event, a continue flag passes from
 * the control to the handlers and back, so a handler's change reaches the control.
 */
namespace AxFArithmeticLib
{

	using System;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Runtime.InteropServices;
	using System.Runtime.CompilerServices;

	[DefaultEvent("ImageUpdated")]
	[DesignTimeVisible(true)]
	[AxHost.Clsid("{33959115-a2ca-4f02-94d0-83c4b8c1632f}")]
	public class AxFArithmetic : AxHost
	{
		/// <summary>
		/// Stays null until AttachInterfaces casts the hosted object successfully; each member
		/// checks it before forwarding.
		/// </summary>
		private FArithmeticLib._DFArithmetic ocx;
		private AxFArithmeticEventMulticaster eventMulticaster;
		/// <summary>
		/// Links the multicaster to the control's event connection point. DetachSink breaks this
		/// link through Disconnect.
		/// </summary>
		private AxHost.ConnectionPointCookie cookie;
		/// <summary>
		/// The backing delegates for the two events are null while nothing is subscribed, which the
		/// RaiseOn methods check for.
		/// </summary>
		private EventHandler imageUpdatedHandler;
		private _DFArithmeticEvents_CVCErrorEventHandler cvcErrorHandler;

		/// <summary>
		/// The base class receives the same class id as the Clsid attribute, written without
		/// braces.
		/// </summary>
		public AxFArithmetic() : base("33959115-a2ca-4f02-94d0-83c4b8c1632f")
		{
		}

		/// <summary>
		/// Hidden keeps the designer from writing this value into generated code, so the value
		/// lives only in the running control.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DispId(1)]
		virtual public long ImageIn1
		{
			get
			{
				if (ocx == null)
					throw new AxHost.InvalidActiveXStateException("ImageIn1", AxHost.ActiveXInvokeKind.PropertyGet);
				return ocx.ImageIn1;
			}
			set
			{
				if (ocx == null)
					throw new AxHost.InvalidActiveXStateException("ImageIn1", AxHost.ActiveXInvokeKind.PropertySet);
				ocx.ImageIn1 = value;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DispId(2)]
		virtual public long ImageIn2
		{
			get
			{
				if (ocx == null)
					throw new AxHost.InvalidActiveXStateException("ImageIn2", AxHost.ActiveXInvokeKind.PropertyGet);
				return ocx.ImageIn2;
			}
			set
			{
				if (ocx == null)
					throw new AxHost.InvalidActiveXStateException("ImageIn2", AxHost.ActiveXInvokeKind.PropertySet);
				ocx.ImageIn2 = value;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DispId(3)]
		virtual public bool Entire
		{
			get
			{
				if (ocx == null)
					throw new AxHost.InvalidActiveXStateException("Entire", AxHost.ActiveXInvokeKind.PropertyGet);
				return ocx.Entire;
			}
			set
			{
				if (ocx == null)
					throw new AxHost.InvalidActiveXStateException("Entire", AxHost.ActiveXInvokeKind.PropertySet);
				ocx.Entire = value;
			}
		}

		[DispId(4)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		virtual public double X0
		{
			get
			{
				if (ocx == null)
					throw new AxHost.InvalidActiveXStateException("X0", AxHost.ActiveXInvokeKind.PropertyGet);
				return ocx.X0;
			}
			set
			{
				if (ocx == null)
					throw new AxHost.InvalidActiveXStateException("X0", AxHost.ActiveXInvokeKind.PropertySet);
				ocx.X0 = value;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DispId(5)]
		virtual public double Y0
		{
			get
			{
				if (ocx == null)
					throw new AxHost.InvalidActiveXStateException("Y0", AxHost.ActiveXInvokeKind.PropertyGet);
				return ocx.Y0;
			}
			set
			{
				if (ocx == null)
					throw new AxHost.InvalidActiveXStateException("Y0", AxHost.ActiveXInvokeKind.PropertySet);
				ocx.Y0 = value;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DispId(6)]
		virtual public double X1
		{
			get
			{
				if (ocx == null)
					throw new AxHost.InvalidActiveXStateException("X1", AxHost.ActiveXInvokeKind.PropertyGet);
				return ocx.X1;
			}
			set
			{
				if (ocx == null)
					throw new AxHost.InvalidActiveXStateException("X1", AxHost.ActiveXInvokeKind.PropertySet);
				ocx.X1 = value;
			}
		}

		[DispId(7)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		virtual public double Y1
		{
			get
			{
				if (ocx == null)
					throw new AxHost.InvalidActiveXStateException("Y1", AxHost.ActiveXInvokeKind.PropertyGet);
				return ocx.Y1;
			}
			set
			{
				if (ocx == null)
					throw new AxHost.InvalidActiveXStateException("Y1", AxHost.ActiveXInvokeKind.PropertySet);
				ocx.Y1 = value;
			}
		}

		/// <summary>
		/// Read-only here: there is no setter, so a caller can only read the value that the control
		/// reports.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DispId(8)]
		virtual public long ImageOut
		{
			get
			{
				if (ocx == null)
					throw new AxHost.InvalidActiveXStateException("ImageOut", AxHost.ActiveXInvokeKind.PropertyGet);
				return ocx.ImageOut;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DispId(9)]
		virtual public double ConstR
		{
			get
			{
				if (ocx == null)
					throw new AxHost.InvalidActiveXStateException("ConstR", AxHost.ActiveXInvokeKind.PropertyGet);
				return ocx.ConstR;
			}
			set
			{
				if (ocx == null)
					throw new AxHost.InvalidActiveXStateException("ConstR", AxHost.ActiveXInvokeKind.PropertySet);
				ocx.ConstR = value;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DispId(10)]
		virtual public double ConstG
		{
			get
			{
				if (ocx == null)
					throw new AxHost.InvalidActiveXStateException("ConstG", AxHost.ActiveXInvokeKind.PropertyGet);
				return ocx.ConstG;
			}
			set
			{
				if (ocx == null)
					throw new AxHost.InvalidActiveXStateException("ConstG", AxHost.ActiveXInvokeKind.PropertySet);
				ocx.ConstG = value;
			}
		}

		[DispId(11)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		virtual public double ConstB
		{
			get
			{
				if (ocx == null)
					throw new AxHost.InvalidActiveXStateException("ConstB", AxHost.ActiveXInvokeKind.PropertyGet);
				return ocx.ConstB;
			}
			set
			{
				if (ocx == null)
					throw new AxHost.InvalidActiveXStateException("ConstB", AxHost.ActiveXInvokeKind.PropertySet);
				ocx.ConstB = value;
			}
		}

		/// <summary>
		/// Uses the library's own enumeration, so any value in that type is passed to the control
		/// unchanged.
		/// </summary>
		[DispId(12)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		virtual public FArithmeticLib.TArithmeticOperation Operation
		{
			get
			{
				if (ocx == null)
					throw new AxHost.InvalidActiveXStateException("Operation", AxHost.ActiveXInvokeKind.PropertyGet);
				return ocx.Operation;
			}
			set
			{
				if (ocx == null)
					throw new AxHost.InvalidActiveXStateException("Operation", AxHost.ActiveXInvokeKind.PropertySet);
				ocx.Operation = value;
			}
		}

		[DispId(17)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		virtual public bool ScaleResults
		{
			get
			{
				if (ocx == null)
					throw new AxHost.InvalidActiveXStateException("ScaleResults", AxHost.ActiveXInvokeKind.PropertyGet);
				return ocx.ScaleResults;
			}
			set
			{
				if (ocx == null)
					throw new AxHost.InvalidActiveXStateException("ScaleResults", AxHost.ActiveXInvokeKind.PropertySet);
				ocx.ScaleResults = value;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DispId(18)]
		virtual public int UpShift
		{
			get
			{
				if (ocx == null)
					throw new AxHost.InvalidActiveXStateException("UpShift", AxHost.ActiveXInvokeKind.PropertyGet);
				return ocx.UpShift;
			}
			set
			{
				if (ocx == null)
					throw new AxHost.InvalidActiveXStateException("UpShift", AxHost.ActiveXInvokeKind.PropertySet);
				ocx.UpShift = value;
			}
		}

		/// <summary>
		/// Synchronized add and remove lock on the instance, so subscriptions from different
		/// threads do not overwrite each other's combined delegate.
		/// </summary>
		public event EventHandler ImageUpdated
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { imageUpdatedHandler += value; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { imageUpdatedHandler -= value; }
		}

		public event _DFArithmeticEvents_CVCErrorEventHandler CVCError
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { cvcErrorHandler += value; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { cvcErrorHandler -= value; }
		}

		/// <summary>
		/// Returns whatever boolean the control reports. Any failure details arrive through
		/// CVCError rather than through this return value.
		/// </summary>
		virtual public bool Execute()
		{
			if (ocx == null)
				throw new AxHost.InvalidActiveXStateException("Execute", AxHost.ActiveXInvokeKind.MethodInvoke);
			bool result = ocx.Execute();
			return result;
		}

		virtual public void SwapImage1Image2()
		{
			if (ocx == null)
				throw new AxHost.InvalidActiveXStateException("SwapImage1Image2", AxHost.ActiveXInvokeKind.MethodInvoke);
			ocx.SwapImage1Image2();
		}

		virtual public void UseImageOutAsImage1()
		{
			if (ocx == null)
				throw new AxHost.InvalidActiveXStateException("UseImageOutAsImage1", AxHost.ActiveXInvokeKind.MethodInvoke);
			ocx.UseImageOutAsImage1();
		}

		virtual public void UseImageOutAsImage2()
		{
			if (ocx == null)
				throw new AxHost.InvalidActiveXStateException("UseImageOutAsImage2", AxHost.ActiveXInvokeKind.MethodInvoke);
			ocx.UseImageOutAsImage2();
		}

		/// <summary>
		/// Runs after ocx is needed, because the cookie connects to ocx. Any exception is
		/// swallowed: the cookie then stays unset and neither event is ever raised.
		/// </summary>
		protected override void CreateSink()
		{
			try
			{
				eventMulticaster = new AxFArithmeticEventMulticaster(this);
				cookie = new AxHost.ConnectionPointCookie(ocx, eventMulticaster, typeof(FArithmeticLib._DFArithmeticEvents));
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// If CreateSink failed, cookie is null, and the exception from calling Disconnect on it is
		/// caught here as well.
		/// </summary>
		protected override void DetachSink()
		{
			try
			{
				cookie.Disconnect();
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// A failed cast is swallowed and leaves ocx null. After that, every property and method
		/// throws InvalidActiveXStateException instead of a COM error.
		/// </summary>
		protected override void AttachInterfaces()
		{
			try
			{
				ocx = (FArithmeticLib._DFArithmetic)GetOcx();
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// With no subscribers, the event is dropped silently. The sender passed in is the host
		/// control, not the multicaster.
		/// </summary>
		internal void RaiseOnImageUpdated(object sender, EventArgs e)
		{
			if (imageUpdatedHandler != null)
				imageUpdatedHandler(sender, e);
		}

		internal void RaiseOnCVCError(object sender, _DFArithmeticEvents_CVCErrorEvent e)
		{
			if (cvcErrorHandler != null)
				cvcErrorHandler(sender, e);
		}
	}

	/// <summary>
	/// With ClassInterfaceType.None, COM sees only the implemented event interface and no generated
	/// class interface.
	/// </summary>
	[ClassInterface(ClassInterfaceType.None)]
	public class AxFArithmeticEventMulticaster : FArithmeticLib._DFArithmeticEvents
	{
		/// <summary>
		/// Back-reference used to route each callback into the owning control's RaiseOn methods.
		/// </summary>
		AxFArithmetic parent;

		public AxFArithmeticEventMulticaster(AxFArithmetic parent)
		{
			this.parent = parent;
		}

		/// <summary>
		/// Each notification gets a new, empty EventArgs, since the event carries no data.
		/// </summary>
		virtual public void ImageUpdated()
		{
			System.EventArgs e = new System.EventArgs();
			parent.RaiseOnImageUpdated(parent, e);
		}

		/// <summary>
		/// The ref flag is copied into a mutable event object, the handlers may change e.@continue,
		/// and the final value is written back to the control. For example, if the control passes
		/// true and a handler sets false, the control receives false. With several handlers, the
		/// last one to write the flag decides. With no handlers, the flag returns unchanged.
		/// </summary>
		virtual public void CVCError(FArithmeticLib.ErrorCode errorNumber, string errorString, ref Boolean @continue)
		{
			_DFArithmeticEvents_CVCErrorEvent e = new _DFArithmeticEvents_CVCErrorEvent(errorNumber, errorString, @continue);
			parent.RaiseOnCVCError(parent, e);
			@continue = e.@continue;
		}

	}

	/// <summary>
	/// Handler signature for CVCError. Handlers read and change the fields of the event object
	/// rather than a return value.
	/// </summary>
	public delegate void _DFArithmeticEvents_CVCErrorEventHandler(object sender, _DFArithmeticEvents_CVCErrorEvent e);

	/// <summary>
	/// Public mutable fields let handlers change the event data in place. The multicaster reads the
	/// object back after the handlers have run.
	/// </summary>
	public class _DFArithmeticEvents_CVCErrorEvent
	{
		public FArithmeticLib.ErrorCode errorNumber;
		public string errorString;
		/// <summary>
		/// Escaped with @ because continue is a C# keyword. It is the only field whose change is
		/// passed back to the control.
		/// </summary>
		public Boolean @continue;

		public _DFArithmeticEvents_CVCErrorEvent(FArithmeticLib.ErrorCode errorNumber, string errorString, Boolean @continue)
		{
			this.errorNumber = errorNumber;
			this.errorString = errorString;
			this.@continue = @continue;
		}
	}
}
