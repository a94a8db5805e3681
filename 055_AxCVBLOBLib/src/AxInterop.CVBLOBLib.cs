/*
 * Relays events from the CVBLOBLib blob control into .NET. COM calls the sink's methods, and each
 * one wraps its arguments and passes them to the matching RaiseOn method of the AxCVBlob it was
 * built with. The error event's by-ref continue flag goes to handlers on the event object and is
 * copied back afterwards.
 */
namespace AxCVBLOBLib
{
    using CVBLOBLib;
    using System;
    
    public class _DCVBlobEvents_CVCErrorEvent
    {
        public ErrorCode errorNumber;
        public string errorString;
        /// <summary>
        /// Handlers may change this flag, and the sink then writes it back into the caller's ref
        /// argument.
        /// </summary>
        public bool @continue;
        
        public _DCVBlobEvents_CVCErrorEvent(CVBLOBLib.ErrorCode errorNumber, string errorString, bool @continue)
        {
            this.errorNumber = errorNumber;
            this.errorString = errorString;
            this.@continue = @continue;
        }
    }
    
    /// <summary>
    /// With ClassInterfaceType.None, COM sees only the implemented _DCVBlobEvents interface.
    /// </summary>
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class AxCVBlobEventMulticaster : CVBLOBLib._DCVBlobEvents
    {
        AxCVBlob parent;
        public AxCVBlobEventMulticaster(AxCVBlob parent)
        {
            this.parent = parent;
        }
        
        public virtual void CVCError(CVBLOBLib.ErrorCode errorNumber, string errorString, ref bool @continue)
        {
            _DCVBlobEvents_CVCErrorEvent e = new _DCVBlobEvents_CVCErrorEvent(errorNumber, errorString, @continue);
            parent.RaiseOnCVCError(this.parent, e);
            // Copies any handler change back so the COM caller sees it. Without this step, edits
            // to e would be lost.
            @continue = e.@continue;
        }
        
        public virtual void ImageUpdated()
        {
            System.EventArgs e = new System.EventArgs();
            parent.RaiseOnImageUpdated(this.parent, e);

        }
        
        public virtual void BinaryImageUpdated()
        {
            System.EventArgs e = new System.EventArgs();
            parent.RaiseOnBinaryImageUpdated(this.parent, e);

        }
        
        public virtual void ResultImageUpdated()
        {
            System.EventArgs e = new System.EventArgs();
            parent.RaiseOnResultImageUpdated(this.parent, e);

        }
    }
    
    public delegate void _DCVBlobEvents_CVCErrorEventHandler(object sender, _DCVBlobEvents_CVCErrorEvent e);
}
