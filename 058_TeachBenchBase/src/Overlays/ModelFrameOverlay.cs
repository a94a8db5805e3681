/*
 * A WPF overlay based on the Cvb FeatureOverlay. It frames an image region, keeps three forms of
 * that region in step and can show a button bay as an adorner. The region is held in the four
 * inherited FeatureExtent sides, in the integer RectExtent and in the floating-point RectDExtent.
 * A change to any one of them is copied into the others, and the _extentUpdate flag makes the
 * nested change callbacks return at once. The bay is added to the adorner layer when
 * ButtonBayVisible becomes true. It is placed next to the crosshair, and its visibility is coerced
 * again after visibility, dragging, resizing or a mouse leave.
 */
namespace TeachBench.Base.Overlays 
{    
    using System.Windows;
    using System.Windows.Documents;
    using System.Windows.Input;
    using System.Windows.Media;    
    using Stemmer.Cvb;
    using Stemmer.Cvb.Wpf;
    using Stemmer.Cvb.Wpf.Adorners;
    using Stemmer.Cvb.Wpf.Overlays;

    public class ModelFrameOverlay : FeatureOverlay
    {
    #region Inner Implementation
		/// <summary>
		/// These are created by factory methods in static field initializers. The static
		/// constructor's OverrideMetadata calls can use them because the initializers run before
		/// the static constructor body.
		/// </summary>
		public static readonly DependencyProperty
			ButtonBayContentProperty  = CreateButtonBayContentProperty(),
			ButtonBayVisibleProperty  = CreateButtonBayVisibleProperty(),
			NoBackgroundMouseEventsProperty = CreateNoBackgroundMouseEventsProperty(),
			RectExtentProperty        = CreateRectExtentProperty(),
			RectDExtentProperty       = CreateRectDExtentProperty();
	#endregion
    
    #region Inner Class ButtonBayContent
        /// <summary>
        /// Any FrameworkElement set here is wrapped in a ContentAdorner, and that adorner is what
        /// gets shown and positioned. Setting null removes the wrapper.
        /// </summary>
        public FrameworkElement ButtonBayContent
        {
            get { return (FrameworkElement)GetValue(ButtonBayContentProperty); }
            set { SetValue(ButtonBayContentProperty, value); }
        }

		private static DependencyProperty CreateButtonBayContentProperty()
        {
            return DependencyProperty.Register("ButtonBayContent", typeof(FrameworkElement), typeof(ModelFrameOverlay),
                new FrameworkPropertyMetadata(null, OnButtonBayContentChanged));
        }
		
		/// <summary>
		/// Coercing again after the mouse leaves the bay lets it disappear if it was only kept
		/// visible because the pointer was over it.
		/// </summary>
		private void ButtonBay_MouseLeave(object sender, MouseEventArgs e)
        {
			CoerceValue(ButtonBayVisibleProperty);
        }

        /// <summary>
        /// Builds a new ContentAdorner for the new content and moves the MouseLeave handler to it.
        /// The new adorner replaces the old one in the adorner layer at once only when an old
        /// adorner exists and the mouse is over the overlay. Otherwise it is just stored until
        /// ButtonBayVisible next turns true.
        /// </summary>
        private static void OnButtonBayContentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var @this = d as ModelFrameOverlay;
            if (@this == null)
                return;
            // The old adorner is captured first, so its MouseLeave handler can still be removed
            // after the field has been overwritten.
            var oldButtonBayAdorner = @this._buttonBayAdorner;
            var newButtonBayContent = e.NewValue as FrameworkElement;
            if (newButtonBayContent != null)
            {
                var newButtonBayAdorner = new ContentAdorner(newButtonBayContent, @this);
                if (@this._buttonBayAdorner != null && @this.IsMouseOver)
                {
                    var adornerLayer = AdornerLayer.GetAdornerLayer(@this);
                    if (adornerLayer != null)
                    {
                        adornerLayer.Remove(@this._buttonBayAdorner);
                        adornerLayer.Add(newButtonBayAdorner);
                        @this.PositionButtonBay();
                    }
                }
                newButtonBayAdorner.MouseLeave += @this.ButtonBay_MouseLeave;
                // An unconstrained measure fills DesiredSize, and PositionButtonBay uses it to
                // pick a side.
                newButtonBayAdorner.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
                @this._buttonBayAdorner = newButtonBayAdorner;
            }
            else
            {
                @this._buttonBayAdorner = null;
            }
            // Unsubscribing the old adorner stops a discarded bay from triggering coercion.
            if (oldButtonBayAdorner != null)
                oldButtonBayAdorner.MouseLeave -= @this.ButtonBay_MouseLeave;
        }
    #endregion

    #region Inner Class ButtonBayVisible
        /// <summary>
        /// After coercion, the effective value is true only if the overlay is visible, not being
        /// dragged or resized, and either the requested value is true or the pointer is over the
        /// bay.
        /// </summary>
        public bool ButtonBayVisible
        {
            get { return (bool)GetValue(ButtonBayVisibleProperty); }
            set { SetValue(ButtonBayVisibleProperty, value); }
        }

        private static DependencyProperty CreateButtonBayVisibleProperty()
        {
            return DependencyProperty.Register("ButtonBayVisible", typeof(bool), typeof(ModelFrameOverlay),
                new FrameworkPropertyMetadata(false, OnButtonBayVisibleChanged, CoerceButtonBayVisible));
        }

        /// <summary>
        /// Adds the stored adorner to the adorner layer when the value becomes true and removes it
        /// when it becomes false. Nothing happens when there is no adorner layer or no adorner yet.
        /// </summary>
        private static void OnButtonBayVisibleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var @this = d as ModelFrameOverlay;
            if (@this == null)
                return;
            var adornerLayer = AdornerLayer.GetAdornerLayer(@this);
            if (adornerLayer == null || @this._buttonBayAdorner == null)
                return;
            if ((bool)e.NewValue)
            {
                adornerLayer.Add(@this._buttonBayAdorner);
                @this.PositionButtonBay();
            }
            else
                adornerLayer.Remove(@this._buttonBayAdorner);
        }

        private static object CoerceButtonBayVisible(DependencyObject d, object value)
        {
            var @this = d as ModelFrameOverlay;
            if (@this == null)
                return value;
            // The pointer test keeps the bay open while the mouse is over it, even if the
            // requested value is false. Dragging or resizing always forces false.
            return @this.IsVisible && !@this.IsResizing && !@this.IsDragging &&
                ((bool)value || @this._buttonBayAdorner != null && @this._buttonBayAdorner.IsMouseOver);
        }
    #endregion

    #region Inner Class FeatureExtentLeft
        /// <summary>
        /// Copies a new left edge into RectDExtent as is and into RectExtent after a cast to int,
        /// which truncates toward zero. For example, 12.7 gives a Left of 12.7 and 12. Setting
        /// _extentUpdate first makes the callbacks raised by those two assignments return at once.
        /// </summary>
        private static void OnFeatureExtentLeftChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var @this = d as ModelFrameOverlay;
            if (@this == null || @this._extentUpdate)
                return;
                @this._extentUpdate = true;
                try
                {
                    double left = (double)e.NewValue;
                    RectD rectDExtent = @this.RectDExtent;
                    rectDExtent.Left = left;
                    @this.RectDExtent = rectDExtent;
                    var rectExtent = @this.RectExtent;
                    rectExtent.Left = (int)left;
                    @this.RectExtent = rectExtent;
                }
                finally
                {
                    // Resetting in finally keeps the flag from staying true after an exception. A
                    // flag left true would block every later extent synchronization.
                    @this._extentUpdate = false;
                }

        }
    #endregion

    #region Inner Class FeatureExtentTop
        /// <summary>
        /// Same as the left-edge handler, but for the top edge.
        /// </summary>
        private static void OnFeatureExtentTopChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var @this = d as ModelFrameOverlay;
            if (@this == null || @this._extentUpdate)
                return;
            @this._extentUpdate = true;
            try
            {
                double top = (double)e.NewValue;
                RectD rectDExtent = @this.RectDExtent;
                rectDExtent.Top = top;
                @this.RectDExtent = rectDExtent;
                var rectExtent = @this.RectExtent;
                rectExtent.Top = (int)top;
                @this.RectExtent = rectExtent;
            }
            finally
            {
                @this._extentUpdate = false;
            }
        }
        #endregion

        #region Inner Class FeatureExtentRight
        /// <summary>
        /// Same as the left-edge handler, but for the right edge.
        /// </summary>
        private static void OnFeatureExtentRightChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var @this = d as ModelFrameOverlay;
            if (@this == null || @this._extentUpdate)
                return;
            @this._extentUpdate = true;
            try
            {
                double right = (double)e.NewValue;
                RectD rectDExtent = @this.RectDExtent;
                rectDExtent.Right = right;
                @this.RectDExtent = rectDExtent;
                var rectExtent = @this.RectExtent;
                rectExtent.Right = (int)right;
                @this.RectExtent = rectExtent;
            }
            finally
            {
                @this._extentUpdate = false;
            }
        }
    #endregion

    #region Inner Class FeatureExtentBottom
        /// <summary>
        /// Same as the left-edge handler, but for the bottom edge.
        /// </summary>
        private static void OnFeatureExtentBottomChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var @this = d as ModelFrameOverlay;
            if (@this == null || @this._extentUpdate)
                return;
            @this._extentUpdate = true;
            try
            {
                double bottom = (double)e.NewValue;
                RectD rectDExtent = @this.RectDExtent;
                rectDExtent.Bottom = bottom;
                @this.RectDExtent = rectDExtent;
                var rectExtent = @this.RectExtent;
                rectExtent.Bottom = (int)bottom;
                @this.RectExtent = rectExtent;
            }
            finally
            {
                @this._extentUpdate = false;
            }
        }
    #endregion

    #region Inner Class NoBackgroundMouseEvents
		/// <summary>
		/// When true, OnRender skips the transparent fill, so the frame's empty interior no longer
		/// catches mouse input. AffectsRender makes a change redraw the overlay.
		/// </summary>
		public bool NoBackgroundMouseEvents
        {
            get { return (bool)GetValue(NoBackgroundMouseEventsProperty); }
            set { SetValue(NoBackgroundMouseEventsProperty, value); }
        }

        private static DependencyProperty CreateNoBackgroundMouseEventsProperty()
        {
            return DependencyProperty.Register("NoBackgroundMouseEvents", typeof(bool), typeof(ModelFrameOverlay),
                new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsRender));
        }
    #endregion

    #region RectExtent
		/// <summary>
		/// The new modifier hides an inherited member of the same name. Bindings to this property
		/// therefore go through this dependency property and its synchronization callback.
		/// </summary>
		public new Stemmer.Cvb.Rect RectExtent
		{
            get { return (Stemmer.Cvb.Rect)GetValue(RectExtentProperty); }
            set { SetValue(RectExtentProperty, value); }
        }

		private static DependencyProperty CreateRectExtentProperty()
        {
            return DependencyProperty.Register("RectExtent", typeof(Stemmer.Cvb.Rect), typeof(ModelFrameOverlay),
                new PropertyMetadata(default(Stemmer.Cvb.Rect), OnRectExtentChanged));
        }

        /// <summary>
        /// Spreads an integer rectangle into the four FeatureExtent sides and into RectDExtent. The
        /// guard flag stops each of those assignments from writing back into RectExtent.
        /// </summary>
        private static void OnRectExtentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var @this = d as ModelFrameOverlay;
            if (@this == null || @this._extentUpdate)
                return;
            @this._extentUpdate = true;
            try
            {
                var rect = (Stemmer.Cvb.Rect)e.NewValue;
                @this.FeatureExtentLeft = rect.Left;
                @this.FeatureExtentTop = rect.Top;
                @this.FeatureExtentRight = rect.Right;
                @this.FeatureExtentBottom = rect.Bottom;
                // The guard keeps the extent handlers out, so the third form is set here.
                @this.RectDExtent = new RectD(rect.Left, rect.Top, rect.Right, rect.Bottom);
            }
            finally
            {
                @this._extentUpdate = false;
            }
        }   
    #endregion

    #region RectDExtent
		public RectD RectDExtent
		{
            get { return (RectD)GetValue(RectDExtentProperty); }
            set { SetValue(RectDExtentProperty, value); }
        }

        private static DependencyProperty CreateRectDExtentProperty()
        {
            // All four sides default to NaN, which matches the NaN defaults given to the
            // FeatureExtent sides in the static constructor.
            return DependencyProperty.Register("RectDExtent", typeof(RectD), typeof(ModelFrameOverlay),
                new PropertyMetadata(new RectD(double.NaN, double.NaN, double.NaN, double.NaN), OnRectDExtentChanged));
        }

        /// <summary>
        /// Mirrors OnRectExtentChanged in the other direction. Each side is truncated to int for
        /// RectExtent, so 3.9 becomes 3, and the double values go to the FeatureExtent sides
        /// unchanged.
        /// </summary>
        private static void OnRectDExtentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var @this = d as ModelFrameOverlay;
            if (@this == null || @this._extentUpdate)
                return;
            @this._extentUpdate = true;
            try
            {
                var rect = (RectD)e.NewValue;
                @this.FeatureExtentLeft = rect.Left;
                @this.FeatureExtentTop = rect.Top;
                @this.FeatureExtentRight = rect.Right;
                @this.FeatureExtentBottom = rect.Bottom;
                // The guard keeps the extent handlers out, so the third form is set here.
                @this.RectExtent = new Stemmer.Cvb.Rect((int)rect.Left, (int)rect.Top, (int)rect.Right, (int)rect.Bottom);
            }
            finally
            {
                @this._extentUpdate = false;
            }
        }    
    #endregion

    #region Stroke changed
        /// <summary>
        /// Runs the base pen handling first. It then derives the fill from the stroke: a copy of
        /// the stroke brush at 30% opacity, or no background when the stroke is null.
        /// </summary>
        private static void OnStrokeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
            FeatureOverlay.OnPenPropsChanged(d, e);
			var @this = d as ModelFrameOverlay;
			if (@this == null)
				return;
            var strokeBrush = (Brush)e.NewValue;
			if (strokeBrush == null)
			{
                @this.Background = null;
				return;
			}
            // The brush is cloned so the stroke's own opacity is left alone. Freezing the copy
            // makes it read-only.
            var bckgBrush = strokeBrush.Clone();
            bckgBrush.Opacity = 0.3;
            bckgBrush.Freeze();
            @this.Background = bckgBrush;
		}
    #endregion

        /// <summary>
        /// A Visibility change can change IsVisible, which the coercion of ButtonBayVisible checks.
        /// </summary>
        private static void OnVisibilityChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            d.CoerceValue(ButtonBayVisibleProperty);
        }

        /// <summary>
        /// Registers this type's own default style and hooks its change handlers into inherited
        /// properties. It also sets a minimum size of 2 by 2 and NaN defaults for the four
        /// FeatureExtent sides.
        /// </summary>
        static ModelFrameOverlay()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(ModelFrameOverlay), 
                new FrameworkPropertyMetadata(typeof(ModelFrameOverlay)));
            StrokeProperty.OverrideMetadata(typeof(ModelFrameOverlay),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender, OnStrokeChanged));
            FrameworkElement.VisibilityProperty.OverrideMetadata(typeof(ModelFrameOverlay), 
                new FrameworkPropertyMetadata(Visibility.Visible, OnVisibilityChanged));
            FrameworkElement.MinWidthProperty.OverrideMetadata(typeof(ModelFrameOverlay),
                new FrameworkPropertyMetadata(2.0));
            FrameworkElement.MinHeightProperty.OverrideMetadata(typeof(ModelFrameOverlay),
                new FrameworkPropertyMetadata(2.0));
            FeatureExtentLeftProperty.OverrideMetadata(typeof(ModelFrameOverlay),
				new FrameworkPropertyMetadata(double.NaN, OnFeatureExtentLeftChanged));
            FeatureExtentTopProperty.OverrideMetadata(typeof(ModelFrameOverlay),
				new FrameworkPropertyMetadata(double.NaN, OnFeatureExtentTopChanged));
            FeatureExtentRightProperty.OverrideMetadata(typeof(ModelFrameOverlay),
				new FrameworkPropertyMetadata(double.NaN, OnFeatureExtentRightChanged));
            FeatureExtentBottomProperty.OverrideMetadata(typeof(ModelFrameOverlay),
				new FrameworkPropertyMetadata(double.NaN, OnFeatureExtentBottomChanged));
            // Starting or ending a drag or resize re-runs the bay coercion, so the bay hides
            // during the operation and can come back afterwards.
            IsDraggingKey.OverrideMetadata(typeof(ModelFrameOverlay), 
                new FrameworkPropertyMetadata(false, (d, e) => { d.CoerceValue(ButtonBayVisibleProperty); }));
            IsResizingKey.OverrideMetadata(typeof(ModelFrameOverlay),
                new FrameworkPropertyMetadata(false, (d, e) => { d.CoerceValue(ButtonBayVisibleProperty); }));
        }
        
        /// <summary>
        /// Scales the inherited font size to 90% once, when the overlay is created.
        /// </summary>
        public ModelFrameOverlay()
        {
			DefaultNonBorderOperation = RectPos.None;
            FontSize *= 0.9;
        }

		/// <summary>
		/// Decides which part of the frame a point hits. A point below the frame's lower edge that
		/// hits nothing counts as the body. A body hit is kept only if centre dragging is allowed,
		/// the zoom factor is NaN, or the point lies within 4 units of the crosshair on each axis.
		/// For example, with the crosshair at (50,30), the point (53,27) stays Body and (55,30)
		/// becomes None.
		/// </summary>
		protected override RectPos TranslateBorderRectPos(Point pt, RectPos rectPos)
		{
			if (rectPos == RectPos.None && pt.Y > ActualHeight)
				return (RectPos.Body);
            // Any position other than Body is decided by the base class.
            if (rectPos != RectPos.Body)
                return base.TranslateBorderRectPos(pt, rectPos);
            if (CanCenterDrag)
                return rectPos;
            if (double.IsNaN(ActualZoomFactor))
                return rectPos;
            var crossPt = CrosshairPt;
            if (new RectD(crossPt.X - 4.0, crossPt.Y - 4.0, crossPt.X + 4.0, crossPt.Y + 4.0)
                .Contains(pt.X, pt.Y))
                return rectPos;
			return RectPos.None;
		}
		
		/// <summary>
		/// Converts the relative feature position to render coordinates: add 0.5, then multiply by
		/// ActualZoomFactor. For example, RelativeFeatureX 10 at zoom 2 gives X 21.
		/// </summary>
		private Point CrosshairPt
		{
			get 
			{ 
				var feature = ActualZoomFactor;
				return new Point(
					(RelativeFeatureX + 0.5) * feature, 
					(RelativeFeatureY + 0.5) * feature); 
			}
		}
		
        /// <summary>
        /// Repositions a shown bay on every arrange, using the size just returned by the base
        /// class, so the bay follows size changes.
        /// </summary>
        protected override Size ArrangeOverride(Size arrangeBounds)
        {
            var result = base.ArrangeOverride(arrangeBounds);
			if (ButtonBayVisible) 
                PositionButtonBay(result);
            return result;
        }
        
        protected override void OnRender(DrawingContext drawingContext)
		{
			base.OnRender(drawingContext);
            if (NoBackgroundMouseEvents)
                return;
            // The transparent fill makes the whole render area hit-testable, not only the stroked
            // border.
            drawingContext.DrawRectangle(Brushes.Transparent, null, new System.Windows.Rect(RenderSize));
        }

        #region Implementation
        /// <summary>
        /// Uses the current RenderSize, for callers that run outside an arrange pass.
        /// </summary>
        private void PositionButtonBay()
        {
            PositionButtonBay(RenderSize);
        }

        /// <summary>
        /// Places the bay horizontally and sets only its X. If the bay is shorter than the
        /// crosshair's Y, it is placed inside: on the right edge when it fits to the right of the
        /// crosshair, otherwise at 0 when it fits to the left. If neither fits, a bay taller than
        /// the overlay goes outside on the left and any other bay goes outside on the right. For
        /// example, an overlay of 200 by 100, a crosshair at (50,60) and a bay of 80 by 40 give X =
        /// 120.
        /// </summary>
        private void PositionButtonBay(Size thisSize)
        {
            if (_buttonBayAdorner == null)
                return;
            var buttonBayArrangeSize = _buttonBayAdorner.DesiredSize;
            var crosshairPt = CrosshairPt;
            if (buttonBayArrangeSize.Height < crosshairPt.Y)
            {
                if (buttonBayArrangeSize.Width < thisSize.Width - crosshairPt.X)
                {
                    _buttonBayAdorner.X = thisSize.Width - buttonBayArrangeSize.Width;
                    return;
                }
                else if (buttonBayArrangeSize.Width < crosshairPt.X)
                {
                    _buttonBayAdorner.X = 0;
                    return;
                }
            }
            if (buttonBayArrangeSize.Height > thisSize.Height)
            {
                _buttonBayAdorner.X = -buttonBayArrangeSize.Width;
                return;
            }
            _buttonBayAdorner.X = thisSize.Width;
        }
        #endregion

        #region Members
        /// <summary>
        /// Holds the wrapper for the current ButtonBayContent. It is null when there is no content.
        /// </summary>
        private ContentAdorner _buttonBayAdorner;
		/// <summary>
		/// Set while one extent form is being copied into the others, so the change callbacks
		/// raised by that copy return at once instead of copying again.
		/// </summary>
		private bool _extentUpdate;
        #endregion
    }
}
