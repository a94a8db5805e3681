/*
 * Drag thumb that moves the origin of a feature selection overlay on a display canvas. OnDragDelta
 * gets the drag movement from GetDragDelta, which converts it from screen pixels to image pixels.
 * It adds that movement to the overlay's current origin, clamps the result with
 * ApplyCoordinateRestrictions and writes it back. HookPoint picks the part that is moved, and only
 * Origin has any effect. Releasing the left button leaves the event unhandled, so the parent
 * canvas still sees the click.
 */
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Stemmer.Cvb.Wpf.Adorners;
using Stemmer.Cvb.Wpf.Controls;
using Stemmer.Cvb.Wpf.Overlays;
using TeachBench.PolimagoCR.Overlays;

namespace TeachBench.PolimagoCR.Adorners
{
    public class FeatureSelectionMoveThumb : DisplayCanvasThumbObject
    {
        /// <summary>
        /// Defaults to None, in which case a drag computes a position but writes nothing back to
        /// the overlay.
        /// </summary>
        public static readonly DependencyProperty HookPointProperty = DependencyProperty.Register("HookPoint",
                                                                                                typeof (HookPoint),
                                                                                                typeof
                                                                                                    (FeatureSelectionMoveThumb),
                                                                                                new PropertyMetadata(HookPoint.None));
        public HookPoint HookPoint
        {
            get { return (HookPoint)GetValue(HookPointProperty); }
            set { SetValue(HookPointProperty, value); }
        }

        private const HookPoint HOOKPOINTDEFAULT = HookPoint.None;

        protected override void OnDragDelta(DragDeltaEventArgs e)
        {
            base.OnDragDelta(e);

            if (Overlay == null) return;

            var change = GetDragDelta(e);

            var feOverlay = Overlay as FeatureSelectionOverlay;

            // The drag starts from the current origin only when the origin is moved; for other
            // hook points x and y start at zero and the result is not stored.
            double x = 0, y = 0;
            if (HookPoint == HookPoint.Origin)
            {
                x = feOverlay.OriginX;
                y = feOverlay.OriginY;
            }

            x += change.X;
	        y += change.Y;
	        // Clamping after adding the movement keeps the origin inside the image: origin x 3
	        // with a movement of -10 gives -7, which is clamped to 0.
	        ApplyCoordinateRestrictions(ref x, ref y);

            if (HookPoint == HookPoint.Origin)
            {
                feOverlay.OriginX = x;
                feOverlay.OriginY = y;
            }
        }

        protected virtual Point GetDragDelta(DragDeltaEventArgs e)
        {
            if (Overlay == null) return new Point(0.0, 0.0);

            Point delta = new Point(e.HorizontalChange, e.VerticalChange);

            var imgOverlay = Overlay as ImageOverlay;
            // With ZoomActualImageToOverlay the drag arrives in zoomed screen units, and dividing
            // by the zoom factor gives image pixels; a 20-pixel drag at zoom 2 moves the origin by
            // 10 image pixels.
            if (imgOverlay != null && imgOverlay.AutoScaleContent == AutoScaleContent.ZoomActualImageToOverlay)
            {
                delta.X /= Overlay.ActualZoomFactor;
                delta.Y /= Overlay.ActualZoomFactor;
            }
            return delta;
        }

        protected virtual void ApplyCoordinateRestrictions(ref double x, ref double y)
        {
            // Limits apply only in RestrictToCanvasImageBounds mode. The lower bound 0 holds even
            // without an image, while the upper bound is the last valid pixel index (639 for width
            // 640) and applies only when the canvas has an image source.
            if (PlacementLimits == Stemmer.Cvb.Wpf.Adorners.PlacementMode.RestrictToCanvasImageBounds)
            {
                if (x < 0.0) x = 0.0;
                if (y < 0.0) y = 0.0;

                if (Canvas != null && Canvas.ImageSource != null)
                {
                    int maxX = Canvas.ImageSource.PixelWidth - 1;
                    int maxY = Canvas.ImageSource.PixelHeight - 1;

                    if (x > maxX) x = maxX;
                    if (y > maxY) y = maxY;
                }
            }
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            // otherwise mouse click input events are not fortwarded to the parent canvas
            e.Handled = false;
        }
    }
}
