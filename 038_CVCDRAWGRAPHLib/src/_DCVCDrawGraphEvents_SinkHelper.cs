/*
 * Receives CVCError calls from the control's connection point and forwards them to the single
 * delegate a provider stored. It also holds the Advise cookie the provider later uses to Unadvise.
 */
namespace CVCDRAWGRAPHLib
{
    using System.Runtime.InteropServices;

    [ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FHidden)]
    public sealed class _DCVCDrawGraphEvents_SinkHelper : _DCVCDrawGraphEvents
    {
        public _DCVCDrawGraphEvents_CVCErrorEventHandler m_CVCErrorDelegate;
        public int m_dwCookie;

        public void CVCError(int a, string b)
        {
            // A call that arrives while no delegate is set is dropped silently.
            if (this.m_CVCErrorDelegate != null)
            {
                this.m_CVCErrorDelegate(a, b);
            }
        }

        internal _DCVCDrawGraphEvents_SinkHelper()
        {
            this.m_dwCookie = 0;
            this.m_CVCErrorDelegate = null;
        }
    }
}
