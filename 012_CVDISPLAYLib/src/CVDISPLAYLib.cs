// The parts of the display control's type library that the event provider and the display
// wrapper use: the mouse-button modes, the event interface, its delegates and its sink helper.
namespace CVDISPLAYLib
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// What the left button does on the display. Spellings that name the same mode share its
    /// value.
    /// </summary>
    public enum LeftButtonMode
    {
        /// <summary>The left button does nothing.</summary>
        LB_NONE = 0,
        /// <summary>A click zooms in around the clicked point.</summary>
        eZoom = 1,
        /// <summary>
        /// An alias of eZoom with the same value 1; because both names share one value, a switch
        /// cannot list both as cases, and turning the value 1 back into text may give either name.
        /// </summary>
        cvDispZoomIn = eZoom,
        /// <summary>A drag draws the selection frame (RectDrag/RectDraged, AreaDrag/AreaDraged);
        /// GetSelectedArea reads it.</summary>
        LB_FRAME = 2,
        /// <summary>
        /// LB_AREAMODE and the four names after it are aliases of LB_FRAME, so setting any of them
        /// stores 2, and reading the mode back never tells which spelling was used.
        /// </summary>
        LB_AREAMODE = LB_FRAME,
        /// <summary>
        /// Same value 2 as LB_FRAME; comparing a mode read back with SelectionMode is the same test
        /// as comparing it with LB_FRAME.
        /// </summary>
        SelectionMode = LB_FRAME,
        cvDispRect = LB_FRAME,
        lbmDrawAdjustRectSelection = LB_FRAME,
        /// <summary>
        /// The last alias of value 2; NavigateImage carries its own explicit 3, so adding an alias
        /// here shifts no later value.
        /// </summary>
        Mouse_Download = LB_FRAME,
        /// <summary>A drag moves the visible part of the image.</summary>
        NavigateImage = 3,
        /// <summary>A click sets one point of the overlay mask.</summary>
        LB_DRAWPOINT = 4,
        /// <summary>A drag draws a line into the overlay mask.</summary>
        LB_DRAWLINE = 5,
        /// <summary>A drag draws a filled rectangle into the overlay mask.</summary>
        LB_DRAWRECT = 6,
        /// <summary>A click fills the overlay mask region around the point.</summary>
        LB_DRAWFILL = 7,
    }

    /// <summary>
    /// What the right button does on the display. Spellings that name the same mode share its
    /// value.
    /// </summary>
    public enum RightButtonMode
    {
        /// <summary>A click opens the display's context menu.</summary>
        RB_MENU = 0,
        /// <summary>A click zooms out.</summary>
        RB_ZOOM = 1,
        /// <summary>
        /// An alias of RB_ZOOM with value 1; FreeScrollingMode stays at 2 because every member here
        /// has an explicit value.
        /// </summary>
        rbmZoom = RB_ZOOM,
        /// <summary>A drag moves the visible part of the image.</summary>
        FreeScrollingMode = 2,
        /// <summary>A click shows the image at its original size.</summary>
        cvDispOrigSize = 3,
        /// <summary>A click on a label raises LabelClicked for it.</summary>
        cvDispLabel = 4,
    }

    /// <summary>
    /// Each delegate here has the same parameters as the event method of the same name in
    /// _DCVdisplayEvents, since the sink helper passes the arguments on unchanged;
    /// ComVisible(false) keeps these types out of what COM sees.
    /// </summary>
    [ComVisible(false)]
    public delegate void _DCVdisplayEvents_ImageUpdatedEventHandler();

    /// <summary>
    /// AreaDrag and AreaDraged, like RectDrag and RectDraged, take no arguments, so the handler
    /// learns only that the event happened.
    /// </summary>
    [ComVisible(false)]
    public delegate void _DCVdisplayEvents_AreaDragEventHandler();

    /// <summary>
    /// AreaDraged keeps the spelling of the event interface; the delegate, the interface method,
    /// the sink field and the event all use it, so a rename must touch all four together.
    /// </summary>
    [ComVisible(false)]
    public delegate void _DCVdisplayEvents_AreaDragedEventHandler();

    [ComVisible(false)]
    public delegate void _DCVdisplayEvents_RectDragEventHandler();

    [ComVisible(false)]
    public delegate void _DCVdisplayEvents_RectDragedEventHandler();

    [ComVisible(false)]
    public delegate void _DCVdisplayEvents_CSChangedEventHandler();

    [ComVisible(false)]
    public delegate void _DCVdisplayEvents_CSClickedEventHandler();

    [ComVisible(false)]
    public delegate void _DCVdisplayEvents_EndDrawEventHandler();

    /// <summary>
    /// Label events get the ID of the label concerned from the control and hand it to the handler
    /// as an int.
    /// </summary>
    [ComVisible(false)]
    public delegate void _DCVdisplayEvents_LabelClickedEventHandler(int ID);

    [ComVisible(false)]
    public delegate void _DCVdisplayEvents_ClickEventHandler();

    [ComVisible(false)]
    public delegate void _DCVdisplayEvents_DblClickEventHandler();

    /// <summary>
    /// KeyCode is passed by reference: a handler may change it, and the sink hands the changed
    /// value back to the control through its own ref parameter; Shift is passed by value.
    /// </summary>
    [ComVisible(false)]
    public delegate void _DCVdisplayEvents_KeyDownEventHandler(ref short KeyCode, short Shift);

    /// <summary>
    /// KeyAscii is likewise passed by reference, so a handler may replace the character code the
    /// control gets back.
    /// </summary>
    [ComVisible(false)]
    public delegate void _DCVdisplayEvents_KeyPressEventHandler(ref short KeyAscii);

    [ComVisible(false)]
    public delegate void _DCVdisplayEvents_KeyUpEventHandler(ref short KeyCode, short Shift);

    /// <summary>
    /// Button and Shift come as 16-bit values and x, y as 32-bit ones, the same widths as MouseDown
    /// in the event interface.
    /// </summary>
    [ComVisible(false)]
    public delegate void _DCVdisplayEvents_MouseDownEventHandler(short Button, short Shift, int x, int y);

    [ComVisible(false)]
    public delegate void _DCVdisplayEvents_MouseUpEventHandler(short Button, short Shift, int x, int y);

    /// <summary>
    /// LabelDrag, UserObjectDrag, OverlayObjectDrag and their -Draged forms all hand the handler
    /// only an int ID.
    /// </summary>
    [ComVisible(false)]
    public delegate void _DCVdisplayEvents_LabelDragEventHandler(int ID);

    [ComVisible(false)]
    public delegate void _DCVdisplayEvents_LabelDragedEventHandler(int ID);

    [ComVisible(false)]
    public delegate void _DCVdisplayEvents_UserObjectClickEventHandler(int ID);

    [ComVisible(false)]
    public delegate void _DCVdisplayEvents_UserObjectDragEventHandler(int ID);

    [ComVisible(false)]
    public delegate void _DCVdisplayEvents_UserObjectDragedEventHandler(int ID);

    /// <summary>
    /// MouseMove has the same parameters as MouseDown and MouseUp.
    /// </summary>
    [ComVisible(false)]
    public delegate void _DCVdisplayEvents_MouseMoveEventHandler(short Button, short Shift, int x, int y);

    [ComVisible(false)]
    public delegate void _DCVdisplayEvents_UserPaintEventHandler();

    /// <summary>
    /// The error text crosses as a BSTR, which the marshaler turns into a managed string before the
    /// handler sees it.
    /// </summary>
    [ComVisible(false)]
    public delegate void _DCVdisplayEvents_CVCErrorEventHandler(int ErrorCode, [MarshalAs(UnmanagedType.BStr)] string ErrorString);

    [ComVisible(false)]
    public delegate void _DCVdisplayEvents_OverlayObjectClickEventHandler(int ID);

    [ComVisible(false)]
    public delegate void _DCVdisplayEvents_OverlayObjectDragEventHandler(int ID);

    [ComVisible(false)]
    public delegate void _DCVdisplayEvents_OverlayObjectDragedEventHandler(int ID);

    [ComVisible(false)]
    public delegate void _DCVdisplayEvents_LayoutChangedEventHandler();

    /// <summary>
    /// RubberDragged spells the finished form with a double g, unlike AreaDraged, RectDraged and
    /// the other -Draged events; the names must be kept as written.
    /// </summary>
    [ComVisible(false)]
    public delegate void _DCVdisplayEvents_RubberDragEventHandler();

    [ComVisible(false)]
    public delegate void _DCVdisplayEvents_RubberDraggedEventHandler();

    /// <summary>
    /// Outgoing event interface of the display control; its id is the one the event provider asks
    /// the control's connection point container for.
    /// </summary>
    [ComImport]
    [Guid("289A0005-32DD-11D3-98F3-0060082C35E6")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [TypeLibType(TypeLibTypeFlags.FDispatchable)]
    public interface _DCVdisplayEvents
    {
        /// <summary>
        /// The control calls these methods through IDispatch by DispId, so each number must match
        /// the one the control fires; the method names and their order here do not decide which
        /// method runs.
        /// </summary>
        [DispId(1)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void ImageUpdated();

        [DispId(2)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void AreaDrag();

        [DispId(3)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void AreaDraged();

        [DispId(4)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void RectDrag();

        [DispId(5)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void RectDraged();

        [DispId(6)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void CSChanged();

        [DispId(7)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void CSClicked();

        [DispId(8)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void EndDraw();

        /// <summary>
        /// LabelClicked carries the clicked label's ID; DispIds 1 to 9 run in order up to here, and
        /// the numbering goes on at 10 with LabelDrag after the stock events.
        /// </summary>
        [DispId(9)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void LabelClicked(int ID);

        /// <summary>
        /// -600 is the stock OLE id for Click; the stock ids run on to -607 for the double click,
        /// key and mouse events that follow.
        /// </summary>
        [DispId(-600)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void Click();

        [DispId(-601)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void DblClick();

        /// <summary>
        /// Stock KeyDown id -602; the ref parameter lets a value written by the handler reach the
        /// control when this call returns.
        /// </summary>
        [DispId(-602)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void KeyDown(ref short KeyCode, short Shift);

        [DispId(-603)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void KeyPress(ref short KeyAscii);

        [DispId(-604)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void KeyUp(ref short KeyCode, short Shift);

        /// <summary>
        /// MouseDown is -605 and MouseUp -607; the id between them, -606, belongs to MouseMove,
        /// declared further down after UserObjectDraged.
        /// </summary>
        [DispId(-605)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void MouseDown(short Button, short Shift, int x, int y);

        [DispId(-607)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void MouseUp(short Button, short Shift, int x, int y);

        [DispId(10)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void LabelDrag(int ID);

        [DispId(11)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void LabelDraged(int ID);

        [DispId(12)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void UserObjectClick(int ID);

        [DispId(13)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void UserObjectDrag(int ID);

        [DispId(14)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void UserObjectDraged(int ID);

        /// <summary>
        /// MouseMove sits after UserObjectDraged in the declaration but keeps the stock id -606,
        /// which is all the dispatch goes by.
        /// </summary>
        [DispId(-606)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void MouseMove(short Button, short Shift, int x, int y);

        [DispId(15)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void UserPaint();

        /// <summary>
        /// DispId 16: error reports from the control, with a numeric code and a BSTR text.
        /// </summary>
        [DispId(16)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void CVCError(int ErrorCode, [MarshalAs(UnmanagedType.BStr)] string ErrorString);

        [DispId(17)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void OverlayObjectClick(int ID);

        [DispId(18)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void OverlayObjectDrag(int ID);

        [DispId(19)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void OverlayObjectDraged(int ID);

        [DispId(20)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void LayoutChanged();

        [DispId(21)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void RubberDrag();

        /// <summary>
        /// 22 is the highest DispId here; a new event needs a handler delegate, a sink field, a
        /// sink method and an event member alongside its method here.
        /// </summary>
        [DispId(22)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void RubberDragged();
    }

    /// <summary>
    /// ComEventInterface names the source interface and the provider class; the runtime creates
    /// that provider and routes the adding and removing of these events to it.
    /// </summary>
    [ComEventInterface(typeof(_DCVdisplayEvents), typeof(_DCVdisplayEvents_EventProvider))]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ComVisible(false)]
    public interface _DCVdisplayEvents_Event
    {
        /// <summary>
        /// Each event's delegate type is the handler type of the same name declared above, and its
        /// handler receives exactly the arguments of the matching interface method.
        /// </summary>
        event _DCVdisplayEvents_ImageUpdatedEventHandler ImageUpdated;
        event _DCVdisplayEvents_AreaDragEventHandler AreaDrag;
        event _DCVdisplayEvents_AreaDragedEventHandler AreaDraged;
        event _DCVdisplayEvents_RectDragEventHandler RectDrag;
        event _DCVdisplayEvents_RectDragedEventHandler RectDraged;
        event _DCVdisplayEvents_CSChangedEventHandler CSChanged;
        event _DCVdisplayEvents_CSClickedEventHandler CSClicked;
        event _DCVdisplayEvents_EndDrawEventHandler EndDraw;
        event _DCVdisplayEvents_LabelClickedEventHandler LabelClicked;
        event _DCVdisplayEvents_ClickEventHandler Click;
        event _DCVdisplayEvents_DblClickEventHandler DblClick;
        event _DCVdisplayEvents_KeyDownEventHandler KeyDown;
        event _DCVdisplayEvents_KeyPressEventHandler KeyPress;
        event _DCVdisplayEvents_KeyUpEventHandler KeyUp;
        event _DCVdisplayEvents_MouseDownEventHandler MouseDown;
        event _DCVdisplayEvents_MouseUpEventHandler MouseUp;
        event _DCVdisplayEvents_LabelDragEventHandler LabelDrag;
        event _DCVdisplayEvents_LabelDragedEventHandler LabelDraged;
        event _DCVdisplayEvents_UserObjectClickEventHandler UserObjectClick;
        event _DCVdisplayEvents_UserObjectDragEventHandler UserObjectDrag;
        event _DCVdisplayEvents_UserObjectDragedEventHandler UserObjectDraged;
        event _DCVdisplayEvents_MouseMoveEventHandler MouseMove;
        event _DCVdisplayEvents_UserPaintEventHandler UserPaint;
        /// <summary>
        /// CVCError handlers get the control's numeric error code and its text.
        /// </summary>
        event _DCVdisplayEvents_CVCErrorEventHandler CVCError;
        event _DCVdisplayEvents_OverlayObjectClickEventHandler OverlayObjectClick;
        event _DCVdisplayEvents_OverlayObjectDragEventHandler OverlayObjectDrag;
        event _DCVdisplayEvents_OverlayObjectDragedEventHandler OverlayObjectDraged;
        event _DCVdisplayEvents_LayoutChangedEventHandler LayoutChanged;
        event _DCVdisplayEvents_RubberDragEventHandler RubberDrag;
        event _DCVdisplayEvents_RubberDraggedEventHandler RubberDragged;
    }

    /// <summary>
    /// One sink per added handler: the control calls the event method on it, and the sink passes
    /// the call on to the one delegate it carries.
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ClassInterface(ClassInterfaceType.None)]
    public sealed class _DCVdisplayEvents_SinkHelper : _DCVdisplayEvents
    {
        /// <summary>
        /// Cookie for this sink's connection; Unadvise in ReleaseSinks takes it to tell the
        /// connection point which sink to drop.
        /// </summary>
        public int m_dwCookie;
        /// <summary>
        /// These delegate fields start null; a null field makes its event method below return
        /// without a call, so a sink reacts only to the events whose field was set.
        /// </summary>
        public _DCVdisplayEvents_ImageUpdatedEventHandler m_ImageUpdatedDelegate;
        public _DCVdisplayEvents_AreaDragEventHandler m_AreaDragDelegate;
        public _DCVdisplayEvents_AreaDragedEventHandler m_AreaDragedDelegate;
        public _DCVdisplayEvents_RectDragEventHandler m_RectDragDelegate;
        public _DCVdisplayEvents_RectDragedEventHandler m_RectDragedDelegate;
        public _DCVdisplayEvents_CSChangedEventHandler m_CSChangedDelegate;
        public _DCVdisplayEvents_CSClickedEventHandler m_CSClickedDelegate;
        public _DCVdisplayEvents_EndDrawEventHandler m_EndDrawDelegate;
        public _DCVdisplayEvents_LabelClickedEventHandler m_LabelClickedDelegate;
        public _DCVdisplayEvents_ClickEventHandler m_ClickDelegate;
        public _DCVdisplayEvents_DblClickEventHandler m_DblClickDelegate;
        public _DCVdisplayEvents_KeyDownEventHandler m_KeyDownDelegate;
        public _DCVdisplayEvents_KeyPressEventHandler m_KeyPressDelegate;
        public _DCVdisplayEvents_KeyUpEventHandler m_KeyUpDelegate;
        public _DCVdisplayEvents_MouseDownEventHandler m_MouseDownDelegate;
        public _DCVdisplayEvents_MouseUpEventHandler m_MouseUpDelegate;
        public _DCVdisplayEvents_LabelDragEventHandler m_LabelDragDelegate;
        public _DCVdisplayEvents_LabelDragedEventHandler m_LabelDragedDelegate;
        public _DCVdisplayEvents_UserObjectClickEventHandler m_UserObjectClickDelegate;
        public _DCVdisplayEvents_UserObjectDragEventHandler m_UserObjectDragDelegate;
        public _DCVdisplayEvents_UserObjectDragedEventHandler m_UserObjectDragedDelegate;
        public _DCVdisplayEvents_MouseMoveEventHandler m_MouseMoveDelegate;
        public _DCVdisplayEvents_UserPaintEventHandler m_UserPaintDelegate;
        public _DCVdisplayEvents_CVCErrorEventHandler m_CVCErrorDelegate;
        public _DCVdisplayEvents_OverlayObjectClickEventHandler m_OverlayObjectClickDelegate;
        public _DCVdisplayEvents_OverlayObjectDragEventHandler m_OverlayObjectDragDelegate;
        public _DCVdisplayEvents_OverlayObjectDragedEventHandler m_OverlayObjectDragedDelegate;
        public _DCVdisplayEvents_LayoutChangedEventHandler m_LayoutChangedDelegate;
        public _DCVdisplayEvents_RubberDragEventHandler m_RubberDragDelegate;
        public _DCVdisplayEvents_RubberDraggedEventHandler m_RubberDraggedDelegate;

        /// <summary>
        /// A connection point fires an event on every advised sink, so with one sink per handler
        /// each event reaches all of them; the null test lets only the sinks holding an
        /// ImageUpdated handler go on.
        /// </summary>
        public void ImageUpdated()
        {
            if (m_ImageUpdatedDelegate != null)
            {
                m_ImageUpdatedDelegate();
            }
        }

        public void AreaDrag()
        {
            if (m_AreaDragDelegate != null)
            {
                m_AreaDragDelegate();
            }
        }

        public void AreaDraged()
        {
            if (m_AreaDragedDelegate != null)
            {
                m_AreaDragedDelegate();
            }
        }

        public void RectDrag()
        {
            if (m_RectDragDelegate != null)
            {
                m_RectDragDelegate();
            }
        }

        public void RectDraged()
        {
            if (m_RectDragedDelegate != null)
            {
                m_RectDragedDelegate();
            }
        }

        public void CSChanged()
        {
            if (m_CSChangedDelegate != null)
            {
                m_CSChangedDelegate();
            }
        }

        public void CSClicked()
        {
            if (m_CSClickedDelegate != null)
            {
                m_CSClickedDelegate();
            }
        }

        public void EndDraw()
        {
            if (m_EndDrawDelegate != null)
            {
                m_EndDrawDelegate();
            }
        }

        /// <summary>
        /// The label ID from the control goes to the handler as is.
        /// </summary>
        public void LabelClicked(int ID)
        {
            if (m_LabelClickedDelegate != null)
            {
                m_LabelClickedDelegate(ID);
            }
        }

        public void Click()
        {
            if (m_ClickDelegate != null)
            {
                m_ClickDelegate();
            }
        }

        public void DblClick()
        {
            if (m_DblClickDelegate != null)
            {
                m_DblClickDelegate();
            }
        }

        /// <summary>
        /// KeyCode is forwarded by reference, so the handler writes straight into the value the
        /// control reads after the call.
        /// </summary>
        public void KeyDown(ref short KeyCode, short Shift)
        {
            if (m_KeyDownDelegate != null)
            {
                m_KeyDownDelegate(ref KeyCode, Shift);
            }
        }

        /// <summary>
        /// As with KeyDown, a value the handler writes to KeyAscii returns to the control.
        /// </summary>
        public void KeyPress(ref short KeyAscii)
        {
            if (m_KeyPressDelegate != null)
            {
                m_KeyPressDelegate(ref KeyAscii);
            }
        }

        public void KeyUp(ref short KeyCode, short Shift)
        {
            if (m_KeyUpDelegate != null)
            {
                m_KeyUpDelegate(ref KeyCode, Shift);
            }
        }

        public void MouseDown(short Button, short Shift, int x, int y)
        {
            if (m_MouseDownDelegate != null)
            {
                m_MouseDownDelegate(Button, Shift, x, y);
            }
        }

        public void MouseUp(short Button, short Shift, int x, int y)
        {
            if (m_MouseUpDelegate != null)
            {
                m_MouseUpDelegate(Button, Shift, x, y);
            }
        }

        public void LabelDrag(int ID)
        {
            if (m_LabelDragDelegate != null)
            {
                m_LabelDragDelegate(ID);
            }
        }

        public void LabelDraged(int ID)
        {
            if (m_LabelDragedDelegate != null)
            {
                m_LabelDragedDelegate(ID);
            }
        }

        public void UserObjectClick(int ID)
        {
            if (m_UserObjectClickDelegate != null)
            {
                m_UserObjectClickDelegate(ID);
            }
        }

        public void UserObjectDrag(int ID)
        {
            if (m_UserObjectDragDelegate != null)
            {
                m_UserObjectDragDelegate(ID);
            }
        }

        public void UserObjectDraged(int ID)
        {
            if (m_UserObjectDragedDelegate != null)
            {
                m_UserObjectDragedDelegate(ID);
            }
        }

        public void MouseMove(short Button, short Shift, int x, int y)
        {
            if (m_MouseMoveDelegate != null)
            {
                m_MouseMoveDelegate(Button, Shift, x, y);
            }
        }

        public void UserPaint()
        {
            if (m_UserPaintDelegate != null)
            {
                m_UserPaintDelegate();
            }
        }

        /// <summary>
        /// ErrorCode and ErrorString reach the handler unchanged; with no handler set on this sink,
        /// the report ends here.
        /// </summary>
        public void CVCError(int ErrorCode, string ErrorString)
        {
            if (m_CVCErrorDelegate != null)
            {
                m_CVCErrorDelegate(ErrorCode, ErrorString);
            }
        }

        public void OverlayObjectClick(int ID)
        {
            if (m_OverlayObjectClickDelegate != null)
            {
                m_OverlayObjectClickDelegate(ID);
            }
        }

        public void OverlayObjectDrag(int ID)
        {
            if (m_OverlayObjectDragDelegate != null)
            {
                m_OverlayObjectDragDelegate(ID);
            }
        }

        public void OverlayObjectDraged(int ID)
        {
            if (m_OverlayObjectDragedDelegate != null)
            {
                m_OverlayObjectDragedDelegate(ID);
            }
        }

        public void LayoutChanged()
        {
            if (m_LayoutChangedDelegate != null)
            {
                m_LayoutChangedDelegate();
            }
        }

        public void RubberDrag()
        {
            if (m_RubberDragDelegate != null)
            {
                m_RubberDragDelegate();
            }
        }

        public void RubberDragged()
        {
            if (m_RubberDraggedDelegate != null)
            {
                m_RubberDraggedDelegate();
            }
        }
    }

    internal sealed partial class _DCVdisplayEvents_EventProvider
    {
        /// <summary>
        /// Unadvises every sink still connected and releases the connection point. The container
        /// is kept, so a later add connects again.
        /// </summary>
        private void ReleaseSinks()
        {
            // Locking the provider keeps other code that locks the same provider from changing the
            // connection point or the sink list while they are torn down; the finalizer takes the
            // same path.
            lock (this)
            {
                // Null when nothing was ever connected or the sinks were already released, so a
                // second call does nothing.
                if (m_ConnectionPoint == null) return;
                // Each helper in the list holds its own cookie, so the connections are dropped one
                // by one.
                foreach (_DCVdisplayEvents_SinkHelper helper in m_aEventSinkHelpers)
                {
                    // After Unadvise the control stops calling this sink; the helper object itself
                    // is left to the garbage collector.
                    m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                }
                // Drops the runtime's reference to the connection point; once its count reaches
                // zero the object can no longer be used from managed code, which is why the field
                // is cleared next.
                Marshal.ReleaseComObject(m_ConnectionPoint);
                m_ConnectionPoint = null;
                // Clearing the list together with the connection point keeps the two in step, so
                // no list is left behind without a connection point.
                m_aEventSinkHelpers = null;
            }
        }

        /// <summary>
        /// Runs on the finalizer thread when the garbage collector reclaims the provider; the try
        /// block matters because an exception escaping a finalizer ends the process.
        /// </summary>
        ~_DCVdisplayEvents_EventProvider()
        {
            // The control may be gone by the time the finalizer runs; there is nothing to
            // release then.
            try { ReleaseSinks(); } catch (Exception) { }
        }
    }
}
