/*
 * Keeps the handles of an annular sector used for a polar transform consistent. The shape is a
 * center, a start point and an end point on the outer circle, and an inner point and a B inner
 * point on the inner circle along the start and end directions, plus the derived InnerRadius,
 * OuterRadius, StartAngle and TotalAngle. Each change handler passes the new value to the static
 * update helpers, which recompute the dependent points and parameters. Those helpers write further
 * dependency properties whose handlers would fire in turn, so the shared _blockRecursion flag
 * stays set for the whole update and the nested handlers return at once. Moving the center shifts
 * all four points by the same offset, and the handle and line sizes are rescaled whenever the zoom
 * factor changes.
 */
using System.Windows;
using System.Windows.Media;
using Stemmer.Cvb.Wpf.Overlays;
using Stemmer.Cvb.Wpf.Controls;
using System;
using Stemmer.Cvb.Wpf;

namespace TeachBench.ImageProcessors.Core.Overlays
{
    public partial class PolarTransformOverlay : NonClippingImageOverlay
    {
        #region private variable

        /// <summary>
        /// Set while a handler or helper writes other properties of this overlay. Every change
        /// handler returns at once while it is true, so one change is applied a single time instead
        /// of cascading through the handlers of the properties it rewrites. Each handler clears it
        /// again after its update.
        /// </summary>
        private bool _blockRecursion;

        #endregion
        #region implementation

        /// <summary>
        /// Ignores the requested value and always returns CenterAt1x1, so this overlay's pixel
        /// coordinate system cannot be changed through the property.
        /// </summary>
        private static object CoercePixelCoordinateSystem(DependencyObject d, object v)
        {
            return PixelCoordinateSystem.CenterAt1x1;
        }

        #endregion
        #region constructor
        static PolarTransformOverlay()
        {
            // The PixelCoordinateSystem override fixes the default and, through the coercion
            // callback, every value set later to CenterAt1x1. The ActualZoomFactor override
            // registers OnActualZoomFactorChanged so that handle and line sizes follow the zoom.
            ImageOverlay.PixelCoordinateSystemProperty.OverrideMetadata(
                typeof(PolarTransformOverlay),
                new FrameworkPropertyMetadata(PixelCoordinateSystem.CenterAt1x1, null, CoercePixelCoordinateSystem));
            OverlayBase.ActualZoomFactorKey.OverrideMetadata(
                typeof(PolarTransformOverlay),
                new PropertyMetadata(double.NaN, OnActualZoomFactorChanged));
        }

        public PolarTransformOverlay()
        {
            InitializeComponent();
        }

#pragma warning disable 108
        protected static void OnActualZoomFactorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
#pragma warning restore 108

        {
            // Runs ImageOverlay's handler first, then rescales both sizes. For example, with an
            // InverseActualZoomFactor of 0.5 the default EllipseSize 15 gives 7.5 and the default
            // StrokeThickness 1 gives 0.5.
            ImageOverlay.OnActualZoomFactorChanged(d, e);
            var o = d as PolarTransformOverlay;
            if (o == null) return;

            o.EffectiveEllipseSize = o.EllipseSize * o.InverseActualZoomFactor;
            o.EffectiveLineWidth = o.StrokeThickness * o.InverseActualZoomFactor;
        }

        #endregion

        #region StartX dependency property
        private const double StartPointXDefault = 15;
        /// <summary>
        /// Identifies the <see cref="StartPointX"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty StartPointXProperty =
                DependencyProperty.Register(
                        "StartPointX",
                        typeof(double),
                        typeof(PolarTransformOverlay),
                        new PropertyMetadata(StartPointXDefault, OnStartPointXChanged));


    
        /// <summary>
        /// Keeps the end point at the same radius as the new start point, then rebuilds the inner
        /// points, radii and angles from the current inner point.
        /// </summary>
        protected static void OnStartPointXChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            //When the Start point change
            var o = d as PolarTransformOverlay;
            if (o == null) return;
            
            // Returns when the change came from an update helper, so those writes are not
            // processed a second time.
            if (o._blockRecursion)
                return;

            o._blockRecursion = true;
            var newval = (double)e.NewValue;
            // With isStartPoint true, the end point moves along its own direction from the center
            // to the new start point's distance.
            updateEndPoint(o, newval, o.StartPointY, true);
            // Must run after the end point has moved: it reads the start point for the inner
            // direction and OuterRadius, and the end point for the B point and TotalAngle.
            updateInnerRadiusPoint(o, o.InnerRadiusPointX, o.InnerRadiusPointY);
            o._blockRecursion = false;
        }
        /// <summary>
        /// Gets or sets the <see cref="StartPointX"/>.
        /// This is a dependency property.
        /// </summary>
        public double StartPointX
        {
            get
            {
                return (double)GetValue(StartPointXProperty);
            }
            set
            {
                SetValue(StartPointXProperty, value);
            }
        }
        #endregion

        #region StartY dependency property
        private const double StartPointYDefault = 1;
        /// <summary>
        /// Identifies the <see cref="StartPointY"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty StartPointYProperty =
                DependencyProperty.Register(
                        "StartPointY",
                        typeof(double),
                        typeof(PolarTransformOverlay),
                        new PropertyMetadata(StartPointYDefault, OnStartPointYChanged));


 
        /// <summary>
        /// Same as OnStartPointXChanged, with the new value taken as the start point's Y.
        /// </summary>
        protected static void OnStartPointYChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var o = d as PolarTransformOverlay;
            if (o == null) return;

            if (o._blockRecursion)
                return;

            o._blockRecursion = true;
            var newval = (double)e.NewValue;
            updateEndPoint(o, o.StartPointX, newval, true);
            updateInnerRadiusPoint(o, o.InnerRadiusPointX, o.InnerRadiusPointY);
            o._blockRecursion = false;
        }
        /// <summary>
        /// Gets or sets the <see cref="StartPointY"/>.
        /// This is a dependency property.
        /// </summary>
        public double StartPointY
        {
            get
            {
                return (double)GetValue(StartPointYProperty);
            }
            set
            {
                SetValue(StartPointYProperty, value);
            }
        }
        #endregion
        #region Cal 2 point
        private const double EndPointXDefault = 15;
        /// <summary>
        /// Identifies the <see cref="EndPointX"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty EndPointXProperty =
                DependencyProperty.Register(
                        "EndPointX",
                        typeof(double),
                        typeof(PolarTransformOverlay),
                        new PropertyMetadata(EndPointXDefault, OnEndPointXChanged));



        /// <summary>
        /// Mirrors the start point handlers: isStartPoint false makes updateEndPoint move the start
        /// point to the new end point's radius, and the inner values are then rebuilt.
        /// </summary>
        protected static void OnEndPointXChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var o = d as PolarTransformOverlay;
            if (o == null) return;

            if (o._blockRecursion)
                return;

            o._blockRecursion = true;
            var newval = (double)e.NewValue;
            updateEndPoint(o, newval, o.EndPointY, false);
            updateInnerRadiusPoint(o, o.InnerRadiusPointX, o.InnerRadiusPointY);
            o._blockRecursion = false;
        }
        /// <summary>
        /// Gets or sets the <see cref="EndPointX"/>.
        /// This is a dependency property.
        /// </summary>
        public double EndPointX
        {
            get
            {
                return (double)GetValue(EndPointXProperty);
            }
            set
            {
                SetValue(EndPointXProperty, value);
            }
        }

        private const double EndPointYDefault = 1;
        /// <summary>
        /// Identifies the <see cref="EndPointY"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty EndPointYProperty =
                DependencyProperty.Register(
                        "EndPointY",
                        typeof(double),
                        typeof(PolarTransformOverlay),
                        new PropertyMetadata(EndPointYDefault, OnEndPointYChanged));



        /// <summary>
        /// Same as OnEndPointXChanged, for the end point's Y.
        /// </summary>
        protected static void OnEndPointYChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var o = d as PolarTransformOverlay;
            if (o == null) return;

            if (o._blockRecursion)
                return;

            o._blockRecursion = true;
            var newval = (double)e.NewValue;
            updateEndPoint(o, o.EndPointX, newval, false);
            updateInnerRadiusPoint(o, o.InnerRadiusPointX, o.InnerRadiusPointY);
            o._blockRecursion = false;
        }
        /// <summary>
        /// Gets or sets the <see cref="EndPointY"/>.
        /// This is a dependency property.
        /// </summary>
        public double EndPointY
        {
            get
            {
                return (double)GetValue(EndPointYProperty);
            }
            set
            {
                SetValue(EndPointYProperty, value);
            }
        }

        private const double CenterPointXDefault = 1;
        /// <summary>
        /// Identifies the <see cref="CenterPointX"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty CenterPointXProperty =
                DependencyProperty.Register(
                        "CenterPointX",
                        typeof(double),
                        typeof(PolarTransformOverlay),
                        new PropertyMetadata(CenterPointXDefault,OnCenterPointXChanged));


        /// <summary>
        /// Shifts the whole shape: the start, end and both inner points move by the change in X.
        /// For example, a center moving from 100 to 110 adds 10 to each of them, so radii and
        /// angles stay the same and nothing else is recomputed. The guard stops the handlers of the
        /// four moved coordinates from running.
        /// </summary>
        protected static void OnCenterPointXChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
             var o = d as PolarTransformOverlay;
            if (o == null) return;

            if (o._blockRecursion)
                return;

            o._blockRecursion = true;
            var oldval = (double)e.OldValue;
            // NewValue minus OldValue, which can be negative.
            double distance = (double)e.NewValue - oldval;
            o.StartPointX += distance;
            o.EndPointX += distance;
            o.InnerRadiusPointX += distance;
            o.InnerRadiusPointBX += distance;
            o._blockRecursion = false;
        
            
         }
        /// <summary>
        /// Gets or sets the <see cref="CenterPointX"/>.
        /// This is a dependency property.
        /// </summary>
        public double CenterPointX
        {
            get
            {
                return (double)GetValue(CenterPointXProperty);
            }
            set
            {
                // Values outside 0..Width are dropped without notice; if Width is NaN every
                // comparison is false and nothing is stored. Bindings, styles and direct SetValue
                // calls do not go through this wrapper, so they skip the check.
                if (value >= 0 && value <= Width)
                    SetValue(CenterPointXProperty, value);
            }
        }

        private const double CenterPointYDefault = 1;
       /// <summary>
        /// Identifies the <see cref="CenterPointY"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty CenterPointYProperty =
                DependencyProperty.Register(
                        "CenterPointY",
                        typeof(double),
                        typeof(PolarTransformOverlay),
                        new PropertyMetadata(CenterPointYDefault,OnCenterPointYChanged));


        /// <summary>
        /// Same shift as OnCenterPointXChanged, applied to the Y coordinates.
        /// </summary>
        protected static void OnCenterPointYChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
             var o = d as PolarTransformOverlay;
            if (o == null) return;

            if (o._blockRecursion)
                return;

            o._blockRecursion = true;
            var oldval = (double)e.OldValue;
            double distance = (double)e.NewValue - oldval;
            o.StartPointY += distance;
            o.EndPointY += distance;
            o.InnerRadiusPointY += distance;
            o.InnerRadiusPointBY += distance;
            o._blockRecursion = false;
            
            
         }
        /// <summary>
        /// Gets or sets the <see cref="CenterPointY"/>.
        /// This is a dependency property.
        /// </summary>
        public double CenterPointY
        {
            get
            {
                return (double)GetValue(CenterPointYProperty);
            }
            set
            {
                // Same range check as CenterPointX, against Height.
                if (value >= 0  &&  value <= Height)
                    SetValue(CenterPointYProperty, value);
            }
        }
        #endregion
        #region InnerRadiusPoint dependency property
        private const double InnerRadiusPointXDefault = 5;
        /// <summary>
        /// Identifies the <see cref="InnerRadiusPointX"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty InnerRadiusPointXProperty =
                DependencyProperty.Register(
                        "InnerRadiusPointX",
                        typeof(double),
                        typeof(PolarTransformOverlay),
                        new PropertyMetadata(InnerRadiusPointXDefault, OnInnerRadiusPointXChanged));



        /// <summary>
        /// Lays the moved point's distance from the center along the start direction, clamps the
        /// result between the center and the start point, and rebuilds the B point, radii and
        /// angles from it.
        /// </summary>
        protected static void OnInnerRadiusPointXChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var o = d as PolarTransformOverlay;
            if (o == null) return;

            if (o._blockRecursion)
                return;

            o._blockRecursion = true;
            var newval = (double)e.NewValue;
            updateInnerRadiusPoint(o, newval, o.InnerRadiusPointY);
            o._blockRecursion = false;
        }
        /// <summary>
        /// Gets or sets the <see cref="InnerRadiusPointX"/>.
        /// This is a dependency property.
        /// </summary>
        public double InnerRadiusPointX
        {
            get
            {
                return (double)GetValue(InnerRadiusPointXProperty);
            }
            set
            {
                SetValue(InnerRadiusPointXProperty, value);
            }
        }

        private const double InnerRadiusPointYDefault = 1;
        /// <summary>
        /// Identifies the <see cref="InnerRadiusPointY"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty InnerRadiusPointYProperty =
                DependencyProperty.Register(
                        "InnerRadiusPointY",
                        typeof(double),
                        typeof(PolarTransformOverlay),
                        new PropertyMetadata(InnerRadiusPointYDefault, OnInnerRadiusPointYChanged));



        /// <summary>
        /// Same as OnInnerRadiusPointXChanged, for the Y coordinate.
        /// </summary>
        protected static void OnInnerRadiusPointYChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var o = d as PolarTransformOverlay;
            if (o == null) return;

            if (o._blockRecursion)
                return;

            o._blockRecursion = true;
            var newval = (double)e.NewValue;
            updateInnerRadiusPoint(o, o.InnerRadiusPointX, newval);
            o._blockRecursion = false;
        }
        /// <summary>
        /// Gets or sets the <see cref="InnerRadiusPointY"/>.
        /// This is a dependency property.
        /// </summary>
        public double InnerRadiusPointY
        {
            get
            {
                return (double)GetValue(InnerRadiusPointYProperty);
            }
            set
            {
                SetValue(InnerRadiusPointYProperty, value);
            }
        }
        private const double InnerRadiusPointBXDefault = 5;
        /// <summary>
        /// Identifies the <see cref="InnerRadiusPointBX"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty InnerRadiusPointBXProperty =
                DependencyProperty.Register(
                        "InnerRadiusPointBX",
                        typeof(double),
                        typeof(PolarTransformOverlay),
                        new PropertyMetadata(InnerRadiusPointBXDefault, OnInnerRadiusPointBXChanged));



        /// <summary>
        /// The B point is handled like the inner point: only its distance from the center is used.
        /// Both inner points are then rewritten along the start and end directions, so B can only
        /// slide along the end direction.
        /// </summary>
        protected static void OnInnerRadiusPointBXChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var o = d as PolarTransformOverlay;
            if (o == null) return;

            if (o._blockRecursion)
                return;

            o._blockRecursion = true;
            var newval = (double)e.NewValue;
            updateInnerRadiusPoint(o, newval, o.InnerRadiusPointBY);
            o._blockRecursion = false;
        }
        /// <summary>
        /// Gets or sets the <see cref="InnerRadiusPointBX"/>.
        /// This is a dependency property.
        /// </summary>
        public double InnerRadiusPointBX
        {
            get
            {
                return (double)GetValue(InnerRadiusPointBXProperty);
            }
            set
            {
                SetValue(InnerRadiusPointBXProperty, value);
            }
        }

        private const double InnerRadiusPointBYDefault = 1;
        /// <summary>
        /// Identifies the <see cref="InnerRadiusPointBY"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty InnerRadiusPointBYProperty =
                DependencyProperty.Register(
                        "InnerRadiusPointBY",
                        typeof(double),
                        typeof(PolarTransformOverlay),
                        new PropertyMetadata(InnerRadiusPointBYDefault, OnInnerRadiusPointBYChanged));



        /// <summary>
        /// Same as OnInnerRadiusPointBXChanged, for the Y coordinate.
        /// </summary>
        protected static void OnInnerRadiusPointBYChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var o = d as PolarTransformOverlay;
            if (o == null) return;

            if (o._blockRecursion)
                return;

            o._blockRecursion = true;
            var newval = (double)e.NewValue;
            updateInnerRadiusPoint(o,o.InnerRadiusPointBX, newval);
            o._blockRecursion = false;
        }
        /// <summary>
        /// Gets or sets the <see cref="InnerRadiusPointBY"/>.
        /// This is a dependency property.
        /// </summary>
        public double InnerRadiusPointBY
        {
            get
            {
                return (double)GetValue(InnerRadiusPointBYProperty);
            }
            set
            {
                SetValue(InnerRadiusPointBYProperty, value);
            }
        }

        #endregion
        #region  Parameters
        /// <summary>
        /// Identifies the <see cref="InnerRadius"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty InnerRadiusProperty =
                DependencyProperty.Register(
                        "InnerRadius",
                        typeof(double),
                        typeof(PolarTransformOverlay),
                        new PropertyMetadata(50D, OnInnerRadiusChanged));


        /// <summary>
        /// Moves both inner points to the new radius. updateInnerRadiusPointFromRadius may clamp
        /// that radius and write the clamped value back to InnerRadius while the guard is set.
        /// </summary>
        protected static void OnInnerRadiusChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {

            var o = d as PolarTransformOverlay;
            if (o == null) return;

            if (o._blockRecursion)
                return;

            o._blockRecursion = true;
            var newval = (double)e.NewValue;
            updateInnerRadiusPointFromRadius(o, newval);
            o._blockRecursion = false;
            return;
            
        }
        /// <summary>
        /// Gets or sets the <see cref="InnerRadius"/>.
        /// This is a dependency property.
        /// </summary>
        public double InnerRadius
        {
            get
            {
                return (double)GetValue(InnerRadiusProperty);
            }
            set
            {
                SetValue(InnerRadiusProperty, value);
            }
        }


        private const double OuterRadiusDefault = 14;
       /// <summary>
        /// Identifies the <see cref="OuterRadius"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty OuterRadiusProperty =
                DependencyProperty.Register(
                        "OuterRadius",
                        typeof(double),
                        typeof(PolarTransformOverlay),
                        new PropertyMetadata(OuterRadiusDefault, OnOuterRadiusChanged));


        /// <summary>
        /// Moves only the start and end points, along their current directions, to the new outer
        /// radius; the inner points and InnerRadius keep their values.
        /// </summary>
        protected static void OnOuterRadiusChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {

            var o = d as PolarTransformOverlay;
            if (o == null) return;

            if (o._blockRecursion)
                return;

            o._blockRecursion = true;
            var newval = (double)e.NewValue;
            // isInnerRadius is false, so the distance is used as given, without the reduction by
            // one.
            updateEndAndStartPointForRadius(o, newval, false);
            o._blockRecursion = false;
            return;
            
        }
        /// <summary>
        /// Gets or sets the <see cref="OuterRadius"/>.
        /// This is a dependency property.
        /// </summary>
        public double OuterRadius
        {
            get
            {
                return  (double)GetValue(OuterRadiusProperty);
            }
            set
            {
                SetValue(OuterRadiusProperty, value);
            }
        }

        private const double TotalAngleDefault = 359;
        /// <summary>
        /// Identifies the <see cref="TotalAngle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TotalAngleProperty =
                DependencyProperty.Register(
                        "TotalAngle",
                        typeof(double),
                        typeof(PolarTransformOverlay),
                        new PropertyMetadata(TotalAngleDefault, OnTotalAngleChanged));


        /// <summary>
        /// Places the start and end points on the outer circle from StartAngle and the new total.
        /// It then rebuilds the inner points, which re-derives StartAngle and TotalAngle from the
        /// geometry and folds them into 0..360: a TotalAngle of 400 puts the end at start + 40
        /// degrees and is stored back as 40.
        /// </summary>
        protected static void OnTotalAngleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {

            var o = d as PolarTransformOverlay;
            if (o == null) return;

            if (o._blockRecursion)
                return;

            o._blockRecursion = true;
            var newval = (double)e.NewValue;
            updateEndAndStartPointForAngles(o, o.StartAngle, newval);
            updateInnerRadiusPoint(o, o.InnerRadiusPointX, o.InnerRadiusPointY);
            o._blockRecursion = false;

        }
        /// <summary>
        /// Gets or sets the <see cref="TotalAngle"/>.
        /// This is a dependency property.
        /// </summary>
        public double TotalAngle
        {
            get
            {
                return (double)GetValue(TotalAngleProperty);
            }
            set
            {
                SetValue(TotalAngleProperty, value);
            }
        }

        private const double StartAngleDefault = -1;
        /// <summary>
        /// Identifies the <see cref="StartAngle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty StartAngleProperty =
                DependencyProperty.Register(
                        "StartAngle",
                        typeof(double),
                        typeof(PolarTransformOverlay),
                        new PropertyMetadata(StartAngleDefault, OnStartAngleChanged));


        /// <summary>
        /// Same as OnTotalAngleChanged, using the new start angle; a start angle of -1 comes back
        /// from the re-derivation as 359.
        /// </summary>
        protected static void OnStartAngleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {

            var o = d as PolarTransformOverlay;
            if (o == null) return;

            if (o._blockRecursion)
                return;

            o._blockRecursion = true;
            var newval = (double)e.NewValue;
            updateEndAndStartPointForAngles(o, newval, o.TotalAngle);
            updateInnerRadiusPoint(o, o.InnerRadiusPointX, o.InnerRadiusPointY);
            o._blockRecursion = false;

        }
        /// <summary>
        /// Gets or sets the <see cref="StartAngle"/>.
        /// This is a dependency property.
        /// </summary>
        public double StartAngle
        {
            get
            {
                return (double)GetValue(StartAngleProperty);
            }
            set
            {
                SetValue(StartAngleProperty, value);
            }
        }
        #endregion
        #region EllipseSize dependency property
        private const double EllipseSizeDefault = 15;
        /// <summary>
        /// Identifies the <see cref="EllipseSize"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty EllipseSizeProperty =
                DependencyProperty.Register(
                        "EllipseSize",
                        typeof(double),
                        typeof(PolarTransformOverlay),
                        new PropertyMetadata(EllipseSizeDefault, OnEllipseSizeChanged));

        /// <summary>
        /// Gets or sets the <see cref="EllipseSize"/>.
        /// This is a dependency property.
        /// </summary>
        public double EllipseSize
        {
            get
            {
                return (double)GetValue(EllipseSizeProperty);
            }
            set
            {
                SetValue(EllipseSizeProperty, value);
            }
        }

        /// <summary>
        /// Identifies the <see cref="EffectiveEllipseSize"/> dependency property key.
        /// </summary>
        private static readonly DependencyPropertyKey EffectiveEllipseSizePropertyKey =
                DependencyProperty.RegisterReadOnly(
                        "EffectiveEllipseSize",
                        typeof(double),
                        typeof(PolarTransformOverlay),
                        new FrameworkPropertyMetadata(0.0));

        /// <summary>
        /// Identifies the <see cref="EffectiveEllipseSize"/> dependency property.
        /// </summary>
        protected static readonly DependencyProperty EffectiveEllipseSizeProperty =
                EffectiveEllipseSizePropertyKey.DependencyProperty;

        /// <summary>
        /// Handles the EllipseSize side of the product; the zoom handler covers the zoom side.
        /// </summary>
        private static void OnEllipseSizeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var o = d as PolarTransformOverlay;
            if (o == null) return;

            o.EffectiveEllipseSize = o.EllipseSize * o.InverseActualZoomFactor;
        }

        /// <summary>
        /// Gets the effective ellipse size.
        /// </summary>
        /// <value>The effective size of the ellipse.</value>
        protected double EffectiveEllipseSize
        {
            get { return (double)GetValue(EffectiveEllipseSizeProperty); }
            // Writable only inside this class, through the read-only key.
            private set { SetValue(EffectiveEllipseSizePropertyKey, value); }
        }
        #endregion
 
        #region Pen style
        /// <summary>
        /// Identifies the <see cref="Stroke"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty StrokeProperty =
                DependencyProperty.Register("Stroke", typeof (Brush), typeof (PolarTransformOverlay));

        /// <summary>
        /// Gets or sets the <see cref="Brush"/> used to stroke the shape's outline.
        /// This is a dependency property.
        /// </summary>
        public Brush Stroke
        {
            get { return (Brush)GetValue(StrokeProperty); }
            set { SetValue(StrokeProperty, value); }
        }
        #endregion

        #region Pen size

        /// <summary>
        /// StrokeThickness has no change callback; EffectiveLineWidth is recomputed only in the
        /// zoom handler.
        /// </summary>
        private const double StrokeThicknessDefault = 1;

        /// <summary>
        /// Identifies the <see cref="StrokeThickness"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty StrokeThicknessProperty =
                DependencyProperty.Register(
                        "StrokeThickness",
                        typeof(double),
                        typeof(PolarTransformOverlay),
                        new PropertyMetadata(StrokeThicknessDefault));


        /// <summary>
        /// Gets or sets the <see cref="StrokeThickness"/>.
        /// This is a dependency property.
        /// </summary>
        public double StrokeThickness
        {
            get
            {
                return (double)GetValue(StrokeThicknessProperty);
            }
            set
            {
                SetValue(StrokeThicknessProperty, value);
            }
        }
        #endregion

        #region Update property
        /// <summary>
        /// Moves the opposite point to the distance of RPX,RPY from the center.
        /// </summary>
        private static void updateEndPoint(PolarTransformOverlay pto, double RPX, double RPY, bool isStartPoint)
        {
            // Skipped unless both center coordinates are positive, so a center at 0 on either axis
            // leaves the points unchanged.
            if (pto.CenterPointX > 0 && pto.CenterPointY > 0)
            {
                Point center = new Point(pto.CenterPointX, pto.CenterPointY);

                Point pointChanged = new Point(RPX, RPY);
                Point otherPoint = new Point(0,0);
                // The opposite point is the one that moves: the end point when the start point
                // changed, and the start point otherwise.
                if (isStartPoint)
                {
                    otherPoint = new Point(pto.EndPointX, pto.EndPointY);
                }
                else
                {
                    otherPoint = new Point(pto.StartPointX, pto.StartPointY);
                }


                // Only the length of this vector is used: the radius the moved point now has.
                Vector vcp = center - pointChanged;

                // center - otherPoint points away from the opposite point, so the factor -1 turns
                // it back toward it, and the length becomes the moved point's radius. Example:
                // center (10,10) and a start moved to (13,14) give a length of 5, so an end at
                // (10,2) becomes (10,5).
                Vector vco = center - otherPoint;
                vco.Normalize();
                vco *= -1 * vcp.Length;
                Point p = center + vco;
                // Writes go to the opposite point's properties; the calling handler holds the
                // guard, so their handlers do not run.
                if (isStartPoint)
                {
                    pto.EndPointX = p.X;
                    pto.EndPointY = p.Y;
                }
                else
                {
                    pto.StartPointX = p.X;
                    pto.StartPointY = p.Y;
                }
            }
            return;
        }

        /// <summary>
        /// Moves the start and end points along their current directions from the center to the
        /// given distance; with isInnerRadius the distance is first reduced by 1 and kept at 0 or
        /// above. Example: center (100,100), start (114,100), end (100,86) and distance 20 give
        /// start (120,100) and end (100,80); with isInnerRadius the distance becomes 19.
        /// </summary>
        private static void updateEndAndStartPointForRadius(PolarTransformOverlay pto, double distance,bool isInnerRadius)
        {
            if (pto.CenterPointX > 0 && pto.CenterPointY > 0)
            {
                Point center = new Point(pto.CenterPointX, pto.CenterPointY);
                Point start = new Point(pto.StartPointX, pto.StartPointY);
                Point end = new Point(pto.EndPointX, pto.EndPointY);

                Vector vs = center - start;
                Vector ve = center - end;

                vs.Normalize();
                if (isInnerRadius)
                {
                    distance--;
                    if (distance < 0)
                    {
                        distance = 0;
                    }
                }
                // The factor -1 turns center - start into a direction from the center toward the
                // start point.
                vs *= -1 * distance;
                Point ps = center + vs;
                pto.StartPointX = ps.X;
                pto.StartPointY = ps.Y;

                ve.Normalize();
                ve *= -1 * distance;
                Point pe = center + ve;
                pto.EndPointX = pe.X;
                pto.EndPointY = pe.Y;
            }
            return;

        }

        /// <summary>
        /// Places the start and end points on the circle of radius OuterRadius, converting degrees
        /// to radians. In WPF coordinates y grows downward, so increasing angles run clockwise on
        /// screen. Example: center (100,100), OuterRadius 14, startAngle 0 and TotalAngle 90 give
        /// start (114,100) and end about (100,114).
        /// </summary>
        private static void updateEndAndStartPointForAngles(PolarTransformOverlay pto, double startAngle, double TotalAngle)
        {
            // Same positive-center condition as the other helpers.
            if (pto.CenterPointX > 0 && pto.CenterPointY > 0)
            {
                pto.StartPointX = pto.CenterPointX + pto.OuterRadius * Math.Cos((startAngle) * Math.PI / 180);
                pto.StartPointY = pto.CenterPointY + pto.OuterRadius * Math.Sin((startAngle) * Math.PI / 180);

                pto.EndPointX = pto.CenterPointX + pto.OuterRadius * Math.Cos((startAngle + TotalAngle) * Math.PI / 180);
                pto.EndPointY = pto.CenterPointY + pto.OuterRadius * Math.Sin((startAngle + TotalAngle) * Math.PI / 180);
            }
            return;
        }

        /// <summary>
        /// Rebuilds everything inside the outer circle from one inner point. The changed point's
        /// distance from the center is laid along the start direction, clamped to the box spanned
        /// by the center and the start point, and the B point is placed at the same distance along
        /// the end direction. InnerRadius, StartAngle, TotalAngle and OuterRadius are then written
        /// from the resulting vectors. Callers hold _blockRecursion, so these writes do not trigger
        /// handlers again.
        /// </summary>
        private static void updateInnerRadiusPoint(PolarTransformOverlay pto, double RPX, double RPY)
        {
            Point center = new Point(pto.CenterPointX, pto.CenterPointY);
            Point start = new Point(pto.StartPointX, pto.StartPointY);

            Point changed = new Point(RPX, RPY);

            Vector vcs = center - start;
            // The outer radius is the start point's current distance from the center, read before
            // any write.
            double OuterRadius = vcs.Length;

            Vector vcc = center - changed;
            vcs.Normalize();
            // vcs now runs from the center toward the start point, with the changed point's radius
            // as its length.
            vcs *= -1 * vcc.Length;

            Point p = center + vcs;


            Vector vnew = center - p;
            vnew.Normalize();

            // Clamps p on each axis to the range between the center and the start point, so the
            // inner radius can neither exceed the outer one nor cross to the far side of the
            // center. Example: center (100,100), start (114,100) and a changed point at distance
            // 20 give p (120,100), which is clamped to (114,100), so InnerRadius becomes 14.
            if (pto.StartPointY >= pto.CenterPointY)
            {
                if (p.Y > pto.StartPointY)
                {
                    p.Y = pto.StartPointY;
                }
                else if (p.Y < pto.CenterPointY)
                {
                    p.Y = pto.CenterPointY;
                }
            }
            else
            {
                if (p.Y < pto.StartPointY)
                {
                    p.Y = pto.StartPointY;
                }
                else if (p.Y > pto.CenterPointY)
                {
                    p.Y = pto.CenterPointY;
                }
            }

            if (pto.StartPointX >= pto.CenterPointX)
            {
                if (p.X > pto.StartPointX)
                {
                    p.X = pto.StartPointX;
                }
                else if (p.X < pto.CenterPointX)
                {
                    p.X = pto.CenterPointX;
                }
            }
            else
            {
                if (p.X < pto.StartPointX)
                {
                    p.X = pto.StartPointX;
                }
                else if (p.X > pto.CenterPointX)
                {
                    p.X = pto.CenterPointX;
                }
            }
            pto.InnerRadiusPointX = p.X;
            pto.InnerRadiusPointY = p.Y;

            // Recomputed from the clamped p; its length is the stored InnerRadius.
            vnew = center - p;

            Point end = new Point(pto.EndPointX, pto.EndPointY);
            // The B point lies toward the end point, scaled to the clamped inner radius.
            Vector ve = center - end;

            ve.Normalize();
            ve *= -1 * vnew.Length;
            Point pe = center + ve;

            pto.InnerRadiusPointBX = pe.X;
            pto.InnerRadiusPointBY = pe.Y;

            pto.InnerRadius = vnew.Length;

            // center - x is (10,0), the positive x axis, so the next angle is the angle of the
            // start direction.
            Point x = new Point(pto.CenterPointX - 10, pto.CenterPointY);
            // Vector.AngleBetween returns degrees in the range -180..180; only the direction of
            // vcs matters here, not its unclamped length.
            double sangle = Vector.AngleBetween(center - x, vcs);
            // Negative angles are shifted into 0..360: -1 becomes 359 and -90 becomes 270.
            if (sangle < 0)
            {
                pto.StartAngle = 180 + (180 + sangle);
            }
            else
            {
                pto.StartAngle = sangle;

            }

            // The sweep from the start direction to the end direction, folded the same way, so a
            // sweep of -30 is stored as 330.
            double angle = Vector.AngleBetween(vcs, ve);
            if (angle < 0)
            {
                pto.TotalAngle = 180 + (180 + angle);
            }
            else
            {
                pto.TotalAngle = angle;

            }

            // Written last, from the length taken before any writes; the guard keeps its handler
            // from moving the start and end points.
            pto.OuterRadius = OuterRadius;
            return;

        }

        /// <summary>
        /// Works like updateInnerRadiusPoint but takes a radius instead of a point. It lays Radius
        /// along the start direction, applies the same clamp, places the B point along the end
        /// direction and stores the clamped length in InnerRadius; the angles and OuterRadius are
        /// left unchanged. A negative Radius lands on the far side of the center and is clamped to
        /// the center, which gives 0.
        /// </summary>
        private static void updateInnerRadiusPointFromRadius(PolarTransformOverlay pto, double Radius)
        {
            // Sets the guard itself and clears it at the end, so the write-back to InnerRadius
            // does not re-enter OnInnerRadiusChanged; the flag is false on return.
            pto._blockRecursion = true;
            Point center = new Point(pto.CenterPointX, pto.CenterPointY);
            Point start = new Point(pto.StartPointX, pto.StartPointY);

            Point end = new Point(pto.EndPointX, pto.EndPointY);

            Vector vcs = center - start;
            vcs.Normalize();
            vcs *= -1 * Radius;

            Point p = center + vcs;


            Vector vnew = center - p;
            vnew.Normalize();

            // The same clamp on each axis as in updateInnerRadiusPoint, between the center and the
            // start point.
            if (pto.StartPointY >= pto.CenterPointY)
            {
                if (p.Y > pto.StartPointY)
                {
                    p.Y = pto.StartPointY;
                }
                else if (p.Y < pto.CenterPointY)
                {
                    p.Y = pto.CenterPointY;
                }
            }
            else
            {
                if (p.Y < pto.StartPointY)
                {
                    p.Y = pto.StartPointY;
                }
                else if (p.Y > pto.CenterPointY)
                {
                    p.Y = pto.CenterPointY;
                }
            }

            if (pto.StartPointX >= pto.CenterPointX)
            {
                if (p.X > pto.StartPointX)
                {
                    p.X = pto.StartPointX;
                }
                else if (p.X < pto.CenterPointX)
                {
                    p.X = pto.CenterPointX;
                }
            }
            else
            {
                if (p.X < pto.StartPointX)
                {
                    p.X = pto.StartPointX;
                }
                else if (p.X > pto.CenterPointX)
                {
                    p.X = pto.CenterPointX;
                }
            }
            pto.InnerRadiusPointX = p.X;
            pto.InnerRadiusPointY = p.Y;

            // Taken after the clamp, so both the B point and InnerRadius use the clamped distance.
            vnew = center - p;
            Vector ve = center - end;
            ve.Normalize();
            ve *= -1 * vnew.Length;
            Point pe = center + ve;

            pto.InnerRadiusPointBX = pe.X;
            pto.InnerRadiusPointBY = pe.Y;
            // Stores the clamped length, so a requested radius beyond the start point is reduced
            // to the outer radius.
            pto.InnerRadius = vnew.Length;
            pto._blockRecursion = false;
            return;
        }
        #endregion
    }
}
