/*
 * Lets a user drag one of four handle points of a polar transform overlay on a display canvas.
 * Each thumb is tagged with a HookPoint. On every drag step, OnDragDelta reads that point's
 * coordinate from the overlay and adds the movement from GetDragDelta, which rescales screen
 * movement to image pixels under zoom. It then clamps the result with ApplyCoordinateRestrictions
 * and writes it back to the same point. A thumb left at HookPoint.None changes no overlay value.
 */
using Stemmer.Cvb.Wpf.Overlays;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using TeachBench.ImageProcessors.Core.Overlays;
using Stemmer.Cvb.Wpf.Adorners;

namespace TeachBench.ImageProcessors.Core.Adorners
{
    /// <summary>
    /// Hook point of a polar transform overlay that can be dragged
    /// </summary>
    public enum HookPoint
    {
        None,
        CenterPoint,
        StartPoint,
        EndPoint,
        InnerRadiusPoint
    }

    public class PolarTransformMoveThumb : DisplayCanvasThumbObject
    {
        /// <summary>
        /// This is the default of the HookPoint dependency property, so a thumb that is never
        /// assigned a point moves nothing when dragged.
        /// </summary>
        private const HookPoint HookPointDefault = HookPoint.None;

        #region Public Properties

        /// <summary>
        /// Registered as a dependency property so each thumb's hook point can be set or bound from
        /// XAML.
        /// </summary>
        public static readonly DependencyProperty HookPointProperty =
            DependencyProperty.Register(nameof(HookPoint), typeof(HookPoint), typeof(PolarTransformMoveThumb),
                new PropertyMetadata(HookPointDefault));

        public HookPoint HookPoint
        {
            get => (HookPoint)GetValue(HookPointProperty);
            set => SetValue(HookPointProperty, value);
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="PolarTransformMoveThumb"/> class.
        /// </summary>
        public PolarTransformMoveThumb()
        {
        }

        #endregion

        #region Event Handler

        /// <summary>
        /// Called when [drag delta].
        /// </summary>
        /// <param name="e">The <see cref="DragDeltaEventArgs"/> instance containing the event data.</param>
        protected override void OnDragDelta(DragDeltaEventArgs e)
        {
            base.OnDragDelta(e);

            // With no overlay attached there is no coordinate to move, so the drag step is
            // ignored.
            if (Overlay == null)
                return;

            // The delta comes back already scaled to image pixels when the overlay zooms its
            // content.
            var dragDelta = GetDragDelta(e);

            var overlay = Overlay as PolarTransformOverlay;
            // Coordinates start at 0, so with HookPoint.None the first switch leaves them there
            // and the second switch writes nothing back.
            double x = 0.0;
            double y = 0.0;

            //save original coordinate
            switch (HookPoint)
            {
                case HookPoint.CenterPoint:
                    x = overlay.CenterPointX;
                    y = overlay.CenterPointY;
                    break;
                case HookPoint.StartPoint:
                    x = overlay.StartPointX;
                    y = overlay.StartPointY;
                    break;
                case HookPoint.EndPoint:
                    x = overlay.EndPointX;
                    y = overlay.EndPointY;
                    break;
                case HookPoint.InnerRadiusPoint:
                    x = overlay.InnerRadiusPointX;
                    y = overlay.InnerRadiusPointY;
                    break;
            }

            //apply delta change
            x += dragDelta.X;
            y += dragDelta.Y;

            //check restrictions
            ApplyCoordinateRestrictions(ref x, ref y);

            //set new coordinate
                switch (HookPoint)
                {
                    case HookPoint.CenterPoint:
                        overlay.CenterPointX = x;
                        overlay.CenterPointY = y;
                        break;
                    case HookPoint.StartPoint:
                        overlay.StartPointX = x;
                        overlay.StartPointY = y;
                        break;
                    case HookPoint.EndPoint:
                        overlay.EndPointX = x;
                        overlay.EndPointY = y;
                        break;
                    case HookPoint.InnerRadiusPoint:
                        overlay.InnerRadiusPointX = x;
                        overlay.InnerRadiusPointY = y;
                        break;
                }
        }

        /// <summary>
        /// Gets the drag delta considering image zoom if available
        /// </summary>
        /// <param name="e">The <see cref="DragDeltaEventArgs"/> instance containing the event data.</param>
        protected virtual Point GetDragDelta(DragDeltaEventArgs e)
        {
            if (Overlay == null)
                return new Point(0, 0);

            Point dragDelta = new Point(e.HorizontalChange, e.VerticalChange);

            //adjust to zoom
            if (Overlay is ImageOverlay && ((ImageOverlay)Overlay).AutoScaleContent == Stemmer.Cvb.Wpf.Controls.AutoScaleContent.Zoom)
            {
                // Under zoom, screen movement is divided by the zoom factor: a 10-unit drag at
                // zoom factor 2 moves the point by 5 pixels. Other overlays pass the raw change
                // through.
                dragDelta.X /= Overlay.ActualZoomFactor;
                dragDelta.Y /= Overlay.ActualZoomFactor;
            }

            return dragDelta;
        }

        /// <summary>
        /// Restricts the coordinate to existing images is placement limit is enabled
        /// </summary>
        protected virtual void ApplyCoordinateRestrictions(ref double x, ref double y)
        {
            // Only the InsideCanvas mode clamps; any other placement mode leaves the coordinate
            // unchanged.
            if (PlacementLimits == Stemmer.Cvb.Wpf.Adorners.PlacementMode.InsideCanvas)
            {
                // The lower bound of 0 applies even when no image is loaded.
                if (x < 0)
                    x = 0;
                if (y < 0)
                    y = 0;

                if (Canvas != null && Canvas.ImageSource != null)
                {
                    // Upper bounds are the last valid pixel index. For a 640 x 480 image, x is
                    // clamped to 639 and y to 479, so a drag to x = 700 lands on 639.
                    int maxX = Canvas.ImageSource.PixelWidth - 1;
                    int maxY = Canvas.ImageSource.PixelHeight - 1;

                    if (x > maxX)
                        x = maxX;
                    if (y > maxY)
                        y = maxY;
                }
            }
        }

        /// <summary>
        /// Called when [mouse button up].
        /// </summary>
        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            // Handled is reset after the base handler so the mouse-up keeps routing to elements
            // further up the tree.
            e.Handled = false;
        }

        #endregion
    }
}
