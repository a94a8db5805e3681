/*
 * A user control that wraps an inner image list (Images) and a tile-size popup, and exposes
 * bindable properties for items, templates, selection and tile size. The requested Orientation is
 * resolved into the read-only ActualOrientation: an explicit value is kept, while Auto is decided
 * from the size constraint of the last measure pass. ActualOrientation in turn drives the
 * read-only ActualAnchorHorizontal and ActualAnchorVertical, which follow the requested anchors
 * but are forced to Right and Bottom when the orientation is Both. The chain is kept current only
 * by coercion. Changes to Orientation or the anchors, and each measure pass under Auto, re-coerce
 * the dependent values.
 */
using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace TeachBench.Base.Controls
{
    /// <summary>
    /// Interaktionslogik für ImageListBox.xaml
    /// </summary>
    public partial class ImageListBox : UserControl
    {
        /// <summary>
        /// The property is read-only and has no change callback. Its value never comes from a
        /// setter, only from CoerceActualAnchorHorizontal when CoerceValue is called on it. Until
        /// then it reports the default Right.
        /// </summary>
        private static DependencyPropertyKey CreateActualAnchorHorizontalKey()
        {
            return DependencyProperty.RegisterReadOnly(
                "ActualAnchorHorizontal",
                typeof(AnchorHorizontal),
                typeof(ImageListBox),
                new FrameworkPropertyMetadata(AnchorHorizontal.Right, null, new CoerceValueCallback(CoerceActualAnchorHorizontal))
            );
        }

        /// <summary>
        /// Static fields initialize in textual order, so the key must be declared above the public
        /// property field that reads it. Otherwise the type initializer would dereference a null
        /// key.
        /// </summary>
        private static readonly DependencyPropertyKey ActualAnchorHorizontalKey = CreateActualAnchorHorizontalKey();

        public static readonly DependencyProperty ActualAnchorHorizontalProperty = ActualAnchorHorizontalKey.DependencyProperty;

        /// <summary>
        /// For an ImageListBox the incoming value is ignored. With AnchorHorizontal = Left, an
        /// ActualOrientation of Vertical gives Left, but Both gives Right.
        /// </summary>
        private static object CoerceActualAnchorHorizontal(DependencyObject d, object value)
        {
            var imageListBox = d as ImageListBox;
            if (imageListBox != null)
            {
                if (imageListBox.ActualOrientation == ImageListBoxOrientation.Both)
                    return AnchorHorizontal.Right;
                else
                    return imageListBox.AnchorHorizontal;
            }
            else
                return value;
        }


        public AnchorHorizontal ActualAnchorHorizontal
        {
            get { return (AnchorHorizontal)GetValue(ActualAnchorHorizontalProperty); }
        }


        private static DependencyPropertyKey CreateActualAnchorVerticalKey()
        {
            return DependencyProperty.RegisterReadOnly(
                "ActualAnchorVertical",
                typeof(AnchorVertical),
                typeof(ImageListBox),
                new FrameworkPropertyMetadata(AnchorVertical.Bottom, null, new CoerceValueCallback(CoerceActualAnchorVertical))
            );
        }

        /// <summary>
        /// Same ordering rule as the horizontal key: this key must initialize before
        /// ActualAnchorVerticalProperty below.
        /// </summary>
        private static readonly DependencyPropertyKey ActualAnchorVerticalKey = CreateActualAnchorVerticalKey();

        public static readonly DependencyProperty ActualAnchorVerticalProperty = ActualAnchorVerticalKey.DependencyProperty;

        /// <summary>
        /// This mirrors the horizontal coercion. AnchorVertical is passed through unless
        /// ActualOrientation is Both, in which case Bottom is forced.
        /// </summary>
        private static object CoerceActualAnchorVertical(DependencyObject d, object value)
        {
            var imageListBox = d as ImageListBox;
            if (imageListBox != null)
            {
                if (imageListBox.ActualOrientation == ImageListBoxOrientation.Both)
                    return AnchorVertical.Bottom;
                else
                    return imageListBox.AnchorVertical;
            }
            else
                return value;
        }


        public AnchorVertical ActualAnchorVertical
        {
            get { return (AnchorVertical)GetValue(ActualAnchorVerticalProperty); }
        }


        /// <summary>
        /// ActualOrientation reports Auto only until it is first coerced. After that it is always a
        /// concrete Horizontal, Vertical or Both unless Orientation itself is set to something
        /// else.
        /// </summary>
        private static DependencyPropertyKey CreateActualOrientationKey()
        {
            return DependencyProperty.RegisterReadOnly(
                "ActualOrientation",
                typeof(ImageListBoxOrientation),
                typeof(ImageListBox),
                new FrameworkPropertyMetadata(ImageListBoxOrientation.Auto, new PropertyChangedCallback(OnActualOrientationChanged), new CoerceValueCallback(CoerceActualOrientation))
            );
        }

        private static readonly DependencyPropertyKey ActualOrientationKey = CreateActualOrientationKey();

        public static readonly DependencyProperty ActualOrientationProperty = ActualOrientationKey.DependencyProperty;

        /// <summary>
        /// An explicit Orientation wins. Under Auto, the height is checked before the width, so a
        /// constraint that is infinite in both directions gives Horizontal. A fully finite
        /// constraint such as 300x200 gives Both. Before the first measure, _lastConstraint is 0x0,
        /// so Auto also resolves to Both.
        /// </summary>
        private static object CoerceActualOrientation(DependencyObject d, object value)
        {
            var imageListBox = d as ImageListBox;
            if (imageListBox != null)
            {
                if (imageListBox.Orientation != ImageListBoxOrientation.Auto)
                    return imageListBox.Orientation;
                else
                {
                    if (double.IsPositiveInfinity(imageListBox._lastConstraint.Height))
                        return ImageListBoxOrientation.Horizontal;
                    else if (double.IsPositiveInfinity(imageListBox._lastConstraint.Width))
                        return ImageListBoxOrientation.Vertical;
                    else
                        return ImageListBoxOrientation.Both;
                }
            }
            else
                return value;
        }

        /// <summary>
        /// MeasureOverride writes this field and CoerceActualOrientation reads it. It holds the
        /// constraint of the most recent measure pass.
        /// </summary>
        private Size _lastConstraint;

        /// <summary>
        /// Both anchors depend on ActualOrientation, so both are re-coerced whenever it changes.
        /// The two calls are independent, so their order does not matter.
        /// </summary>
        private static void OnActualOrientationChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            d.CoerceValue(ActualAnchorVerticalProperty);
            d.CoerceValue(ActualAnchorHorizontalProperty);
        }


        public ImageListBoxOrientation ActualOrientation
        {
            get { return (ImageListBoxOrientation)GetValue(ActualOrientationProperty); }
        }


        /// <summary>
        /// This is the requested horizontal anchor, default Right. The placement callback reads it
        /// directly, while the layout-facing value is ActualAnchorHorizontal.
        /// </summary>
        private static DependencyProperty CreateAnchorHorizontalProperty()
        {
            return DependencyProperty.Register(
                "AnchorHorizontal",
                typeof(AnchorHorizontal),
                typeof(ImageListBox),
                new FrameworkPropertyMetadata(AnchorHorizontal.Right, new PropertyChangedCallback(OnAnchorHorizontalChanged))
            );
        }

        /// <summary>
        /// Re-coercing here keeps ActualAnchorHorizontal in step. Under Both, the coercion still
        /// ignores the new value.
        /// </summary>
        private static void OnAnchorHorizontalChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            d.CoerceValue(ActualAnchorHorizontalProperty);
        }

        public static readonly DependencyProperty AnchorHorizontalProperty = CreateAnchorHorizontalProperty();

        public AnchorHorizontal AnchorHorizontal
        {
            get { return (AnchorHorizontal)GetValue(AnchorHorizontalProperty); }
            set { SetValue(AnchorHorizontalProperty, value); }
        }


        /// <summary>
        /// This is the requested vertical anchor, default Bottom. Changing it re-coerces
        /// ActualAnchorVertical.
        /// </summary>
        private static DependencyProperty CreateAnchvorVerticalProperty()
        {
            return DependencyProperty.Register(
                "AnchorVertical",
                typeof(AnchorVertical),
                typeof(ImageListBox),
                new FrameworkPropertyMetadata(AnchorVertical.Bottom, new PropertyChangedCallback(OnAnchorVerticalChanged))
            );
        }

        private static void OnAnchorVerticalChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            d.CoerceValue(ActualAnchorVerticalProperty);
        }

        public static readonly DependencyProperty AnchorVerticalProperty = CreateAnchvorVerticalProperty();

        public AnchorVertical AnchorVertical
        {
            get { return (AnchorVertical)GetValue(AnchorVerticalProperty); }
            set { SetValue(AnchorVerticalProperty, value); }
        }

        /// <summary>
        /// Defaults to 1.0. There is no callback or validation, so any double is accepted.
        /// </summary>
        public static readonly DependencyProperty TileAspectRatioProperty = DependencyProperty.Register(
            "TileAspectRatio",
            typeof(double),
            typeof(ImageListBox),
            new FrameworkPropertyMetadata(1.0)
        );

        public double TileAspectRatio
        {
            get { return (double)GetValue(TileAspectRatioProperty); }
            set { SetValue(TileAspectRatioProperty, value); }
        }

        /// <summary>
        /// The two-way default lets a plain binding write back a replaced collection without Mode
        /// being set.
        /// </summary>
        private static DependencyProperty CreateItemsSourceProperty()
        {
            return DependencyProperty.Register(
                "ItemsSource",
                typeof(IEnumerable),
                typeof(ImageListBox),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault)
            );
        }

        public static readonly DependencyProperty ItemsSourceProperty = CreateItemsSourceProperty();

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }


        public static readonly DependencyProperty ItemTemplateProperty = DependencyProperty.Register(
            "ItemTemplate",
            typeof(DataTemplate),
            typeof(ImageListBox),
            new FrameworkPropertyMetadata(null)
        );

        public DataTemplate ItemTemplate
        {
            get { return (DataTemplate)GetValue(ItemTemplateProperty); }
            set { SetValue(ItemTemplateProperty, value); }
        }


        public static readonly DependencyProperty ItemTemplateSelectorProperty = DependencyProperty.Register(
            "ItemTemplateSelector",
            typeof(DataTemplateSelector),
            typeof(ImageListBox),
            new FrameworkPropertyMetadata(null)
        );

        public DataTemplateSelector ItemTemplateSelector
        {
            get { return (DataTemplateSelector)GetValue(ItemTemplateSelectorProperty); }
            set { SetValue(ItemTemplateSelectorProperty, value); }
        }


        /// <summary>
        /// Defaults to 120 and binds two-way by default, so a size changed from inside the control
        /// can flow back to the bound source.
        /// </summary>
        private static DependencyProperty CreateTileExtentProperty()
        {
            return DependencyProperty.Register(
                "TileExtent",
                typeof(double),
                typeof(ImageListBox),
                new FrameworkPropertyMetadata(120.0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault)
            );
        }

        public static readonly DependencyProperty TileExtentProperty = CreateTileExtentProperty();

        /// <summary>
        /// Get/set max width for the image
        /// </summary>
        public double TileExtent
        {
            get { return (double)GetValue(TileExtentProperty); }
            set { SetValue(TileExtentProperty, value); }
        }

        /// <summary>
        /// A change both invalidates measure and arrange and immediately re-coerces
        /// ActualOrientation, so the anchors update before the next layout pass.
        /// </summary>
        private static DependencyProperty CreateOrientationProperty()
        {
            return DependencyProperty.Register(
                "Orientation",
                typeof(ImageListBoxOrientation),
                typeof(ImageListBox),
                new FrameworkPropertyMetadata(ImageListBoxOrientation.Auto, FrameworkPropertyMetadataOptions.AffectsMeasure | FrameworkPropertyMetadataOptions.AffectsArrange, new PropertyChangedCallback(OnOrientationChanged))
            );
        }

        private static void OnOrientationChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            d.CoerceValue(ActualOrientationProperty);
        }

        public static readonly DependencyProperty OrientationProperty = CreateOrientationProperty();

        public ImageListBoxOrientation Orientation
        {
            get { return (ImageListBoxOrientation)GetValue(OrientationProperty); }
            set { SetValue(OrientationProperty, value); }
        }

        /// <summary>
        /// The constructor binds the inner list's SelectedItem two-way to this property, so
        /// selection flows in both directions.
        /// </summary>
        private static DependencyProperty CreateSelectedItemProperty()
        {
            return DependencyProperty.Register(
                "SelectedItem",
                typeof(object),
                typeof(ImageListBox),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault)
            );
        }

        public static readonly DependencyProperty SelectedItemProperty = CreateSelectedItemProperty();

        public object SelectedItem
        {
            get { return GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }

        /// <summary>
        /// Defaults to Single and binds two-way by default.
        /// </summary>
        private static DependencyProperty CreateSelectionModeProperty()
        {
            return DependencyProperty.Register(
                "SelectionMode",
                typeof(SelectionMode),
                typeof(ImageListBox),
                new FrameworkPropertyMetadata(SelectionMode.Single, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault)
            );
        }

        public static readonly DependencyProperty SelectionModeProperty = CreateSelectionModeProperty();

        /// <summary>
        /// Delegates to inner ListBox.SelectionMode
        /// </summary>
        public SelectionMode SelectionMode
        {
            get { return (SelectionMode)GetValue(SelectionModeProperty); }
            set { SetValue(SelectionModeProperty, value); }
        }

        /// <summary>
        /// InitializeComponent must run first, because tileSizePopup and Images are created by it.
        /// Used before that, they would be null.
        /// </summary>
        public ImageListBox()
        {
            this.InitializeComponent();
            this.tileSizePopup.CustomPopupPlacementCallback = new CustomPopupPlacementCallback(CustomPopupPlacementCallback);

            // The binding's source is this control itself. The inner list therefore reads and
            // writes the outer SelectedItem property.
            var selectedItemBinding = new System.Windows.Data.Binding()
            {
                Source = this,
                Path = new PropertyPath(SelectedItemProperty),
                Mode = System.Windows.Data.BindingMode.TwoWay
            };
            this.Images.SetBinding(Selector.SelectedItemProperty, selectedItemBinding);
        }

        /// <summary>
        /// The constraint is stored before re-coercing so that CoerceActualOrientation sees the
        /// current size. The re-coercion is skipped for an explicit Orientation, which does not
        /// depend on size. A changed result cascades to the anchors during this measure.
        /// </summary>
        protected override Size MeasureOverride(Size constraint)
        {
            _lastConstraint = constraint;
            if (this.Orientation == ImageListBoxOrientation.Auto)
                this.CoerceValue(ActualOrientationProperty);

            return base.MeasureOverride(constraint);
        }

        /// <summary>
        /// Returns one placement, as an offset of the popup's top-left from the target's top-left,
        /// using the requested anchors rather than the actual ones. For a 200x100 popup on a 24x24
        /// target: Bottom with Right gives (-200, -24); Bottom with Left gives (0, -24); a
        /// non-Bottom anchor with Right gives (-200, -76), which aligns the popup's bottom with the
        /// target's bottom.
        /// </summary>
        private CustomPopupPlacement[] CustomPopupPlacementCallback(Size popupSize, Size targetSize, Point offset)
        {
            if (this.AnchorVertical == AnchorVertical.Bottom)
            {
                if (this.AnchorHorizontal == AnchorHorizontal.Right)
                    return new CustomPopupPlacement[] { new CustomPopupPlacement(new Point(-popupSize.Width, -targetSize.Height), PopupPrimaryAxis.None) };
                else
                    return new CustomPopupPlacement[] { new CustomPopupPlacement(new Point(0, -targetSize.Height), PopupPrimaryAxis.None) };
            }
            else
            {
                if (this.AnchorHorizontal == AnchorHorizontal.Right)
                    return new CustomPopupPlacement[] { new CustomPopupPlacement(new Point(-popupSize.Width, (targetSize.Height - popupSize.Height)), PopupPrimaryAxis.None) };
                else
                    return new CustomPopupPlacement[] { new CustomPopupPlacement(new Point(0, (targetSize.Height - popupSize.Height)), PopupPrimaryAxis.None) };
            }
        }

        /// <summary>
        /// Opening is tied to the button click, and closing happens only when the mouse leaves the
        /// popup.
        /// </summary>
        private void TileSizeButton_Click(object sender, RoutedEventArgs e)
        {
            this.tileSizePopup.IsOpen = true;
        }

        private void TileSizePopup_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            this.tileSizePopup.IsOpen = false;
        }

        /// <summary>
        /// Forwards to the inner list, so the item must belong to its current items to have any
        /// effect.
        /// </summary>
        public void ScrollIntoView(object item)
        {
            Images.ScrollIntoView(item);
        }
    }
}
