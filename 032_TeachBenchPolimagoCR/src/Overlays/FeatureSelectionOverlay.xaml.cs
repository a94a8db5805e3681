/*
 * A WPF overlay that positions a selection window over a displayed image and lets the user take
 * the pixels under it as a training sample for a Polimago classification or regression predictor.
 * The geometry lives in dependency properties. The constructor and UpdatePosition copy window size
 * and location from a SampleImageList. OriginX and OriginY changes shift the image and feature
 * windows within the overlay bounds, and ImageOrigin or zoom changes reposition the button panel
 * through MoveStackPanel. The buttons cut the window out of the display's image with ExtractImage
 * and pass it to commands on the imported SilViewModel, while a mouse release runs the current
 * predictor at the window position and preselects the predicted class. The flags _blockRecursion
 * and _updatePosition are shared by the change callbacks so they do not react to values they set
 * themselves or that UpdatePosition sets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Controls;
using System.Windows.Shapes;
using System.Windows.Input;
using System.Collections.ObjectModel;
using Stemmer.Cvb;
using Stemmer.Cvb.Utilities;
using Stemmer.Cvb.SampleDatabase;
using Stemmer.Cvb.Wpf.Overlays;
using Stemmer.Cvb.Wpf.Controls;
using Stemmer.Cvb.Polimago;
using TeachBench.Base;
using TeachBench.Base.Animations;
using TeachBench.PolimagoCR.ViewModels;
using Microsoft.Practices.ServiceLocation;
using Image = Stemmer.Cvb.Image;
using Rect = Stemmer.Cvb.Rect;

namespace TeachBench.PolimagoCR.Overlays
{
    [Export]
    public partial class FeatureSelectionOverlay : NonClippingImageOverlay
    {
        /// <summary>
        /// Defaults for the feature window and image window geometry, used until a constructor or
        /// UpdatePosition copies real values from a SampleImageList.
        /// </summary>
        private const double FEATUREWINDOWWIDTHDEFAULT = 120;
        private const double FEATUREWINDOWHEIGHTDEFAULT = 120;
        private const double FEATUREWINDOWXDEFAULT = 0;
        private const double FEATUREWINDOWYDEFAULT = 0;
        private const double IMAGEWIDTHDEFAULT = 100;
        private const double IMAGEHEIGHTDEFAULT = 100;
        private const double IMAGEORIGINXDEFAULT = 10;
        private const double IMAGEORIGINYDEFAULT = 10;
        /// <summary>
        /// -1 marks an origin that was never set. A value passed through the OriginX/OriginY
        /// setters always ends in .5, so only the registered default can equal -1, and the origin
        /// callbacks skip shifting when the old value is -1.
        /// </summary>
        private const double ORIGINXDEFAULT = -1;
        private const double ORIGINYDEFAULT = -1;

        protected const double DROPSHADOWBLURRADIUSDEFAULT = 4;
        protected static readonly Color DROPSHADOWCOLORDEFAULT = Colors.White;

        /// <summary>
        /// Registers per-type metadata once for all instances, before any instance is created.
        /// </summary>
        static FeatureSelectionOverlay()
        {
            // Default Relative plus a coercion that always returns Relative, so whatever value is
            // assigned or inherited, this overlay works in relative pixel coordinates.
            PixelCoordinateSystemProperty.OverrideMetadata(
                typeof(FeatureSelectionOverlay),
                new FrameworkPropertyMetadata(PixelCoordinateSystem.Relative, null, CoercePixelCoordinateSystem));
            // Hooks zoom changes so that line width, control width, crosshair size and the panel
            // position are recomputed each time the display's zoom changes.
            ActualZoomFactorKey.OverrideMetadata(
                typeof(FeatureSelectionOverlay),
                new PropertyMetadata(double.NaN, OnActualZoomFactorChanged));
        }

        public FeatureSelectionOverlay()
        {    
            InitializeComponent();
        }

        /// <summary>
        /// Sets the geometry in a fixed order: OriginX/OriginY are assigned first, while their old
        /// value is still the default -1, so their callbacks store the value without shifting
        /// anything; the image window is then centred on the feature window.
        /// </summary>
        public FeatureSelectionOverlay(SampleImageList newSampleImageList)
        {
            InitializeComponent();

        OriginX = newSampleImageList.FeatureWindowOrigin.X + newSampleImageList.FeatureWindowLocation.X;
        OriginY = newSampleImageList.FeatureWindowOrigin.Y + newSampleImageList.FeatureWindowLocation.Y;
        ImageWidth = newSampleImageList.ImageSize.Width;
        ImageHeight = newSampleImageList.ImageSize.Height;
        FeatureWindowX = newSampleImageList.FeatureWindowLocation.X;
        FeatureWindowY = newSampleImageList.FeatureWindowLocation.Y;
        FeatureWindowWidth = newSampleImageList.FeatureWindowSize.Width;
        FeatureWindowHeight = newSampleImageList.FeatureWindowSize.Height;
        // Example: FeatureWindowX 20, FeatureWindowWidth 120 and ImageWidth 100 give 20 + (120 -
        // 100) / 2 = 30. With width 121 the sum is 30.5, which the setter rounds to 30 because
        // Math.Round rounds halves to even.
        ImageOriginX = FeatureWindowX + (FeatureWindowWidth - ImageWidth) / 2;
        ImageOriginY = FeatureWindowY + (FeatureWindowHeight - ImageHeight) / 2;

        // If either coordinate is negative, both are reset to 0, not just the negative one. For
        // example, FeatureWindowX 0, width 100 and ImageWidth 120 give -10, so the window is
        // placed at 0,0.
        if (ImageOriginX < 0 || ImageOriginY < 0)
        {
            ImageOriginX = 0;
            ImageOriginY = 0;
        }
        }

        /// <summary>
        /// Re-applies the constructor's geometry, but only when the current image window reaches
        /// the overlay's right or bottom edge or the new image is larger than the current one;
        /// otherwise the call changes nothing. Width and Height default to NaN in WPF, so the edge
        /// comparisons are false while they are unset.
        /// </summary>
        internal void UpdatePosition(SampleImageList newSampleImageList)
        {
            if (ImageOriginX + ImageWidth >= Width || ImageOriginY + ImageHeight >= Height
                || newSampleImageList.ImageSize.Width > ImageWidth || newSampleImageList.ImageSize.Height > ImageHeight)
            {
                // Stays true for all the assignments below, so the origin callbacks store the new
                // origin without also applying the difference to ImageOriginX/Y and
                // FeatureWindowX/Y, which are set directly here.
                _updatePosition = true;
                OriginX = newSampleImageList.FeatureWindowOrigin.X + newSampleImageList.FeatureWindowLocation.X;
                OriginY = newSampleImageList.FeatureWindowOrigin.Y + newSampleImageList.FeatureWindowLocation.Y;
                ImageWidth = newSampleImageList.ImageSize.Width;
                ImageHeight = newSampleImageList.ImageSize.Height;
                FeatureWindowX = newSampleImageList.FeatureWindowLocation.X;
                FeatureWindowY = newSampleImageList.FeatureWindowLocation.Y;
                FeatureWindowWidth = newSampleImageList.FeatureWindowSize.Width;
                FeatureWindowHeight = newSampleImageList.FeatureWindowSize.Height;
                ImageOriginX = FeatureWindowX + (FeatureWindowWidth - ImageWidth) / 2;
                ImageOriginY = FeatureWindowY + (FeatureWindowHeight - ImageHeight) / 2;

                if (ImageOriginX < 0 || ImageOriginY < 0)
                {
                    ImageOriginX = 0;
                    ImageOriginY = 0;
                }
                
                // Cleared again so that later OriginX/OriginY changes move the windows as usual.
                _updatePosition = false;
            }
        }

        /// <summary>
        /// The requested value v is ignored; the result is always Relative.
        /// </summary>
        private static object CoercePixelCoordinateSystem(DependencyObject d, object v)
        {
            return PixelCoordinateSystem.Relative;
        }
        
        protected override void OnParentDisplayCanvasChanged(Stemmer.Cvb.Wpf.Controls.DisplayCanvas oldCanvas, Stemmer.Cvb.Wpf.Controls.DisplayCanvas newCanvas)
        {
            base.OnParentDisplayCanvasChanged(oldCanvas, newCanvas);
        }
        
        /// <summary>
        /// Runs the base ImageOverlay handler first, then scales the sizes that are meant to look
        /// constant on screen by InverseActualZoomFactor and moves the panel to match.
        /// </summary>
        protected static void OnActualZoomFactorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ImageOverlay.OnActualZoomFactorChanged(d, e);

            FeatureSelectionOverlay item = d as FeatureSelectionOverlay;

            if (item == null)
            {
                return;
            }

            // EffectiveLineWidth is recomputed from StrokeThickness only here, so a new
            // StrokeThickness takes effect at the next zoom change.
            item.EffectiveLineWidth = item.StrokeThickness * item.InverseActualZoomFactor;
            item.EffectiveControlWidth = item.ControlWidth * item.InverseActualZoomFactor;

            // CROSSHAIRSIZEDEFAULT serves as an upper bound. For example, CrosshairSize 10 times a
            // factor of 3 gives 30, which is above 10, so 10 is used; a factor of 0.5 gives 5,
            // which is used as is.
            if (item.CrosshairSize * item.InverseActualZoomFactor > CROSSHAIRSIZEDEFAULT)
            {
                item.EffectiveCrosshairSize = CROSSHAIRSIZEDEFAULT;
            }
            else
            {
                item.EffectiveCrosshairSize = item.CrosshairSize * item.InverseActualZoomFactor;
            }

            // The panel's placement depends on the scale transform and the panel's measured size,
            // so it is recomputed for the current image origin.
            MoveStackPanel(item, item.ImageOriginX, item.ImageOriginY);
        }
        
        /// <summary>
        /// Re-entrancy guard for the property callbacks: a callback that finds it set returns at
        /// once. This lets OnOriginXChanged/OnOriginYChanged restore an old origin without their
        /// own logic running again.
        /// </summary>
        private bool _blockRecursion = false;
        /// <summary>
        /// True only while UpdatePosition reassigns the geometry; it tells the origin callbacks to
        /// accept new origins without shifting the windows.
        /// </summary>
        private bool _updatePosition = false;

        #region ViewModel  ===============================================

        /// <summary>
        /// Filled by MEF import. The value is kept in DataContext, so the getter yields null
        /// whenever DataContext holds something other than a SilViewModel.
        /// </summary>
        [Import]
        public SilViewModel ViewModel
        {
            get
            {
                return DataContext as SilViewModel;
            }
            set
            {
                DataContext = value;
            }
        }

        #endregion

        #region SilClassList property  ===============================================

        /// <summary>
        /// The classes offered for prediction. FeatureSelectionOvl_MouseUp predicts only when it
        /// holds more than one entry, and it looks entries up by Label or uses their Index.
        /// </summary>
        public static readonly DependencyProperty SilClassListProperty = DependencyProperty.Register(
          "SilClassList", 
          typeof(ObservableCollection<SilLabelInfo>), 
          typeof(FeatureSelectionOverlay), 
          new PropertyMetadata(OnSilClassListChanged));
        
        public ObservableCollection<SilLabelInfo> SilClassList
        {
            get 
            {
                return (ObservableCollection<SilLabelInfo>)GetValue(SilClassListProperty); 
            }
            set 
            {
                SetValue(SilClassListProperty, value); 
            }
        }
        
        protected static void OnSilClassListChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            FeatureSelectionOverlay item = d as FeatureSelectionOverlay;

            if (item == null)
            {
                return;
            }
            
            if (item._blockRecursion)
            {
                return;
            }
            
            item._blockRecursion = true;

            ObservableCollection<SilLabelInfo> newValue = (ObservableCollection<SilLabelInfo>)e.NewValue;

            item._blockRecursion = false;
        }
        
        #endregion  =======================================================
        
        #region OriginX property  ===================================== 

        /// <summary>
        /// Horizontal origin as copied from a SampleImageList (feature window origin plus
        /// location); a change moves the image and feature windows by the same amount.
        /// </summary>
        public static readonly DependencyProperty OriginXProperty = DependencyProperty.Register(
            "OriginX", 
            typeof(double), 
            typeof(FeatureSelectionOverlay), 
            new PropertyMetadata(ORIGINXDEFAULT, OnOriginXChanged));
        
        public double OriginX
        {
            get 
            {
                return (double)GetValue(OriginXProperty); 
            }
            set 
            {
            // Example: 12.3 becomes 12.5, and 12.5 also stays 12.5 because Math.Round(12.5) is 12.
            // Bindings and direct SetValue calls bypass this wrapper and so skip the rounding.
            SetValue(OriginXProperty, Math.Round(value)+0.5);

             }
        }

        /// <summary>
        /// Turns a change of OriginX into a horizontal shift of the image and feature windows. If
        /// the shift would leave the overlay, it puts the old origin back instead.
        /// </summary>
        protected static void OnOriginXChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            FeatureSelectionOverlay item = d as FeatureSelectionOverlay;

            if (item == null)
            {
                return;
            }

            if (item._blockRecursion)
            {
                return;
            }
            
            item._blockRecursion = true;

            double oldValueOriginX = (Double)e.OldValue;
            double newValueOriginX = (Double)e.NewValue;

            if (!item._updatePosition)
            {
                // Example: old 50.5 and new 55.5 give a difference of 5.
                double diferenceOrigin = newValueOriginX - oldValueOriginX;

                //entered in the changed area, or diference in left
                if (oldValueOriginX != -1)
                {
                    // The shifted image window must stay inside 0..Width. With ImageOriginX 30,
                    // ImageWidth 100 and Width 200, a shift of 5 gives 35 >= 0 and 135 <= 200, so
                    // it is accepted.
                    if (item.ImageOriginX + diferenceOrigin >= 0 && item.ImageOriginX + item.ImageWidth + diferenceOrigin <= item.Width)
                    {
                        // Both windows move together, so the image stays at the same offset inside
                        // the feature window.
                        item.ImageOriginX = item.ImageOriginX + diferenceOrigin;
                        item.FeatureWindowX = item.FeatureWindowX + diferenceOrigin;
                    }
                    else
                    {
                        // Rejected shift. _blockRecursion is still true here, so the callback
                        // raised by this assignment returns at once and neither shifts nor reverts
                        // again.
                        item.OriginX = oldValueOriginX;
                    }
                }
            }

            // Released only after all nested assignments above have run.
            item._blockRecursion = false;
        }
        
        #endregion  =====================================
        
        #region OriginY property  ===================

        public static readonly DependencyProperty OriginYProperty = DependencyProperty.Register(
            "OriginY", 
            typeof(double), 
            typeof(FeatureSelectionOverlay), 
            new PropertyMetadata(ORIGINYDEFAULT, OnOriginYChanged));
        
        public double OriginY
        {
            get 
            {
                return (double)GetValue(OriginYProperty); 
            }
            set 
            {
                SetValue(OriginYProperty, Math.Round(value) +0.5);             
            }
        }
        
        /// <summary>
        /// Vertical counterpart of OnOriginXChanged, checked against ImageHeight and the overlay's
        /// Height.
        /// </summary>
        protected static void OnOriginYChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            FeatureSelectionOverlay item = d as FeatureSelectionOverlay;

            if (item == null)
            {
                return;
            }

            if (item._blockRecursion)
            {
                return;
            }
            
            item._blockRecursion = true;

            double oldValueOriginY = (Double)e.OldValue;
            double newValueOriginY = (Double)e.NewValue;

            if (!item._updatePosition)
            {
                double diferenceOrigin = newValueOriginY - oldValueOriginY;
                //entered in the changed area, or diference in Y
                if (oldValueOriginY != -1)
                {
                    // Example: ImageOriginY 30, ImageHeight 100, Height 150 and a shift of 25 give
                    // 155 > 150, so OriginY is put back instead.
                    if (item.ImageOriginY + diferenceOrigin >= 0 && item.ImageOriginY + item.ImageHeight + diferenceOrigin <= item.Height)
                    {
                        item.ImageOriginY = item.ImageOriginY + diferenceOrigin;
                        item.FeatureWindowY = item.FeatureWindowY + diferenceOrigin;
                    }
                    else
                    {
                        item.OriginY = oldValueOriginY;
                    }
                }
            }

            item._blockRecursion = false;
        }
        
        #endregion  =====================================
        
        #region ImageWidth property =======================================

        /// <summary>
        /// Width of the region cut out by ExtractImage. It is also used for the bounds checks and
        /// panel placement, and the setter rounds it to whole pixels.
        /// </summary>
        public static readonly DependencyProperty ImageWidthProperty = DependencyProperty.Register(
            "ImageWidth", 
            typeof(double), 
            typeof(FeatureSelectionOverlay), 
            new PropertyMetadata(IMAGEWIDTHDEFAULT, OnImageWidthChanged));
        
        public double ImageWidth
        {
            get 
            {
                return (double)GetValue(ImageWidthProperty); 
            }
            set 
            {
                SetValue(ImageWidthProperty, Math.Round(value));             
            }
        }
        
        protected static void OnImageWidthChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            FeatureSelectionOverlay item = d as FeatureSelectionOverlay;

            if (item == null)
            {
                return;
            }

            if (item._blockRecursion)
            {
                return;
            }

            item._blockRecursion = true;

            double newValue = (Double)e.NewValue;
            
            item._blockRecursion = false;
        }
        
        #endregion  ======================================= 
        
        #region ImageHeight property =======================================

        /// <summary>
        /// Height of the region cut out by ExtractImage, used for the vertical bounds checks and
        /// panel placement; the setter rounds it to whole pixels.
        /// </summary>
        public static readonly DependencyProperty ImageHeightProperty = DependencyProperty.Register(
            "ImageHeight", 
            typeof(double), 
            typeof(FeatureSelectionOverlay), 
            new PropertyMetadata(IMAGEHEIGHTDEFAULT, OnImageHeightChanged));
        
        public double ImageHeight
        {
            get 
            {
                return (double)GetValue(ImageHeightProperty); 
            }
            set 
            {
                SetValue(ImageHeightProperty, Math.Round(value));             
            }
        }
        
        protected static void OnImageHeightChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            FeatureSelectionOverlay item = d as FeatureSelectionOverlay;

            if (item == null)
            {
                return;
            }

            if (item._blockRecursion)
            {
                return;
            }

            item._blockRecursion = true;
            
            double newValue = (Double)e.NewValue;

            item._blockRecursion = false;
        }
        
        #endregion  =======================================  
        
        #region ImageOriginX property ============================================== 

        /// <summary>
        /// Left edge of the image window in overlay coordinates: ExtractImage cuts from here, and
        /// MoveStackPanel anchors the panel here.
        /// </summary>
        public static readonly DependencyProperty ImageOriginXProperty = DependencyProperty.Register(
            "ImageOriginX", 
            typeof(double), 
            typeof(FeatureSelectionOverlay), 
            new PropertyMetadata(IMAGEORIGINXDEFAULT, OnImageOriginXChanged));
        
        public double ImageOriginX
        {
            get 
            {
                return (double)GetValue(ImageOriginXProperty); 
            }
            set 
            {
                SetValue(ImageOriginXProperty, Math.Round(value));             
            }
        }
        
        /// <summary>
        /// Does not check _blockRecursion, so it also runs when OnOriginXChanged shifts the window,
        /// and the panel follows the move.
        /// </summary>
        protected static void OnImageOriginXChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            FeatureSelectionOverlay item = d as FeatureSelectionOverlay;

            if (item == null)
            {
                return;
            }
            
            item._blockRecursion = true;

            double newValue = (Double)e.NewValue;
            // Takes the new X from the event and the current ImageOriginY.
            MoveStackPanel(item,newValue,item.ImageOriginY);

            item._blockRecursion = false;
        }
        
        #endregion  ========================================
        
        #region ImageOriginY property   =====================================

        /// <summary>
        /// Top edge of the image window in overlay coordinates; it is used the same way as
        /// ImageOriginX.
        /// </summary>
        public static readonly DependencyProperty ImageOriginYProperty = DependencyProperty.Register(
            "ImageOriginY", 
            typeof(double), 
            typeof(FeatureSelectionOverlay), 
            new PropertyMetadata(IMAGEORIGINYDEFAULT, OnImageOriginYChanged));
        
        public double ImageOriginY
        {
            get 
            {
                return (double)GetValue(ImageOriginYProperty); 
            }
            set 
            {
                SetValue(ImageOriginYProperty, Math.Round(value));             
            }
        }
        
        /// <summary>
        /// Like the X handler, it moves the panel even when raised from inside another callback.
        /// </summary>
        protected static void OnImageOriginYChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            FeatureSelectionOverlay item = d as FeatureSelectionOverlay;

            if (item == null)
            {
                return;
            }

            item._blockRecursion = true;

            double newValue = (Double)e.NewValue;
            double oldValue = (Double)e.OldValue;         
            
            MoveStackPanel(item, item.ImageOriginX, newValue);
            
            item._blockRecursion = false;
        }
        
        #endregion  =====================================    

        #region FeatureWindowWidth property ==============================================

        /// <summary>
        /// Width of the feature window; the constructor and UpdatePosition centre the image window
        /// on it.
        /// </summary>
        public static readonly DependencyProperty FeatureWindowWidthProperty = DependencyProperty.Register(
            "FeatureWindowWidth", 
            typeof(double), 
            typeof(FeatureSelectionOverlay), 
            new PropertyMetadata(FEATUREWINDOWWIDTHDEFAULT, OnFeatureWindowWidthChanged));
        
        public double FeatureWindowWidth
        {
            get 
            {
                return (double)GetValue(FeatureWindowWidthProperty); 
            }
            set 
            {
                SetValue(FeatureWindowWidthProperty, Math.Round(value));         
            }
        }
        
        protected static void OnFeatureWindowWidthChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            FeatureSelectionOverlay item = d as FeatureSelectionOverlay;
            
            if (item == null)
            {
                return;
            }

            if (item._blockRecursion)
            {
                return;
            }

            item._blockRecursion = true;

            double newValue = (Double)e.NewValue;

            item._blockRecursion = false;
        }
        
        #endregion  =====================================        
        
        #region FeatureWindowHeight property =====================================

        /// <summary>
        /// Height of the feature window; the constructor and UpdatePosition centre the image window
        /// on it vertically.
        /// </summary>
        public static readonly DependencyProperty FeatureWindowHeightProperty = DependencyProperty.Register(
            "FeatureWindowHeight", 
            typeof(double), 
            typeof(FeatureSelectionOverlay), 
            new PropertyMetadata(FEATUREWINDOWHEIGHTDEFAULT, OnFeatureWindowHeightChanged));
        
        public double FeatureWindowHeight
        {
            get 
            {
                return (double)GetValue(FeatureWindowHeightProperty); 
            }
            set 
            {
                SetValue(FeatureWindowHeightProperty, Math.Round(value));    
            }
        }
        
        protected static void OnFeatureWindowHeightChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            FeatureSelectionOverlay item = d as FeatureSelectionOverlay;
            
            if (item == null)
            {
                return;
            }

            if (item._blockRecursion)
            {
                return;
            }

            item._blockRecursion = true;

            double newValue = (Double)e.NewValue;

            item._blockRecursion = false;
        }
        
        #endregion  =====================================         

         #region FeatureWindowX property ==============================================

        /// <summary>
        /// Feature window location. FeatureSelectionOvl_MouseUp adds the SIL's FeatureWindowOrigin
        /// to it to get the prediction point, and OnOriginXChanged shifts it with the image window.
        /// </summary>
        public static readonly DependencyProperty FeatureWindowXProperty = DependencyProperty.Register(
            "FeatureWindowX", 
            typeof(double), 
            typeof(FeatureSelectionOverlay), 
            new PropertyMetadata(FEATUREWINDOWXDEFAULT, OnFeatureWindowXChanged));
        
        public double FeatureWindowX
        {
            get 
            {
                return (double)GetValue(FeatureWindowXProperty); 
            }
            set 
            {
                SetValue(FeatureWindowXProperty, Math.Round(value));         
            }
        }
        
        protected static void OnFeatureWindowXChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            FeatureSelectionOverlay item = d as FeatureSelectionOverlay;
            
            if (item == null)
            {
                return;
            }

            if (item._blockRecursion)
            {
                return;
            }

            item._blockRecursion = true;

            double newValue = (Double)e.NewValue;

            item._blockRecursion = false;
        }
        
        #endregion  =====================================       

        #region FeatureWindoWY property =====================================

        /// <summary>
        /// Vertical feature window location, used like FeatureWindowX with the Y components.
        /// </summary>
        public static readonly DependencyProperty FeatureWindowYProperty = DependencyProperty.Register(
            "FeatureWindowY", 
            typeof(double), 
            typeof(FeatureSelectionOverlay), 
            new PropertyMetadata(FEATUREWINDOWYDEFAULT, OnFeatureWindowYChanged));
        
        public double FeatureWindowY
        {
            get 
            {
                return (double)GetValue(FeatureWindowYProperty); 
            }
            set 
            {
                SetValue(FeatureWindowYProperty, Math.Round(value));    
            }
        }
        
        protected static void OnFeatureWindowYChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            FeatureSelectionOverlay item = d as FeatureSelectionOverlay;
            
            if (item == null)
            {
                return;
            }

            if (item._blockRecursion)
            {
                return;
            }

            item._blockRecursion = true;

            double newValue = (Double)e.NewValue;

            item._blockRecursion = false;
        }
        
        #endregion  =====================================     

        #region Stroke property  ===================================

        /// <summary>
        /// Brush for the window outline; it has no default brush (null) unless one is set.
        /// </summary>
        public static readonly DependencyProperty StrokeProperty = DependencyProperty.Register(
            "Stroke", 
            typeof(Brush), 
            typeof(FeatureSelectionOverlay), 
            new PropertyMetadata(null));
        
        public Brush Stroke
        {
            get 
            {
                return (Brush)GetValue(StrokeProperty); 
            }
            set 
            {
                SetValue(StrokeProperty, value); 
            }
        }
        
        #endregion  
        
        #region StrokeThickness property  ================================
        
        private const double STROKETHICKNESSDEFAULT = 1;
        
        /// <summary>
        /// Thickness in screen terms; OnActualZoomFactorChanged turns it into EffectiveLineWidth.
        /// </summary>
        public static readonly DependencyProperty StrokeThicknessProperty = DependencyProperty.Register(
            "StrokeThickness", 
            typeof(double), 
            typeof(FeatureSelectionOverlay), 
            new PropertyMetadata(STROKETHICKNESSDEFAULT));
        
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
        
        #region CrosshairSize property  ====================================

        /// <summary>
        /// Serves as both the default size and the cap on EffectiveCrosshairSize.
        /// </summary>
        private const double CROSSHAIRSIZEDEFAULT = 10;
        
        /// <summary>
        /// AffectsRender requests a redraw on change. EffectiveCrosshairSize is still recomputed
        /// from it only on zoom changes.
        /// </summary>
        public static readonly DependencyProperty CrosshairSizeProperty = DependencyProperty.Register(
            "CrosshairSize", 
            typeof(double), 
            typeof(FeatureSelectionOverlay), 
            new FrameworkPropertyMetadata(
                CROSSHAIRSIZEDEFAULT, 
                FrameworkPropertyMetadataOptions.AffectsRender));
        
        public double CrosshairSize
        {
            get 
            {
                return (double)GetValue(CrosshairSizeProperty); 
            }
            set 
            {
                SetValue(CrosshairSizeProperty, value); 
            }
        }
        
        #endregion  

        #region EffectiveCrosshairSize read-only property  =================
        
        /// <summary>
        /// The key stays private, so only this class can write EffectiveCrosshairSize; derived
        /// classes and bindings can only read it.
        /// </summary>
        private static readonly DependencyPropertyKey EffectiveCrosshairSizePropertyKey = DependencyProperty.RegisterReadOnly(
            "EffectiveCrosshairSize", 
            typeof(double), 
            typeof(FeatureSelectionOverlay), 
            new FrameworkPropertyMetadata(0.0d));
        
        protected static readonly DependencyProperty EffectiveCrosshairSizeProperty = 
            EffectiveCrosshairSizePropertyKey.DependencyProperty;
        
        protected double EffectiveCrosshairSize
        {
            get 
            {
                return (double)GetValue(EffectiveCrosshairSizeProperty); 
            }
            private set 
            {
                SetValue(EffectiveCrosshairSizePropertyKey, value); 
            }
        }
        #endregion  =======================================================================
        
        #region Control width property ======================
        
        /// <summary>
        /// Default control size in screen units before zoom scaling.
        /// </summary>
        private const double CONTROLWidthDEFAULT = 22;
        
        public static readonly DependencyProperty ControlWidthProperty = DependencyProperty.Register(
            "ControlWidth", 
            typeof(double), 
            typeof(FeatureSelectionOverlay), 
            new PropertyMetadata(CONTROLWidthDEFAULT, OnControlWidthChanged));
        
        public double ControlWidth
        {
            get 
            {
                return (double)GetValue(ControlWidthProperty); 
            }
            set 
            {
                SetValue(ControlWidthProperty, value); 
            }
        }
        
        /// <summary>
        /// Recomputes EffectiveControlWidth at once when ControlWidth changes, as well as on every
        /// zoom change.
        /// </summary>
        private static void OnControlWidthChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            FeatureSelectionOverlay item = d as FeatureSelectionOverlay;

            if (item == null)
            {
                return;
            }

            item.EffectiveControlWidth = item.ControlWidth * item.InverseActualZoomFactor;
        }
        
        /// <summary>
        /// Read-only, like EffectiveCrosshairSize: only this class writes it through the private
        /// key.
        /// </summary>
        private static readonly DependencyPropertyKey EffectiveControlWidthPropertyKey = DependencyProperty.RegisterReadOnly(
            "EffectiveControlWidth", 
            typeof(double), 
            typeof(FeatureSelectionOverlay), 
            new FrameworkPropertyMetadata(0.0d));
        
        protected static readonly DependencyProperty EffectiveControlWidthProperty = 
            EffectiveControlWidthPropertyKey.DependencyProperty;
        
        protected double EffectiveControlWidth
        {
            get 
            {
                return (double)GetValue(EffectiveControlWidthProperty); 
            }
            private set 
            {
                SetValue(EffectiveControlWidthPropertyKey, value); 
            }
        }    
        #endregion  =======================================================================

        /// <summary>
        /// Places stackPanel on TheCanvas relative to the image window at featureX/featureY, using
        /// the panel's measured size times scaleTransform. It goes below the window by default,
        /// above it near the bottom edge, and inside the window when window plus panel are taller
        /// than the overlay.
        /// </summary>
        private static void MoveStackPanel(FeatureSelectionOverlay fsovl, double featureX, double featureY)
        {
            //in bottom, move to up
            if (fsovl.ImageHeight + fsovl.stackPanel.ActualHeight* fsovl.scaleTransform.ScaleY >= fsovl.Height)
            {
                // Window plus panel are taller than the overlay, so the panel's bottom is aligned
                // with the window's bottom. Example: Height 120, ImageHeight 100, a 30-high panel
                // at scale 1 and featureY 10 give 10 + 100 - 30 = 80.
                fsovl.stackPanel.SetValue(Canvas.TopProperty, featureY + fsovl.ImageHeight - fsovl.stackPanel.ActualHeight* fsovl.scaleTransform.ScaleY);
            }
            //move to up
            else if (featureY > fsovl.Height - (fsovl.ImageHeight + fsovl.stackPanel.ActualHeight* fsovl.scaleTransform.ScaleY))
            {
                // Not enough room below, so the panel goes above the window. Example: Height 480,
                // ImageHeight 100 and panel 30 give a limit of 350; featureY 400 exceeds it, so
                // Top = 370.
                fsovl.stackPanel.SetValue(Canvas.TopProperty, featureY - +fsovl.stackPanel.ActualHeight* fsovl.scaleTransform.ScaleY);
            }
            else
            {
                // Room below, so the panel sits under the window. Example: featureY 100 and
                // ImageHeight 100 give Top = 200.
                fsovl.stackPanel.SetValue(Canvas.TopProperty, featureY + fsovl.ImageHeight);
            }

            //in right, move to left
            if (featureX + fsovl.stackPanel.ActualWidth* fsovl.scaleTransform.ScaleX >= fsovl.Width && 
                   fsovl.stackPanel.Width * fsovl.scaleTransform.ScaleX >= fsovl.ImageWidth)
            {
                // Near the right edge, the panel is shifted left so the add-new-class button's
                // right side lines up with the window's right edge.
                fsovl.stackPanel.SetValue(Canvas.LeftProperty, featureX - fsovl.BtnAddNewClass.ActualWidth*fsovl.scaleTransform.ScaleX + fsovl.ImageWidth);
            }
            else
            {
                // Otherwise the panel's left edge is aligned with the window's left edge.
                fsovl.stackPanel.SetValue(Canvas.LeftProperty, featureX);
            }

            // Forces the canvas to lay out again with the new attached Top/Left values.
            fsovl.TheCanvas.InvalidateMeasure();
        }

        /// <summary>
        /// Cuts the current window out of the displayed image and hands it, as a one-element list,
        /// to the command that creates a new class.
        /// </summary>
        private void BtnAddNewClass_Click(object sender, RoutedEventArgs e)
        {
            var selectedRegion = ExtractImage();
            IList<Image> newItem = new Image[] { selectedRegion };
            ViewModel.AddToNewClassCommand.Execute(newItem);
            // Takes the last entry of Labels as the new class (null if Labels is empty) and
            // mirrors it in the combo box.
            ViewModel.SelectedLabel = ViewModel.Labels.LastOrDefault<SilLabelInfo>();
            //update the view
            ComboClassList.SelectedItem = ViewModel.SelectedLabel;
        }

        /// <summary>
        /// Adds the current window to the class chosen in the combo box. Without a selection,
        /// nothing is added and no animation runs.
        /// </summary>
        private void BtnAddToExistingClass_Click(object sender, RoutedEventArgs e)
        {
            var selectedRegion = ExtractImage();
            IList<Image> newItem = new Image[] { selectedRegion };

            if (ComboClassList.SelectedIndex >= 0)
            {
                // Maps the combo's index onto Labels by position, so the combo must list the
                // labels in the same order as ViewModel.Labels.
                ViewModel.SelectedLabel = ViewModel.Labels.ElementAt(ComboClassList.SelectedIndex);
                ViewModel.AddToExistingClassCommand.Execute(new AddToExistingClassCommandArgs(ViewModel.SelectedLabel, newItem));
                //update the view
                ComboClassList.SelectedItem = ViewModel.SelectedLabel;

                // Flashes the window outline as visual feedback for the added sample.
                AnimateFrame();
            }
        }

        /// <summary>
        /// On release, runs the trained predictor at the current feature window position and
        /// preselects the resulting class. The overlay must lie on a display's overlay canvas. Any exception is caught and
        /// the selection is then left as it was.
        /// </summary>
        private void FeatureSelectionOvl_MouseUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                Image localImage = (ParentDisplayCanvas.Display.Image);
				// The "as" cast yields null for any other project type; the next line would then
				// throw, and the catch below swallows it.
				var project = ServiceLocator.Current.GetInstance<TeachBench.Base.IProjectManager>().Current as Project;
                // The prediction point is in full-image coordinates. Example: FeatureWindowX 20
                // plus FeatureWindowOrigin.X 60 gives x = 80, truncated to int.
                Point2D point = new Point2D((int)(FeatureWindowX + project.CurrentSil.FeatureWindowOrigin.X), (int)(FeatureWindowY + project.CurrentSil.FeatureWindowOrigin.Y));
                //classifier exists and has potential to predict the current class to be the desired class
               
                if (ViewModel.Classifier is ClassificationPredictor && SilClassList.Count > 1)
                {
                    ClassificationPredictor classifier = ViewModel.Classifier as ClassificationPredictor;
                    
                    double[] support;
                    using (StopWatch stopWatch = new StopWatch(StopWatchMode.Global))
                    {
                        stopWatch.Start();

                        // Classifies at the point within the whole displayed image, not the
                        // extracted sub-image; support receives the per-class values.
                        ClassificationResult prediction = classifier.Classify(localImage, point, out support);

                        // A status message with the elapsed milliseconds is sent only if the
                        // locator returns a reporter.
                        ServiceLocator.Current.GetInstance<IStatusReporter>()?.ReportStatus(
                            string.Format(Localization.GetString("PolimagoCR_FeatureSelectionOverlay_ClassificationTime"), stopWatch.TimeSpan.TotalMilliseconds),
                            StatusReportQueuePolicy.PreferNewStatusOverOld);

                        // First throws if no class carries the predicted name, and the catch then
                        // leaves the selection unchanged. The found position is used as the combo
                        // index, so the combo must list SilClassList in the same order.
                        ComboClassList.SelectedIndex = SilClassList.IndexOf(SilClassList.First(i => i.Label == prediction.Name));
                    }

                    AnimateComboBox();
                }
                //classifier is a regressor; select the sign instance that is closest to the regression result
                else if (ViewModel.Classifier is RegressionPredictor && SilClassList.Count > 1)
                {
                    RegressionPredictor regressor = ViewModel.Classifier as RegressionPredictor;
                    var localSubImage = ExtractImage();
                    double[] prediction = regressor.PredictVector(localImage, point);

                    // Picks the class whose first Value component is nearest the first predicted
                    // component. For example, values 0, 1 and 2 with a prediction of 1.4 pick 1;
                    // OrderBy is stable, so ties go to the earlier entry.
                    SilLabelInfo min = SilClassList
                        .OrderBy(x => Math.Abs(x.Value[0] - (float)prediction[0]))
                        .First();

                    // Uses the entry's own Index rather than its position in SilClassList.
                    ComboClassList.SelectedIndex = min.Index;
                    AnimateComboBox();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Cuts the image window out of the displayed image. The last two values are origin plus
        /// size minus one, the last pixel column and row: origin 10 and width 100 give 109.
        /// </summary>
        private Image ExtractImage()
        {
            Rect rect = new Rect(
                                 (int)ImageOriginX, (int)ImageOriginY, 
                                 (int)(ImageWidth - 1 + ImageOriginX), (int)(ImageHeight - 1 + ImageOriginY));
            return ParentDisplayCanvas.Display.Image.SubImage(rect);
        }

        /// <summary>
        /// Pulses the combo box's opacity from 0.4 to 1 and back, 1.6 s in all, to draw attention
        /// to the preselected class.
        /// </summary>
        private void AnimateComboBox()
        {
            DoubleAnimation opAnimation = new DoubleAnimation();
            opAnimation.From = 0.4;
            opAnimation.To = 1;
            opAnimation.Duration = TimeSpan.FromSeconds(0.8);
            opAnimation.AutoReverse = true;
            // Stop drops the animated value when done, so the opacity returns to its base value
            // instead of staying at the last frame.
            opAnimation.FillBehavior = FillBehavior.Stop;
            ComboClassList.BeginAnimation(Button.OpacityProperty, opAnimation);
        }

        /// <summary>
        /// Blinks both window outlines from orange to maroon and back, 1.2 s in all;
        /// FillBehavior.Stop then restores their own stroke.
        /// </summary>
        private void AnimateFrame()
        {
            BrushAnimation anim = new BrushAnimation();
            anim.From = new SolidColorBrush(Colors.Orange);
            anim.To = new SolidColorBrush(Colors.Maroon);
            anim.Duration = TimeSpan.FromSeconds(0.6);
            anim.AutoReverse = true;
            anim.FillBehavior= FillBehavior.Stop;
            // One animation instance drives both rectangles, so they change colour in step.
            InnerRect.BeginAnimation(Rectangle.StrokeProperty, anim);
            OuterRect.BeginAnimation(Rectangle.StrokeProperty, anim);
        }

        /// <summary>
        /// Adding to an existing class is possible only while a class is selected; an index of -1
        /// disables the button.
        /// </summary>
        private void ComboClassList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            BtnAddToExistingClass.IsEnabled = ComboClassList.SelectedIndex >= 0;
        }
    }
}
