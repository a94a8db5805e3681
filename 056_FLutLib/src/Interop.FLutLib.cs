/*
 * Declares managed COM interop types for a dispatch-only lookup-table component and connects its
 * outgoing events to .NET delegates. FLutClass has no managed bodies: each property and method is
 * routed to the COM object by its DispId. _DFLutEvents_EventProvider turns each event subscription
 * into a connection-point Advise call with its own _DFLutEvents_SinkHelper, which receives the COM
 * callbacks and relays them to the one delegate it holds. The provider looks up the connection
 * point lazily on the first add, shares it and its helper list between both events, and releases
 * both when a remove takes out the last helper.
 */
namespace FLutLib {
	using System;

	[System.Runtime.InteropServices.ComImportAttribute()]
	[System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
	[System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
	[System.Runtime.InteropServices.GuidAttribute("25AB3167-EB5A-4538-B75E-1291E630B017")]
	public interface _DFLut {
		[System.Runtime.InteropServices.DispIdAttribute(1)]
		long ImageIn { get; set; }
		[System.Runtime.InteropServices.DispIdAttribute(2)]
		long ImageOut { get; }
		[System.Runtime.InteropServices.DispIdAttribute(3)]
		int Entire { get; set; }
		[System.Runtime.InteropServices.DispIdAttribute(4)]
		TLUTMethod LUTMethod { get; set; }
		[System.Runtime.InteropServices.DispIdAttribute(5)]
		int LUTIndex { get; set; }
		[System.Runtime.InteropServices.DispIdAttribute(6)]
		int NumLUTEntries { get; set; }
		[System.Runtime.InteropServices.DispIdAttribute(7)]
		int LUTValue { get; set; }
		[System.Runtime.InteropServices.DispIdAttribute(8)]
		int LUTLevel { get; set; }
		[System.Runtime.InteropServices.DispIdAttribute(11)]
		int Index { get; set; }
		[System.Runtime.InteropServices.DispIdAttribute(12)]
		double X0 { get; set; }
		[System.Runtime.InteropServices.DispIdAttribute(13)]
		double Y0 { get; set; }
		[System.Runtime.InteropServices.DispIdAttribute(14)]
		double X1 { get; set; }
		[System.Runtime.InteropServices.DispIdAttribute(15)]
		double Y1 { get; set; }

		
		[System.Runtime.InteropServices.DispIdAttribute(9)]
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		void ResetLUT();
		
		[System.Runtime.InteropServices.DispIdAttribute(10)]
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		void SortLUT();
		
		[System.Runtime.InteropServices.DispIdAttribute(16)]
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		bool Execute();
	}
	
	[System.Runtime.InteropServices.ComImportAttribute()]
	[System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FCanCreate | System.Runtime.InteropServices.TypeLibTypeFlags.FControl)]
	[System.Runtime.InteropServices.GuidAttribute("36010C43-B6FD-473A-91FF-C6BC7E6A3C8E")]
	[System.Runtime.InteropServices.ComSourceInterfacesAttribute("FLutLib._DFLutEvents\0\0")]
	[System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
	public class FLutClass : _DFLut, FLut, _DFLutEvents_Event {
		/// <summary>
		/// These DispIds repeat those of _DFLut, so a call through the class or through the
		/// interface reaches the same dispatch member.
		/// </summary>
		[System.Runtime.InteropServices.DispIdAttribute(1)]
		public virtual extern long ImageIn { get; set; }
		[System.Runtime.InteropServices.DispIdAttribute(2)]
		public virtual extern long ImageOut { get; }
		[System.Runtime.InteropServices.DispIdAttribute(3)]
		public virtual extern int Entire { get; set; }
		[System.Runtime.InteropServices.DispIdAttribute(4)]
		public virtual extern TLUTMethod LUTMethod { get; set; }
		[System.Runtime.InteropServices.DispIdAttribute(5)]
		public virtual extern int LUTIndex { get; set; }
		[System.Runtime.InteropServices.DispIdAttribute(6)]
		public virtual extern int NumLUTEntries { get; set; }
		[System.Runtime.InteropServices.DispIdAttribute(7)]
		public virtual extern int LUTValue { get; set; }
		[System.Runtime.InteropServices.DispIdAttribute(8)]
		public virtual extern int LUTLevel { get; set; }
		[System.Runtime.InteropServices.DispIdAttribute(11)]
		public virtual extern int Index { get; set; }
		[System.Runtime.InteropServices.DispIdAttribute(12)]
		public virtual extern double X0 { get; set; }
		[System.Runtime.InteropServices.DispIdAttribute(13)]
		public virtual extern double Y0 { get; set; }
		[System.Runtime.InteropServices.DispIdAttribute(14)]
		public virtual extern double X1 { get; set; }
		[System.Runtime.InteropServices.DispIdAttribute(15)]
		public virtual extern double Y1 { get; set; }
		/// <summary>
		/// Subscribing to these extern events is handled by the runtime, not by managed code in
		/// this class.
		/// </summary>
		public virtual extern event _DFLutEvents_ImageUpdatedEventHandler ImageUpdated;
		public virtual extern event _DFLutEvents_CVCErrorEventHandler CVCError;

		
		[System.Runtime.InteropServices.DispIdAttribute(9)]
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		public virtual extern void ResetLUT();
		
		[System.Runtime.InteropServices.DispIdAttribute(10)]
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		public virtual extern void SortLUT();
		
		[System.Runtime.InteropServices.DispIdAttribute(16)]
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		public virtual extern bool Execute();
	}
	
	/// <summary>
	/// Type of the LUTMethod property. The values are explicit, so the integer sent through DispId
	/// 4 stays the same even if the members are reordered.
	/// </summary>
	public enum TLUTMethod {
		
		LUT_Array8Bit = 0,
		
		LUT_Generic = 1,
		
		LUT_Linear = 2,
		
		LUT_Cubic = 3,
	}
	
	/// <summary>
	/// Values are explicit and contiguous from 0 to 47, with CVC_E_OK as zero.
	/// </summary>
	public enum ErrorCode {
		
		CVC_E_OK = 0,
		
		CVC_E_ERROR = 1,
		
		CVC_E_PARAMETER = 2,
		
		CVC_E_FILEIO = 3,
		
		CVC_E_TIMEOUT = 4,
		
		CVC_E_MEMORY = 5,
		
		CVC_E_INVALIDPLANE = 6,
		
		CVC_E_UNSUPPORTEDDATATYPE = 7,
		
		CVC_E_INVALIDCAMERAPORT = 8,
		
		CVC_E_BOARDSELECT = 9,
		
		CVC_E_INVALIDTRIGGERMODE = 10,
		
		CVC_E_PROPERTYREAD = 11,
		
		CVC_E_PROPERTYWRITE = 12,
		
		CVC_E_INVALIDPORT = 13,
		
		CVC_E_PORTREAD = 14,
		
		CVC_E_PORTWRITE = 15,
		
		CVC_E_NOIMAGE = 16,
		
		CVC_E_NOINTERFACE = 17,
		
		CVC_E_BUSY = 18,
		
		CVC_E_NOTSUPPORTED = 19,
		
		CVC_E_GRABABORTED = 20,
		
		CVC_E_NOPIXELLIST = 21,
		
		CVC_E_NOTENOUGHDATA = 22,
		
		CVC_E_NOTRANSFORMATION = 23,
		
		CVC_E_LINEAR_ONLY = 24,
		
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
		
		CVC_E_OVERFLOW = 43,
		
		CVC_E_NOCIRCLE = 44,
		
		CVC_E_ACCESS = 45,
		
		CVC_E_NOTPRESENT = 46,
		
		CVC_E_UNSUPPORTEDFEATURE = 47,
	}
	
	/// <summary>
	/// ComVisible(false) keeps these delegates on the managed side only; COM never sees them.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public delegate void _DFLutEvents_ImageUpdatedEventHandler();
	
	/// <summary>
	/// ErrorString is marshaled as a BSTR. Continue is passed by ref, so a value a handler assigns
	/// flows back to the COM caller.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public delegate void _DFLutEvents_CVCErrorEventHandler(int ErrorCode, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string ErrorString, ref bool Continue);
	
	/// <summary>
	/// Outgoing interface that the component calls. _DFLutEvents_SinkHelper implements it and is
	/// the object passed to Advise.
	/// </summary>
	[System.Runtime.InteropServices.ComImportAttribute()]
	[System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
	[System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
	[System.Runtime.InteropServices.GuidAttribute("69DBCDBC-A8DF-46C6-B3D1-81B56BE0D9B0")]
	public interface _DFLutEvents {
		
		[System.Runtime.InteropServices.DispIdAttribute(1)]
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		void ImageUpdated();
		
		[System.Runtime.InteropServices.DispIdAttribute(2)]
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		void CVCError(int ErrorCode, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string ErrorString, ref bool Continue);
	}

	[System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
	[System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
	public sealed class _DFLutEvents_SinkHelper : _DFLutEvents {
		
		public _DFLutEvents_ImageUpdatedEventHandler m_ImageUpdatedDelegate;
		
		public _DFLutEvents_CVCErrorEventHandler m_CVCErrorDelegate;
		
		/// <summary>
		/// Cookie returned by Advise and later passed to Unadvise. It stays 0 until Advise returns.
		/// </summary>
		public int m_dwCookie;
		
		internal _DFLutEvents_SinkHelper() {
			m_dwCookie = 0;
			m_ImageUpdatedDelegate = null;
			m_CVCErrorDelegate = null;
		}
		
		/// <summary>
		/// A helper holds only one delegate. A helper registered for CVCError therefore also
		/// receives ImageUpdated callbacks, and this null check makes it ignore them.
		/// </summary>
		public void ImageUpdated() {
			if ((m_ImageUpdatedDelegate != null)) {
				m_ImageUpdatedDelegate();
			}
		}
		
		/// <summary>
		/// shouldContinue is passed through by ref so the handler's assignment reaches the COM
		/// caller. With no delegate, the value is left as the caller sent it.
		/// </summary>
		public void CVCError(int errorCode, string errorString, ref bool shouldContinue) {
			if ((m_CVCErrorDelegate != null)) {
				m_CVCErrorDelegate(errorCode, errorString, ref shouldContinue);
			}
		}
	}
	
	internal sealed partial class _DFLutEvents_EventProvider : _DFLutEvents_Event, System.IDisposable {
		
		/// <summary>
		/// Set by the constructor and used only by Init to find the connection point.
		/// </summary>
		private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;
		
		/// <summary>
		/// Holds one helper per successful add. It is null before the first Init and again after
		/// the last helper is removed.
		/// </summary>
		private System.Collections.ArrayList m_aEventSinkHelpers;
		
		/// <summary>
		/// Null until the first add, and reset to null when the last helper is removed; add uses
		/// this null to decide whether to call Init.
		/// </summary>
		private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;
		
		/// <summary>
		/// Asks the container for the connection point whose GUID is built from the byte array,
		/// then starts an empty helper list. It is only called with the lock held and the
		/// connection point null.
		/// </summary>
		private void Init() {
			System.Runtime.InteropServices.ComTypes.IConnectionPoint tmp;
			System.Guid g;
			g = new System.Guid(new byte[] {
						((byte)(188)),
						((byte)(205)),
						((byte)(219)),
						((byte)(105)),
						((byte)(223)),
						((byte)(168)),
						((byte)(198)),
						((byte)(70)),
						((byte)(179)),
						((byte)(209)),
						((byte)(129)),
						((byte)(181)),
						((byte)(107)),
						((byte)(224)),
						((byte)(217)),
						((byte)(176))});
			m_ConnectionPointContainer.FindConnectionPoint(ref g, out tmp);
			m_ConnectionPoint = tmp;
			m_aEventSinkHelpers = new System.Collections.ArrayList();
		}
		
		public event _DFLutEvents_ImageUpdatedEventHandler ImageUpdated
		{
			add
			{
				// Locking on this serializes add and remove for both events, because they share
				// one connection point and one helper list.
				System.Threading.Monitor.Enter(this);
				try {
					// Lazy setup. It also runs again after an earlier remove released the
					// connection point.
					if ((m_ConnectionPoint == null)) {
						Init();
					}
					_DFLutEvents_SinkHelper _DFLutEvents_SinkHelper = new _DFLutEvents_SinkHelper();
					int cookie = 0;
					// Every add, even of the same delegate, makes a new helper and cookie. A
					// delegate added twice is therefore called twice and needs two removes. The
					// helper is advised before its delegate is assigned.
					m_ConnectionPoint.Advise(_DFLutEvents_SinkHelper, out cookie);
					_DFLutEvents_SinkHelper.m_dwCookie = cookie;
					_DFLutEvents_SinkHelper.m_ImageUpdatedDelegate = value;
					m_aEventSinkHelpers.Add(_DFLutEvents_SinkHelper);
				}
				finally {
					System.Threading.Monitor.Exit(this);
				}
			}

			remove
			{
				System.Threading.Monitor.Enter(this);
				try {
					// Null when nothing is subscribed; remove then does nothing, and an unknown
					// delegate is likewise ignored.
					if ((m_aEventSinkHelpers != null)) {
						int _size = m_aEventSinkHelpers.Count;
						int _index = 0;
						for (
						; (_index < _size); 
						_index = (_index + 1)) {
							_DFLutEvents_SinkHelper _DFLutEvents_SinkHelper = ((_DFLutEvents_SinkHelper)(m_aEventSinkHelpers[_index]));
							// Delegate.Equals compares method and target, so a separately created
							// but equal delegate matches. Because of the break below, only the
							// first match is removed.
							if (((_DFLutEvents_SinkHelper.m_ImageUpdatedDelegate != null) 
										&& _DFLutEvents_SinkHelper.m_ImageUpdatedDelegate.Equals(value))) {
								// Removing inside the loop is harmless here because the loop exits
								// right after.
								m_aEventSinkHelpers.RemoveAt(_index);
								m_ConnectionPoint.Unadvise(_DFLutEvents_SinkHelper.m_dwCookie);
								// _size is the count before removal, so 1 means the list is now
								// empty. Example: one ImageUpdated and one CVCError handler give
								// _size 2, so the first remove keeps the connection point; the
								// second sees _size 1 and releases it.
								if ((_size == 1)) {
									System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
									m_ConnectionPoint = null;
									m_aEventSinkHelpers = null;
								}
								break;
							}
						}
					}
				}
				finally {
					System.Threading.Monitor.Exit(this);
				}
			}
		}
		
		/// <summary>
		/// Mirrors ImageUpdated, differing only in which delegate field is set and matched. Both
		/// events draw on the same list and cookie space.
		/// </summary>
		public event _DFLutEvents_CVCErrorEventHandler CVCError
		{
			add
			{
				System.Threading.Monitor.Enter(this);
				try {
					if ((m_ConnectionPoint == null)) {
						Init();
					}
					_DFLutEvents_SinkHelper _DFLutEvents_SinkHelper = new _DFLutEvents_SinkHelper();
					int cookie = 0;
					m_ConnectionPoint.Advise(_DFLutEvents_SinkHelper, out cookie);
					_DFLutEvents_SinkHelper.m_dwCookie = cookie;
					_DFLutEvents_SinkHelper.m_CVCErrorDelegate = value;
					m_aEventSinkHelpers.Add(_DFLutEvents_SinkHelper);
				}
				finally {
					System.Threading.Monitor.Exit(this);
				}
			}

			remove
			{
				System.Threading.Monitor.Enter(this);
				try {
					if ((m_aEventSinkHelpers != null)) {
						int _size = m_aEventSinkHelpers.Count;
						int _index = 0;
						for (
						; (_index < _size); 
						_index = (_index + 1)) {
							_DFLutEvents_SinkHelper _DFLutEvents_SinkHelper = ((_DFLutEvents_SinkHelper)(m_aEventSinkHelpers[_index]));
							if (((_DFLutEvents_SinkHelper.m_CVCErrorDelegate != null) 
										&& _DFLutEvents_SinkHelper.m_CVCErrorDelegate.Equals(value))) {
								m_aEventSinkHelpers.RemoveAt(_index);
								m_ConnectionPoint.Unadvise(_DFLutEvents_SinkHelper.m_dwCookie);
								if ((_size == 1)) {
									System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
									m_ConnectionPoint = null;
									m_aEventSinkHelpers = null;
								}
								break;
							}
						}
					}
				}
				finally {
					System.Threading.Monitor.Exit(this);
				}
			}
		}
		
		/// <summary>
		/// Only stores the cast container, which throws if the object lacks
		/// IConnectionPointContainer. No COM call happens until the first add.
		/// </summary>
		public _DFLutEvents_EventProvider(object connectionPointContainer) {
			m_ConnectionPointContainer = ((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)(connectionPointContainer));
		}
		
		public void Dispose() {
			// C# cannot call Finalize directly; invoke it through reflection so the override runs.
			typeof(object).GetMethod("Finalize", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(this, null);
			// Runs after the reflected call, so the garbage collector does not run the finalizer a
			// second time.
			GC.SuppressFinalize(this);
		}
	}
}
