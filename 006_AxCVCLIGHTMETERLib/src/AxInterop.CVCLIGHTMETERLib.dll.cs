/*
 * Wraps an ActiveX control in a Windows Forms control through AxHost, naming the COM class by the
 * CLSID passed to the base constructor. AxHost calls AttachInterfaces to store the COM object in
 * ocx, and then CreateSink to hook up events. Every property and method checks that ocx is set and
 * then forwards to the same member on the COM interface; if ocx is not set, it throws
 * InvalidActiveXStateException. Events travel from COM through the connection point to
 * AxCVCLightMeterEventMulticaster, which packs the arguments into an event object. It then calls
 * RaiseOnCVCError on the wrapper, which runs the handlers subscribed to CVCError.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using CVCLIGHTMETERLib;

namespace AxCVCLIGHTMETERLib;

/// <summary>
/// DefaultEvent makes CVCError the event the forms designer opens by default. The Clsid attribute
/// names the same COM class as the string passed to the base constructor, so the two must stay in
/// step.
/// </summary>
[DefaultEvent("CVCError")]
[AxHost.Clsid("{b958a785-d154-11d2-8593-006008298923}")]
[DesignTimeVisible(true)]
public class AxCVCLightMeter : AxHost
{
	/// <summary>
	/// Stays null until AttachInterfaces casts the hosted object. That method swallows a failed
	/// cast, so ocx can stay null, and then every wrapper member throws
	/// InvalidActiveXStateException instead of a NullReferenceException.
	/// </summary>
	private _DCVCLightMeter ocx;

	/// <summary>
	/// Created in CreateSink and handed to the connection point as the object COM calls back on.
	/// </summary>
	private AxCVCLightMeterEventMulticaster eventMulticaster;

	/// <summary>
	/// Assigned only when CreateSink reaches the ConnectionPointCookie constructor and it succeeds.
	/// DetachSink uses it to stop receiving events, and its try block catches whatever exception
	/// comes up when the cookie was never set.
	/// </summary>
	private ConnectionPointCookie cookie;

	/// <summary>
	/// Holds the combined delegate of all CVCError subscribers. It is null while nobody is
	/// subscribed.
	/// </summary>
	private _DCVCLightMeterEvents_CVCErrorEventHandler cvcErrorHandler;

	/// <summary>
	/// DispId gives the dispatch member number on the COM side. Hidden stops the forms designer
	/// from writing this value into generated code, because reading it needs a live control.
	/// </summary>
	[DispId(1)]
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	public virtual long Image
	{
		get
		{
			// The object cast makes this a plain reference check against null. The exception names
			// both the member and the access kind, so the caller can tell which call was made too
			// early.
			if ((object)ocx == null)
			{
				throw new InvalidActiveXStateException("Image", ActiveXInvokeKind.PropertyGet);
			}
			return ocx.Image;
		}
		set
		{
			if ((object)ocx == null)
			{
				throw new InvalidActiveXStateException("Image", ActiveXInvokeKind.PropertySet);
			}
			ocx.Image = value;
		}
	}

	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	[DispId(2)]
	public virtual int ImageDimension
	{
		get
		{
			if ((object)ocx == null)
			{
				throw new InvalidActiveXStateException("ImageDimension", ActiveXInvokeKind.PropertyGet);
			}
			return ocx.ImageDimension;
		}
		set
		{
			if ((object)ocx == null)
			{
				throw new InvalidActiveXStateException("ImageDimension", ActiveXInvokeKind.PropertySet);
			}
			ocx.ImageDimension = value;
		}
	}

	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	[DispId(3)]
	public virtual int PlaneIndex
	{
		get
		{
			if ((object)ocx == null)
			{
				throw new InvalidActiveXStateException("PlaneIndex", ActiveXInvokeKind.PropertyGet);
			}
			return ocx.PlaneIndex;
		}
		set
		{
			if ((object)ocx == null)
			{
				throw new InvalidActiveXStateException("PlaneIndex", ActiveXInvokeKind.PropertySet);
			}
			ocx.PlaneIndex = value;
		}
	}

	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	[DispId(4)]
	public virtual int ProcessFlag
	{
		get
		{
			if ((object)ocx == null)
			{
				throw new InvalidActiveXStateException("ProcessFlag", ActiveXInvokeKind.PropertyGet);
			}
			return ocx.ProcessFlag;
		}
		set
		{
			if ((object)ocx == null)
			{
				throw new InvalidActiveXStateException("ProcessFlag", ActiveXInvokeKind.PropertySet);
			}
			ocx.ProcessFlag = value;
		}
	}

	/// <summary>
	/// The COM side stores the colour as an unsigned OLE_COLOR, so both accessors convert. For
	/// example, Color.FromArgb(255, 0, 0) is written as 0x000000FF, because OLE_COLOR keeps red in
	/// the low byte, and reading converts it back to a Color.
	/// </summary>
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	[DispId(5)]
	[ComAliasName("System.UInt32")]
	public virtual Color GraphColor
	{
		get
		{
			if ((object)ocx == null)
			{
				throw new InvalidActiveXStateException("GraphColor", ActiveXInvokeKind.PropertyGet);
			}
			return GetColorFromOleColor(ocx.GraphColor);
		}
		set
		{
			if ((object)ocx == null)
			{
				throw new InvalidActiveXStateException("GraphColor", ActiveXInvokeKind.PropertySet);
			}
			// GetOleColorFromColor is the static AxHost helper that turns the Color into the
			// numeric OLE form the property expects.
			ocx.GraphColor = AxHost.GetOleColorFromColor(value);
		}
	}

	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	[DispId(6)]
	public virtual double AreaX0
	{
		get
		{
			if ((object)ocx == null)
			{
				throw new InvalidActiveXStateException("AreaX0", ActiveXInvokeKind.PropertyGet);
			}
			return ocx.AreaX0;
		}
		set
		{
			if ((object)ocx == null)
			{
				throw new InvalidActiveXStateException("AreaX0", ActiveXInvokeKind.PropertySet);
			}
			ocx.AreaX0 = value;
		}
	}

	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	[DispId(7)]
	public virtual double AreaX1
	{
		get
		{
			if ((object)ocx == null)
			{
				throw new InvalidActiveXStateException("AreaX1", ActiveXInvokeKind.PropertyGet);
			}
			return ocx.AreaX1;
		}
		set
		{
			if ((object)ocx == null)
			{
				throw new InvalidActiveXStateException("AreaX1", ActiveXInvokeKind.PropertySet);
			}
			ocx.AreaX1 = value;
		}
	}

	[DispId(8)]
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	public virtual double AreaX2
	{
		get
		{
			if ((object)ocx == null)
			{
				throw new InvalidActiveXStateException("AreaX2", ActiveXInvokeKind.PropertyGet);
			}
			return ocx.AreaX2;
		}
		set
		{
			if ((object)ocx == null)
			{
				throw new InvalidActiveXStateException("AreaX2", ActiveXInvokeKind.PropertySet);
			}
			ocx.AreaX2 = value;
		}
	}

	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	[DispId(9)]
	public virtual double AreaY0
	{
		get
		{
			if ((object)ocx == null)
			{
				throw new InvalidActiveXStateException("AreaY0", ActiveXInvokeKind.PropertyGet);
			}
			return ocx.AreaY0;
		}
		set
		{
			if ((object)ocx == null)
			{
				throw new InvalidActiveXStateException("AreaY0", ActiveXInvokeKind.PropertySet);
			}
			ocx.AreaY0 = value;
		}
	}

	[DispId(10)]
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	public virtual double AreaY1
	{
		get
		{
			if ((object)ocx == null)
			{
				throw new InvalidActiveXStateException("AreaY1", ActiveXInvokeKind.PropertyGet);
			}
			return ocx.AreaY1;
		}
		set
		{
			if ((object)ocx == null)
			{
				throw new InvalidActiveXStateException("AreaY1", ActiveXInvokeKind.PropertySet);
			}
			ocx.AreaY1 = value;
		}
	}

	[DispId(11)]
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	public virtual double AreaY2
	{
		get
		{
			if ((object)ocx == null)
			{
				throw new InvalidActiveXStateException("AreaY2", ActiveXInvokeKind.PropertyGet);
			}
			return ocx.AreaY2;
		}
		set
		{
			if ((object)ocx == null)
			{
				throw new InvalidActiveXStateException("AreaY2", ActiveXInvokeKind.PropertySet);
			}
			ocx.AreaY2 = value;
		}
	}

	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	[DispId(12)]
	public virtual int Density
	{
		get
		{
			if ((object)ocx == null)
			{
				throw new InvalidActiveXStateException("Density", ActiveXInvokeKind.PropertyGet);
			}
			return ocx.Density;
		}
		set
		{
			if ((object)ocx == null)
			{
				throw new InvalidActiveXStateException("Density", ActiveXInvokeKind.PropertySet);
			}
			ocx.Density = value;
		}
	}

	/// <summary>
	/// Read-only on this wrapper: there is no setter, so assigning it does not compile.
	/// </summary>
	[DispId(13)]
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	public virtual long DataBuffer
	{
		get
		{
			if ((object)ocx == null)
			{
				throw new InvalidActiveXStateException("DataBuffer", ActiveXInvokeKind.PropertyGet);
			}
			return ocx.DataBuffer;
		}
	}

	[DispId(14)]
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	public virtual int DataBufferEntries
	{
		get
		{
			if ((object)ocx == null)
			{
				throw new InvalidActiveXStateException("DataBufferEntries", ActiveXInvokeKind.PropertyGet);
			}
			return ocx.DataBufferEntries;
		}
		set
		{
			if ((object)ocx == null)
			{
				throw new InvalidActiveXStateException("DataBufferEntries", ActiveXInvokeKind.PropertySet);
			}
			ocx.DataBufferEntries = value;
		}
	}

	/// <summary>
	/// Read-only, like DataBuffer. The value comes straight from the control each time it is read.
	/// </summary>
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	[DispId(15)]
	public virtual int DataBufferEntrySize
	{
		get
		{
			if ((object)ocx == null)
			{
				throw new InvalidActiveXStateException("DataBufferEntrySize", ActiveXInvokeKind.PropertyGet);
			}
			return ocx.DataBufferEntrySize;
		}
	}

	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	[DispId(16)]
	public virtual int DataType
	{
		get
		{
			if ((object)ocx == null)
			{
				throw new InvalidActiveXStateException("DataType", ActiveXInvokeKind.PropertyGet);
			}
			return ocx.DataType;
		}
		set
		{
			if ((object)ocx == null)
			{
				throw new InvalidActiveXStateException("DataType", ActiveXInvokeKind.PropertySet);
			}
			ocx.DataType = value;
		}
	}

	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	[DispId(17)]
	public virtual double SVTotal
	{
		get
		{
			if ((object)ocx == null)
			{
				throw new InvalidActiveXStateException("SVTotal", ActiveXInvokeKind.PropertyGet);
			}
			return ocx.SVTotal;
		}
		set
		{
			if ((object)ocx == null)
			{
				throw new InvalidActiveXStateException("SVTotal", ActiveXInvokeKind.PropertySet);
			}
			ocx.SVTotal = value;
		}
	}

	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	[DispId(18)]
	public virtual double SVMean
	{
		get
		{
			if ((object)ocx == null)
			{
				throw new InvalidActiveXStateException("SVMean", ActiveXInvokeKind.PropertyGet);
			}
			return ocx.SVMean;
		}
		set
		{
			if ((object)ocx == null)
			{
				throw new InvalidActiveXStateException("SVMean", ActiveXInvokeKind.PropertySet);
			}
			ocx.SVMean = value;
		}
	}

	[DispId(19)]
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	public virtual double SVMode
	{
		get
		{
			if ((object)ocx == null)
			{
				throw new InvalidActiveXStateException("SVMode", ActiveXInvokeKind.PropertyGet);
			}
			return ocx.SVMode;
		}
		set
		{
			if ((object)ocx == null)
			{
				throw new InvalidActiveXStateException("SVMode", ActiveXInvokeKind.PropertySet);
			}
			ocx.SVMode = value;
		}
	}

	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	[DispId(20)]
	public virtual double SVMin
	{
		get
		{
			if ((object)ocx == null)
			{
				throw new InvalidActiveXStateException("SVMin", ActiveXInvokeKind.PropertyGet);
			}
			return ocx.SVMin;
		}
		set
		{
			if ((object)ocx == null)
			{
				throw new InvalidActiveXStateException("SVMin", ActiveXInvokeKind.PropertySet);
			}
			ocx.SVMin = value;
		}
	}

	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	[DispId(21)]
	public virtual double SVMax
	{
		get
		{
			if ((object)ocx == null)
			{
				throw new InvalidActiveXStateException("SVMax", ActiveXInvokeKind.PropertyGet);
			}
			return ocx.SVMax;
		}
		set
		{
			if ((object)ocx == null)
			{
				throw new InvalidActiveXStateException("SVMax", ActiveXInvokeKind.PropertySet);
			}
			ocx.SVMax = value;
		}
	}

	[DispId(22)]
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	public virtual double SVVariance
	{
		get
		{
			if ((object)ocx == null)
			{
				throw new InvalidActiveXStateException("SVVariance", ActiveXInvokeKind.PropertyGet);
			}
			return ocx.SVVariance;
		}
		set
		{
			if ((object)ocx == null)
			{
				throw new InvalidActiveXStateException("SVVariance", ActiveXInvokeKind.PropertySet);
			}
			ocx.SVVariance = value;
		}
	}

	[DispId(23)]
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	public virtual double SVStdDev
	{
		get
		{
			if ((object)ocx == null)
			{
				throw new InvalidActiveXStateException("SVStdDev", ActiveXInvokeKind.PropertyGet);
			}
			return ocx.SVStdDev;
		}
		set
		{
			if ((object)ocx == null)
			{
				throw new InvalidActiveXStateException("SVStdDev", ActiveXInvokeKind.PropertySet);
			}
			ocx.SVStdDev = value;
		}
	}

	/// <summary>
	/// Read-only, returned as a long straight from the COM property.
	/// </summary>
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	[DispId(24)]
	public virtual long DGSList
	{
		get
		{
			if ((object)ocx == null)
			{
				throw new InvalidActiveXStateException("DGSList", ActiveXInvokeKind.PropertyGet);
			}
			return ocx.DGSList;
		}
	}

	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	[DispId(29)]
	public virtual int EntireImage
	{
		get
		{
			if ((object)ocx == null)
			{
				throw new InvalidActiveXStateException("EntireImage", ActiveXInvokeKind.PropertyGet);
			}
			return ocx.EntireImage;
		}
		set
		{
			if ((object)ocx == null)
			{
				throw new InvalidActiveXStateException("EntireImage", ActiveXInvokeKind.PropertySet);
			}
			ocx.EntireImage = value;
		}
	}

	[DispId(30)]
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	public virtual int ResetCS
	{
		get
		{
			if ((object)ocx == null)
			{
				throw new InvalidActiveXStateException("ResetCS", ActiveXInvokeKind.PropertyGet);
			}
			return ocx.ResetCS;
		}
		set
		{
			if ((object)ocx == null)
			{
				throw new InvalidActiveXStateException("ResetCS", ActiveXInvokeKind.PropertySet);
			}
			ocx.ResetCS = value;
		}
	}

	/// <summary>
	/// Both accessors are Synchronized, so they lock the instance and two threads subscribing at
	/// once cannot lose a handler. Delegate.Combine with a null field simply returns the new
	/// handler, and removing the last handler sets the field back to null.
	/// </summary>
	public event _DCVCLightMeterEvents_CVCErrorEventHandler CVCError
	{
		[MethodImpl(MethodImplOptions.Synchronized)]
		add
		{
			cvcErrorHandler = (_DCVCLightMeterEvents_CVCErrorEventHandler)Delegate.Combine(cvcErrorHandler, value);
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		remove
		{
			cvcErrorHandler = (_DCVCLightMeterEvents_CVCErrorEventHandler)Delegate.Remove(cvcErrorHandler, value);
		}
	}

	/// <summary>
	/// The base constructor is given the CLSID that AxHost uses to create the COM object.
	/// SetAboutBoxDelegate registers AboutBox with AxHost as the handler for its about-box command.
	/// </summary>
	public AxCVCLightMeter()
		: base("b958a785-d154-11d2-8593-006008298923")
	{
		SetAboutBoxDelegate(AboutBox);
	}

	/// <summary>
	/// Returns the control's integer result unchanged. Before the call, the wrapper checks only
	/// that ocx is set.
	/// </summary>
	public virtual int Execute()
	{
		if ((object)ocx == null)
		{
			throw new InvalidActiveXStateException("Execute", ActiveXInvokeKind.MethodInvoke);
		}
		return ocx.Execute();
	}

	/// <summary>
	/// Passes lIndex through untouched and returns the control's double result. No range check is
	/// made on this side.
	/// </summary>
	public virtual double GetStopWatch(int lIndex)
	{
		if ((object)ocx == null)
		{
			throw new InvalidActiveXStateException("GetStopWatch", ActiveXInvokeKind.MethodInvoke);
		}
		return ocx.GetStopWatch(lIndex);
	}

	/// <summary>
	/// Both limits go to the control as given. Their order and inclusiveness are not checked here.
	/// </summary>
	public virtual double GetSVPixelInLimits(double dLowerLimit, double dUpperLimit)
	{
		if ((object)ocx == null)
		{
			throw new InvalidActiveXStateException("GetSVPixelInLimits", ActiveXInvokeKind.MethodInvoke);
		}
		return ocx.GetSVPixelInLimits(dLowerLimit, dUpperLimit);
	}

	/// <summary>
	/// lEntryIndex is forwarded without bounds checking, so any range rule belongs to the control.
	/// </summary>
	public virtual double GetSingleHistogramEntry(int lEntryIndex)
	{
		if ((object)ocx == null)
		{
			throw new InvalidActiveXStateException("GetSingleHistogramEntry", ActiveXInvokeKind.MethodInvoke);
		}
		return ocx.GetSingleHistogramEntry(lEntryIndex);
	}

	/// <summary>
	/// The control writes its answer back through the ref argument, and the integer return value is
	/// passed back separately.
	/// </summary>
	public virtual int GetDLLHandle(ref long plDllHandle)
	{
		if ((object)ocx == null)
		{
			throw new InvalidActiveXStateException("GetDLLHandle", ActiveXInvokeKind.MethodInvoke);
		}
		return ocx.GetDLLHandle(ref plDllHandle);
	}

	/// <summary>
	/// Also registered in the constructor as the AxHost about-box delegate. Like the other members,
	/// it throws if the control has not been attached yet.
	/// </summary>
	public virtual void AboutBox()
	{
		if ((object)ocx == null)
		{
			throw new InvalidActiveXStateException("AboutBox", ActiveXInvokeKind.MethodInvoke);
		}
		ocx.AboutBox();
	}

	/// <summary>
	/// AxHost calls this after the control exists. The ConnectionPointCookie looks up the
	/// connection point for _DCVCLightMeterEvents on ocx and registers the multicaster with it. Any
	/// failure is swallowed, so the control still loads, but CVCError will then never fire.
	/// </summary>
	protected override void CreateSink()
	{
		try
		{
			eventMulticaster = new AxCVCLightMeterEventMulticaster(this);
			cookie = new ConnectionPointCookie(ocx, eventMulticaster, typeof(_DCVCLightMeterEvents));
		}
		catch (Exception)
		{
		}
	}

	/// <summary>
	/// AxHost calls this when the control is torn down. Disconnecting the cookie stops the COM
	/// object from calling the multicaster.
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
	/// GetOcx returns the underlying COM object, and casting it to _DCVCLightMeter gives typed
	/// access for all forwarding members. If the cast throws, the exception is swallowed and ocx
	/// stays null.
	/// </summary>
	protected override void AttachInterfaces()
	{
		try
		{
			ocx = (_DCVCLightMeter)GetOcx();
		}
		catch (Exception)
		{
		}
	}

	/// <summary>
	/// Called only by the multicaster. Copying the field to a local first means a handler removed
	/// on another thread, between the null check and the call, cannot cause a null invocation.
	/// </summary>
	internal void RaiseOnCVCError(object sender, _DCVCLightMeterEvents_CVCErrorEvent e)
	{
		_DCVCLightMeterEvents_CVCErrorEventHandler dCVCErrorEventHandler = cvcErrorHandler;
		if (dCVCErrorEventHandler != null)
		{
			dCVCErrorEventHandler(sender, e);
		}
	}
}
/// <summary>
/// Carries the event arguments as public fields rather than deriving from EventArgs. The
/// constructor copies the two values exactly as COM supplied them.
/// </summary>
public class _DCVCLightMeterEvents_CVCErrorEvent
{
	public int errorCode;

	public string errorString;

	public _DCVCLightMeterEvents_CVCErrorEvent(int errorCode, string errorString)
	{
		this.errorCode = errorCode;
		this.errorString = errorString;
	}
}
/// <summary>
/// ClassInterfaceType.None keeps COM from getting a generated class interface, so callers see only
/// the implemented _DCVCLightMeterEvents interface.
/// </summary>
[ClassInterface(ClassInterfaceType.None)]
public class AxCVCLightMeterEventMulticaster : _DCVCLightMeterEvents
{
	/// <summary>
	/// The wrapper that events are forwarded to. It is set once in the constructor and never
	/// changed.
	/// </summary>
	private AxCVCLightMeter parent;

	public AxCVCLightMeterEventMulticaster(AxCVCLightMeter parent)
	{
		this.parent = parent;
	}

	/// <summary>
	/// COM calls this when the control raises its error event. Passing parent as the sender means
	/// subscribers see the wrapper control instead of this multicaster.
	/// </summary>
	public virtual void CVCError(int errorCode, string errorString)
	{
		_DCVCLightMeterEvents_CVCErrorEvent e = new _DCVCLightMeterEvents_CVCErrorEvent(errorCode, errorString);
		parent.RaiseOnCVCError(parent, e);
	}
}
/// <summary>
/// Signature every CVCError subscriber must match. The sender is the AxCVCLightMeter instance, and
/// e holds the error code and text.
/// </summary>
public delegate void _DCVCLightMeterEvents_CVCErrorEventHandler(object sender, _DCVCLightMeterEvents_CVCErrorEvent e);
