/*
 * Delegate type for parameterless ImageUpdated handlers; kept out of COM export.
 */
namespace CVEDGELib {
    using System.Runtime.InteropServices;
    [ComVisible(false)]
    public delegate void _DCvEdgeEvents_ImageUpdatedEventHandler();
}
