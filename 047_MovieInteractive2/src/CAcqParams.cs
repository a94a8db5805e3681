/*
 * Bundles the state for one acquisition into a single mutable holder: a boolean-returning
 * callback, a cancel flag, the image and input source, whether camera timestamps are supported, a
 * start time and a time watch. Every member except the lock is a plain get/set pair with no
 * checks, so any holder of the object may replace a value at any time.
 */
using System;
using System.Windows.Forms;
using Cvb;

namespace MovieInteractive2
{
    internal class CAcqParams
    {
        public MyEventBool theEvent
        {
            set { m_theEvent = value; }
            get { return m_theEvent; }
        }
        MyEventBool m_theEvent;

        public Boolean Cancel
        {
            set { m_bCancel = value; }
            get { return m_bCancel; }
        }
        Boolean m_bCancel;

        public Image.IMG theImage
        {
            set { m_img = value; }
            get { return m_img; }
        }
        Image.IMG m_img;

        public IInputBase theBase
        {
            set { m_TheBase = value; }
            get { return m_TheBase; }
        }
        IInputBase m_TheBase;

        public Boolean CanCameraTimestamp
        {
            set { m_CanCameraTimestamp = value; }
            get { return m_CanCameraTimestamp; }
        }
        Boolean m_CanCameraTimestamp;

        public Int64 Timestart
        {
            set { m_n64Timestart = value; }
            get { return m_n64Timestart; }
        }
        Int64 m_n64Timestart;

        public Utilities.TIMEWATCH TW
        {
            set { m_tw = value; }
            get { return m_tw; }
        }
        /// <summary>
        /// Starts as a zero handle, so it reads as no time watch until a caller assigns one.
        /// </summary>
        Utilities.TIMEWATCH m_tw = (Utilities.TIMEWATCH)IntPtr.Zero;

        public Object theLock
        {
            get { return m_Lock; }
        }
        /// <summary>
        /// Created once per instance and never replaced, so every caller that locks on theLock
        /// locks the same object.
        /// </summary>
        Object m_Lock = new Object();
    };
}
