/*
 * Wraps a COM image arithmetic control so .NET code can drive it by dispatch id. The FArithmetic
 * interface and FArithmeticClass forward property reads and writes and method calls such as
 * Execute to the COM object. Events flow the other way. On the first subscription, the event
 * provider asks the object's connection point container for a connection point. It then advises
 * one sink helper per handler, and each helper forwards COM callbacks to its stored delegate. Add
 * and remove share the helper list and connection point under a lock on the provider.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace FArithmeticLib
{

	/// <summary>
	/// FArithmeticClass 类的包装器
	/// </summary>

	[ComImport]
	[CoClass(typeof(FArithmeticClass))]
	[Guid("02C49285-35A5-45CE-84A2-13E79EF593B2")]
	public interface FArithmetic : _DFArithmetic, _DFArithmeticEvents_Event
	{
	}

	/// <summary>
	/// FArithmeticClass
	/// </summary>

	[ClassInterface(ClassInterfaceType.None)]
	[ComSourceInterfaces("FArithmeticLib._DFArithmeticEvents\0\0")]
	[Guid("33959115-A2CA-4F02-94D0-83C4B8C1632F")]
	[TypeLibType(TypeLibTypeFlags.FCanCreate | TypeLibTypeFlags.FControl)]
	[ComImport]
	public class FArithmeticClass : _DFArithmetic, FArithmetic, _DFArithmeticEvents_Event
	{
		/// <summary>
		/// These DispIds must match those in _DFArithmetic, because dispatch resolves members by
		/// id. Properties use ids 1 to 12 plus 17 and 18, while 13 to 16 belong to the methods.
		/// </summary>
		[DispId(1)]
		public virtual extern long ImageIn1 { get; set; }
		[DispId(2)]
		public virtual extern long ImageIn2 { get; set; }
		[DispId(3)]
		public virtual extern bool Entire { get; set; }
		[DispId(4)]
		public virtual extern double X0 { get; set; }
		[DispId(5)]
		public virtual extern double Y0 { get; set; }
		[DispId(6)]
		public virtual extern double X1 { get; set; }
		[DispId(7)]
		public virtual extern double Y1 { get; set; }
		/// <summary>
		/// ImageOut has no setter, so its value can only be read back from the COM object.
		/// </summary>
		[DispId(8)]
		public virtual extern long ImageOut { get; }
		[DispId(9)]
		public virtual extern double ConstR { get; set; }
		[DispId(10)]
		public virtual extern double ConstG { get; set; }
		[DispId(11)]
		public virtual extern double ConstB { get; set; }
		/// <summary>
		/// Operation crosses to the COM object as the underlying integer of TArithmeticOperation.
		/// </summary>
		[DispId(12)]
		public virtual extern TArithmeticOperation Operation { get; set; }
		[DispId(17)]
		public virtual extern bool ScaleResults { get; set; }
		[DispId(18)]
		public virtual extern int UpShift { get; set; }
		/// <summary>
		/// These events have no C# body; the runtime supplies their add and remove through the
		/// source interface named in ComSourceInterfaces.
		/// </summary>
		public virtual extern event _DFArithmeticEvents_ImageUpdatedEventHandler ImageUpdated;
		public virtual extern event _DFArithmeticEvents_CVCErrorEventHandler CVCError;

		[DispId(13)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]

		public virtual extern bool Execute();

		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		[DispId(14)]

		public virtual extern void SwapImage1Image2();

		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		[DispId(15)]

		public virtual extern void UseImageOutAsImage1();

		[DispId(16)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]

		public virtual extern void UseImageOutAsImage2();

	}

	/// <summary> 
	/// DispatchInterface _DFArithmetic 的包装器类
	/// </summary>

	[ComImport]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	[TypeLibType(TypeLibTypeFlags.FDispatchable)]
	[Guid("DE8B95A2-C24F-4731-90FF-CC9214F7DC61")]
	public interface _DFArithmetic
	{
		/// <summary>
		/// The class mirrors these ids. Changing an id on one side but not the other would route a
		/// call to a different COM member.
		/// </summary>
		[DispId(1)]
		long ImageIn1 { get; set; }
		[DispId(2)]
		long ImageIn2 { get; set; }
		[DispId(3)]
		bool Entire { get; set; }
		[DispId(4)]
		double X0 { get; set; }
		[DispId(5)]
		double Y0 { get; set; }
		[DispId(6)]
		double X1 { get; set; }
		[DispId(7)]
		double Y1 { get; set; }
		[DispId(8)]
		long ImageOut { get; }
		[DispId(9)]
		double ConstR { get; set; }
		[DispId(10)]
		double ConstG { get; set; }
		[DispId(11)]
		double ConstB { get; set; }
		[DispId(12)]
		TArithmeticOperation Operation { get; set; }
		[DispId(17)]
		bool ScaleResults { get; set; }
		[DispId(18)]
		int UpShift { get; set; }


		[DispId(13)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		bool Execute();

		[DispId(14)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]

		void SwapImage1Image2();

		[DispId(15)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void UseImageOutAsImage1();

		[DispId(16)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]

		void UseImageOutAsImage2();

	}

	/// <summary>
	/// No explicit values are given, so members count up from 0 in order: CVC_E_OK is 0,
	/// CVC_E_ERROR is 1 and CVC_E_PARAMETER is 2. Inserting or reordering a member shifts every
	/// later code received by CVCError.
	/// </summary>
	public enum ErrorCode
	{
		CVC_E_OK,
		CVC_E_ERROR,
		CVC_E_PARAMETER,
		CVC_E_FILEIO,
		CVC_E_TIMEOUT,
		CVC_E_MEMORY,
		CVC_E_INVALIDPLANE,
		CVC_E_UNSUPPORTEDDATATYPE,
		CVC_E_INVALIDCAMERAPORT,
		CVC_E_BOARDSELECT,
		CVC_E_INVALIDTRIGGERMODE,
		CVC_E_PROPERTYREAD,
		CVC_E_PROPERTYWRITE,
		CVC_E_INVALIDPORT,
		CVC_E_PORTREAD,
		CVC_E_PORTWRITE,
		CVC_E_NOIMAGE,
		CVC_E_NOINTERFACE,
		CVC_E_BUSY,
		CVC_E_NOTSUPPORTED,
		CVC_E_GRABABORTED,
		CVC_E_NOPIXELLIST,
		CVC_E_NOTENOUGHDATA,
		CVC_E_NOTRANSFORMATION,
		CVC_E_LINEAR_ONLY,
		CVC_E_DIVISIONBYZERO,
		CVC_E_INVALIDDIMENSION,
		CVC_E_INVALIDCOLORMODEL,
		CVC_E_INVALIDDATATYPE,
		CVC_E_WRONGOBJECT,
		CVC_E_NOTREADY,
		CVC_E_NOANGLE,
		CVC_E_NOVECTOR2D,
		CVC_E_NOLINE2D,
		CVC_E_VECTOR2D_ZERO_LENGTH,
		CVC_E_VECTORS_IDENTICAL,
		CVC_E_LINE2D_VERTICAL,
		CVC_E_LINE2D_HORIZONTAL,
		CVC_E_NOARGUMENT,
		CVC_E_LINE2D_UNDEFINED,
		CVC_E_NOINTERSECTION,
		CVC_E_NOCLIPPING,
		CVC_E_NOTENOUGHLINES,
		CVC_E_OVERFLOW,
		CVC_E_NOCIRCLE,
		CVC_E_ACCESS,
		CVC_E_NOTPRESENT,
		CVC_E_UNSUPPORTEDFEATURE
	}

	/// <summary>
	/// Values are explicit from 0 to 21, so reordering members does not change the integer sent
	/// through Operation.
	/// </summary>
	public enum TArithmeticOperation
	{
		OP_ADD_IMAGES = 0,
		OP_MULTIPLY_IMAGES = 1,
		OP_SUBTRACT_IMAGES = 2,
		OP_DIVIDE_IMAGES = 3,
		OP_SUBTRACT_IMAGES_ABS = 4,
		OP_AND_IMAGES = 5,
		OP_OR_IMAGES = 6,
		OP_XOR_IMAGES = 7,
		OP_ADD_IMAGE_CONST = 8,
		OP_MULTIPLY_IMAGE_CONST = 9,
		OP_SUBTRACT_IMAGE_CONST = 10,
		OP_DIVIDE_IMAGE_CONST = 11,
		OP_SUBTRACT_IMAGE_CONST_ABS = 12,
		OP_AND_IMAGE_CONST = 13,
		OP_OR_IMAGE_CONST = 14,
		OP_XOR_IMAGE_CONST = 15,
		OP_UPSHIFT_IMAGE_CONST = 16,
		OP_DOWNSHIFT_IMAGE_CONST = 17,
		OP_ABS_IMAGE = 18,
		OP_SQUARE_IMAGE = 19,
		OP_SQUAREROOT_IMAGE = 20,
		OP_NEGATE_IMAGE = 21
	}


	/// <summary> 
	/// DispatchInterface _DFArithmeticEvents 的包装器类
	/// </summary>

	[Guid("44EE04AB-1E38-4B4B-879E-58D2DD385415")]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	[TypeLibType(TypeLibTypeFlags.FDispatchable)]
	[ComImport]
	public interface _DFArithmeticEvents
	{
		/// <summary>
		/// These ids choose which method of the sink helper the COM object calls when it raises a
		/// callback.
		/// </summary>
		[DispId(1)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		void ImageUpdated();

		[DispId(2)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]

		void CVCError(FArithmeticLib.ErrorCode ErrorNumber,
			[MarshalAs(UnmanagedType.BStr)] string ErrorString,
			ref bool Continue);

	}

	/// <summary>
	///事件接口 _DFArithmeticEvents 的事件包装器类
	/// </summary>
	[ClassInterface(ClassInterfaceType.None)]
	[TypeLibType(TypeLibTypeFlags.FHidden)]
	public sealed class _DFArithmeticEvents_SinkHelper : _DFArithmeticEvents
	{
		/// <summary>
		/// Advise returns this cookie, and remove passes it to Unadvise, so it must keep the value
		/// it received.
		/// </summary>
		public int m_dwCookie;

		/// <summary>
		/// Delegate definitions
		/// </summary>
		public _DFArithmeticEvents_ImageUpdatedEventHandler
			m_ImageUpdatedDelegate;
		/// <summary>
		/// A helper carries only one of the two delegates and the other stays null. Remove relies
		/// on this to tell ImageUpdated sinks from CVCError sinks.
		/// </summary>
		public _DFArithmeticEvents_CVCErrorEventHandler
			m_CVCErrorDelegate;

		internal _DFArithmeticEvents_SinkHelper()
		{
			m_dwCookie = 0;
			m_ImageUpdatedDelegate = null;
			m_CVCErrorDelegate = null;
		}

		/// <summary>
		/// 事件包装器的实现
		/// </summary>

		public void ImageUpdated()
		{
			// A helper made for CVCError has this delegate null, so it drops the callback.
			if (m_ImageUpdatedDelegate != null)
				m_ImageUpdatedDelegate();

		}
		public void CVCError(FArithmeticLib.ErrorCode ErrorNumber,
								 string ErrorString,
								 ref bool Continue)
		{
			// Continue is forwarded by reference, so a value the handler assigns goes back to the
			// COM caller.
			if (m_CVCErrorDelegate != null)
				m_CVCErrorDelegate(ErrorNumber,
									   ErrorString, ref Continue);

		}
	}
	/// <summary>
	/// Proper connection point.
	/// </summary>
	internal sealed partial class _DFArithmeticEvents_EventProvider :
			   _DFArithmeticEvents_Event, IDisposable
	{
		/// <summary>
		/// The constructor sets this, and Init uses it to look up the connection point.
		/// </summary>
		private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;
		/// <summary>
		/// Holds one sink helper per add. It is null before the first add and becomes null again
		/// after the last remove.
		/// </summary>
		private System.Collections.ArrayList m_aEventSinkHelpers;
		/// <summary>
		/// Null means no subscription is active; add checks this to decide whether Init must run.
		/// </summary>
		private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;

		/// <summary>
		/// Init
		/// </summary>
		private void Init()
		{
			System.Runtime.InteropServices.ComTypes.IConnectionPoint tmpConnectionPoint = null;
			// The byte order follows the Guid(byte[]) constructor; FindConnectionPoint is asked
			// for the interface with this id.
			Guid tmpIID = new Guid(new byte[] {
				0xAB, 0x04, 0xEE, 0x44, 0x38, 0x1E, 0x4B, 0x4B, 0x87,
				0x9E, 0x58, 0xD2, 0xDD, 0x38, 0x54, 0x15
			});
			// If the object offers no such connection point, the COM call fails here, before any
			// sink is advised.
			m_ConnectionPointContainer.FindConnectionPoint(
				ref tmpIID, out tmpConnectionPoint
			);
			m_ConnectionPoint = (System.Runtime.InteropServices.ComTypes
				.IConnectionPoint)tmpConnectionPoint;
			// Each Init creates a fresh list, so a round that was fully released starts empty.
			m_aEventSinkHelpers = new System.Collections.ArrayList();
		}
		/// <summary>
		/// 事件包装器的实现
		/// </summary>

		public event _DFArithmeticEvents_ImageUpdatedEventHandler ImageUpdated
		{
			add
			{
				// Locking on the provider serializes add and remove for both events, which share
				// the list and the connection point.
				System.Threading.Monitor.Enter(this);
				try
				{
					if (m_ConnectionPoint == null)
					{
						// Runs on the first subscription, and again on the first add after the
						// last remove reset the connection point to null.
						Init();
					}
					_DFArithmeticEvents_SinkHelper eventSinkHelper =
												  new _DFArithmeticEvents_SinkHelper();
					//Add a sink.
					int cookie = 0;
					// Each handler gets its own helper and its own Advise. Adding the same
					// delegate twice creates two helpers with two cookies.
					m_ConnectionPoint.Advise(eventSinkHelper, out cookie);
					eventSinkHelper.m_dwCookie = cookie;
					eventSinkHelper.m_ImageUpdatedDelegate = value;
					m_aEventSinkHelpers.Add(eventSinkHelper);
				}
				finally
				{
					System.Threading.Monitor.Exit(this);
				}

			}
			remove
			{
				System.Threading.Monitor.Enter(this);
				try
				{
					//Find the right helper so that we can unadvise the CP.
					if (null != m_aEventSinkHelpers)
					{
						// Count is read before removal. If it was 1, the list is empty once this
						// helper goes.
						int nCount = m_aEventSinkHelpers.Count;
						for (int i = 0; i < nCount; i++)
						{
							_DFArithmeticEvents_SinkHelper
								 sinkHelper = (_DFArithmeticEvents_SinkHelper)m_aEventSinkHelpers[i];
							// Matches the first helper holding an equal delegate. Removing a
							// handler that was never added changes nothing.
							if ((null != sinkHelper.m_ImageUpdatedDelegate)
								&& (sinkHelper.m_ImageUpdatedDelegate.Equals
								(value)))
							{
								m_aEventSinkHelpers.RemoveAt(i);
								m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
								// nCount includes helpers of both events, so the connection point
								// is released only with the very last helper. For example, with
								// one ImageUpdated and one CVCError handler, removing ImageUpdated
								// sees nCount 2 and keeps the connection.
								if (nCount <= 1)
								{
									System.Runtime.InteropServices.
										Marshal.ReleaseComObject
										(m_ConnectionPoint);
									m_ConnectionPoint = null;
									m_aEventSinkHelpers = null;
								}
								// The break matters because RemoveAt shifted the later items and
								// nCount is now stale. It also limits each remove to one
								// subscription, so a delegate added twice needs two removes.
								break;
							}
						}
					}
				}
				finally
				{
					System.Threading.Monitor.Exit(this);
				}
			}
		}

		/// <summary>
		/// Works like ImageUpdated, differing only in which delegate field of the helper is set and
		/// compared.
		/// </summary>
		public event _DFArithmeticEvents_CVCErrorEventHandler CVCError
		{
			add
			{
				System.Threading.Monitor.Enter(this);
				try
				{
					if (m_ConnectionPoint == null)
					{
						Init();
					}
					_DFArithmeticEvents_SinkHelper eventSinkHelper =
												  new _DFArithmeticEvents_SinkHelper();
					//Add a sink.
					int cookie = 0;
					m_ConnectionPoint.Advise(eventSinkHelper, out cookie);
					eventSinkHelper.m_dwCookie = cookie;
					eventSinkHelper.m_CVCErrorDelegate = value;
					m_aEventSinkHelpers.Add(eventSinkHelper);
				}
				finally
				{
					System.Threading.Monitor.Exit(this);
				}

			}
			remove
			{
				System.Threading.Monitor.Enter(this);
				try
				{
					//Find the right helper so that we can unadvise the CP.
					if (null != m_aEventSinkHelpers)
					{
						int nCount = m_aEventSinkHelpers.Count;
						for (int i = 0; i < nCount; i++)
						{
							_DFArithmeticEvents_SinkHelper
								 sinkHelper = (_DFArithmeticEvents_SinkHelper)m_aEventSinkHelpers[i];
							// Helpers created for ImageUpdated have this field null and are
							// skipped.
							if ((null != sinkHelper.m_CVCErrorDelegate)
								&& (sinkHelper.m_CVCErrorDelegate.Equals
								(value)))
							{
								m_aEventSinkHelpers.RemoveAt(i);
								m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
								// As in ImageUpdated, the count covers both kinds of helper, so
								// the connection point is released only when the list held just
								// this one.
								if (nCount <= 1)
								{
									System.Runtime.InteropServices.
										Marshal.ReleaseComObject
										(m_ConnectionPoint);
									m_ConnectionPoint = null;
									m_aEventSinkHelpers = null;
								}
								break;
							}
						}
					}
				}
				finally
				{
					System.Threading.Monitor.Exit(this);
				}
			}
		}

		// We need the container to handle lazy initialization.
		public _DFArithmeticEvents_EventProvider(object container)
		{
			// The cast throws InvalidCastException if the object does not implement
			// IConnectionPointContainer. No COM call is made until the first add.
			m_ConnectionPointContainer =
				(System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)container;
		}
		public void Dispose()
		{
			ReleaseSinks();
			GC.SuppressFinalize(this);
		}
	}

	/// <summary>
	///用于 _DFArithmeticEvents 的事件处理程序
	/// </summary>

	[ComVisible(false)]
	public delegate void _DFArithmeticEvents_CVCErrorEventHandler(FArithmeticLib.ErrorCode ErrorNumber, [MarshalAs(UnmanagedType.BStr)] string ErrorString, ref bool Continue);

	/// <summary>
	///用于 _DFArithmeticEvents 的事件处理程序
	/// </summary>

	[ComVisible(false)]
	public delegate void _DFArithmeticEvents_ImageUpdatedEventHandler();
}
