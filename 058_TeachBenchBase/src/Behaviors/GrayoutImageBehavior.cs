using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace TeachBench.Base.Behaviors
{
    /// <summary>
    /// Attached behaviours that swap an Image's bitmap for a grey copy while it is disabled or not
    /// hovered, and bring back the original afterwards.
    /// </summary>
    public static class GrayoutImageBehavior
    {
        #region GrayOutOnDisabled behavior (attached property)

        /// <summary>
        /// greys out the image content if the underlying image element goes into
        /// a disabled state.
        /// </summary>
        public static readonly DependencyProperty GrayOutOnDisabledProperty =
            DependencyProperty.RegisterAttached("GrayOutOnDisabled", typeof(bool), typeof(GrayoutImageBehavior),
                new PropertyMetadata(false, new PropertyChangedCallback(OnGrayOutOnDisabledChanged)));
        /// <summary>
        /// Gets the GrayOutOnDisabled property.
        /// </summary>
        public static bool GetGrayOutOnDisabled(Image image)
        {
            return (bool)image.GetValue(GrayOutOnDisabledProperty);
        }
        /// <summary>
        /// Sets the value of the GrayOutOnDisabled property.
        /// </summary>
        public static void SetGrayOutOnDisabled(Image image, bool value)
        {
            image.SetValue(GrayOutOnDisabledProperty, value);
        }
        /// <summary>
        /// property change handler for GrayOutOnDisabledProperty
        /// </summary>
        private static void OnGrayOutOnDisabledChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            Image image = d as Image;
            if (image != null)
            {
                // The handler is detached first so that repeated changes never attach it twice.
                image.IsEnabledChanged -= OnImageIsEnabledChanged;
                if ((bool)e.NewValue) image.IsEnabledChanged += OnImageIsEnabledChanged;
                // This runs even when the property is turned off, which puts an enabled image back
                // into colour.
                GrayoutIfDisabled(image);
            }
        }
        #endregion

        #region GrayOutIfNotMouseOver behavior (attached property)
        /// <summary>
        /// greys out the image content if the mouse is not hovering over
        /// </summary>
        public static readonly DependencyProperty GrayOutIfNotMouseOverProperty = CreateGrayOutIfNotMouseOverProperty();
        /// <summary>
        /// Gets the GrayOutIfNotMouseOver property.
        /// </summary>
        public static bool GetGrayOutIfNotMouseOver(Image image)
        {
            return (bool)image.GetValue(GrayOutIfNotMouseOverProperty);
        }
        /// <summary>
        /// Sets the value of the GrayOutIfNotMouseOver property.
        /// </summary>
        public static void SetGrayOutIfNotMouseOver(Image image, bool value)
        {
            image.SetValue(GrayOutIfNotMouseOverProperty, value);
        }
        /// <summary>
        /// creates the dependency property for the trigger
        /// </summary>
        private static DependencyProperty CreateGrayOutIfNotMouseOverProperty()
        {
            return DependencyProperty.RegisterAttached("GrayOutIfNotMouseOver", typeof(bool), typeof(GrayoutImageBehavior),
                new PropertyMetadata(false, new PropertyChangedCallback(OnGrayOutIfNotMouseOverChanged)));
        }
        /// <summary>
        /// property change handler for GrayOutIfNotMouseOverProperty
        /// </summary>
        private static void OnGrayOutIfNotMouseOverChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            Image image = d as Image;
            if (image != null)
            {
                // The handlers are detached and then attached, as for IsEnabledChanged, so they
                // are never attached twice.
                image.MouseEnter -= OnMouseEnter;
                image.MouseLeave -= OnMouseLeave;
                if ((bool)e.NewValue)
                {
                    image.MouseEnter += OnMouseEnter;
                    image.MouseLeave += OnMouseLeave;
                }
                // The current hover state is applied at once instead of waiting for the next mouse
                // event.
                if (image.IsMouseOver)
                    ToColor(image);
                else
                    ToGray(image);
            }
        }
        /// <summary>
        /// handles the mouse entering the image
        /// </summary>
        private static void OnMouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            ToColor(sender as Image);
        }
        /// <summary>
        /// handles the mouse leaving the Image
        /// </summary>
        private static void OnMouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            ToGray(sender as Image);
        }
        #endregion

        /// <summary>
        /// handles IsEnabled changed event on the image
        /// </summary>
        private static void OnImageIsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            GrayoutIfDisabled(sender as Image);
        }
        /// <summary>
        /// greys out the image contents if the element goes into disabled state
        /// </summary>
        private static void GrayoutIfDisabled(Image image)
        {
            // Handlers are only attached to Image instances. A sender that is not an Image arrives
            // here as null and is rejected.
            if (image == null)
                throw new ArgumentNullException("image");
            if (image.IsEnabled)
                ToColor(image);
            else
                ToGray(image);
        }
        /// <summary>
        /// convert the image to gray
        /// </summary>
        private static void ToGray(Image image)
        {
            // Only BitmapSource content can be converted. Drawings and other ImageSource types are
            // left as they are.
            BitmapSource bmp = image.Source as BitmapSource;
            if (bmp != null && !(bmp is FormatConvertedBitmap))
            {
                // Gray8 has no alpha channel, so the original bitmap is kept as the opacity mask
                // to keep transparent areas transparent.
                FormatConvertedBitmap fcb = new FormatConvertedBitmap(bmp, PixelFormats.Gray8, null, 0);
                ImageBrush opacityMask = new ImageBrush(bmp);
                // The grey bitmap keeps the original in its Source, and ToColor gets it back from
                // there.
                image.Source = fcb;
                image.OpacityMask = opacityMask;
            }
        }
        /// <summary>
        /// convert the image back to color
        /// </summary>
        private static void ToColor(Image image)
        {
            // Any FormatConvertedBitmap is taken as a grey wrapper: its Source is restored as the
            // colour original and the mask is removed.
            FormatConvertedBitmap fcb = image.Source as FormatConvertedBitmap;
            if (fcb != null)
            {
                image.Source = fcb.Source;
                image.OpacityMask = null;
            }
        }
    }
}
