/*
 * Turns the FBlob control's COM events into .NET events on an AxFBlob. The multicaster implements
 * the COM event interface and passes each callback to a Raise method on its parent. For CVCError,
 * the ref continue flag is copied into a _DFBlobEvents_CVCErrorEvent, and whatever value the
 * handlers leave there is written back to the caller.
 */
#pragma warning disable 1591

namespace AxFBLOBLib {

    /// <summary>_DFBlobEvents_CVCErrorEvent</summary>
    public class  _DFBlobEvents_CVCErrorEvent {
        public FBLOBLib.ErrorCode errorNumber;
        public string errorString;
        /// <summary>
        /// Prefixed with @ because continue is a C# keyword; handlers may change this field.
        /// </summary>
        public bool @continue;
        
        /// <summary>Constructor for _DFBlobEvents_CVCErrorEvent</summary>
        public _DFBlobEvents_CVCErrorEvent(FBLOBLib.ErrorCode errorNumber, string errorString, bool @continue) {
            this.errorNumber = errorNumber;
            this.errorString = errorString;
            this.@continue = @continue;
    }
    }
	
	/// <summary>
	/// With ClassInterfaceType.None, COM sees this class only through _DFBlobEvents.
	/// </summary>
	[System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
	/// <summary>AxFBlobEventMulticaster</summary>
	public class AxFBlobEventMulticaster : FBLOBLib._DFBlobEvents {
		 
		/// <summary>
		/// Receives every forwarded event; each method dereferences it, so it must not be null.
		/// </summary>
		private AxFBlob parent;
		
		 
		/// <summary>Constructor for AxFBlobEventMulticaster</summary>
		public AxFBlobEventMulticaster(AxFBlob parent) {
			this.parent = parent;
		}
		
		 
		/// <summary>Multicaster method for AxFBlob.OnCVCError</summary>
		public virtual void CVCError(FBLOBLib.ErrorCode errorNumber, string errorString, ref bool @continue) {
            _DFBlobEvents_CVCErrorEvent e = new _DFBlobEvents_CVCErrorEvent(errorNumber, errorString, @continue);
			parent.RaiseOnCVCError(parent,e);
            // Copying back through the ref parameter is the only way a handler's change reaches
            // the COM caller.
            @continue = e.@continue;
		}
		
		/// <summary>Multicaster method for AxFBlob.OnImageUpdated</summary>
		public virtual void ImageUpdated() {
			// These events carry no data, so an empty EventArgs is passed.
			System.EventArgs e = new System.EventArgs();
			parent.RaiseOnImageUpdated(parent,e);
		}
		
		/// <summary>Multicaster method for AxFBlob.OnBinaryImageUpdated</summary>
		public virtual void BinaryImageUpdated() {
			System.EventArgs e = new System.EventArgs();
			parent.RaiseOnBinaryImageUpdated(parent,e);
		}
	}

    /// <summary>_DFBlobEvents_CVCErrorEventHandler delegate</summary>
    public delegate void _DFBlobEvents_CVCErrorEventHandler(object sender, _DFBlobEvents_CVCErrorEvent e);


}
