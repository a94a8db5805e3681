/*
 * A Button whose look comes from a default style keyed to LinkButton itself. It adds a bindable
 * Image property and defaults to a transparent background, no border and left-aligned content.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace TeachBench.Base.Controls
{
    public class LinkButton : Button
    {
        public static readonly DependencyProperty ImageProperty = DependencyProperty.Register(
            "Image", typeof(ImageSource), typeof(LinkButton));

        public ImageSource Image
        {
            get { return (ImageSource)GetValue(ImageProperty); }
            set { SetValue(ImageProperty, value); }
        }

        static LinkButton()
        {
            // Without this override the control would keep resolving the Button style instead of a
            // LinkButton template.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(LinkButton), new FrameworkPropertyMetadata(typeof(LinkButton)));
            // These overrides change only the defaults for this type; a local value or a style
            // setter still takes precedence.
            BackgroundProperty.OverrideMetadata(typeof(LinkButton), new FrameworkPropertyMetadata(Brushes.Transparent));
            BorderThicknessProperty.OverrideMetadata(typeof(LinkButton), new FrameworkPropertyMetadata(new Thickness(0)));
            HorizontalContentAlignmentProperty.OverrideMetadata(typeof(LinkButton), new FrameworkPropertyMetadata(HorizontalAlignment.Left));
        }

        public LinkButton()
        {
        }
    }
}
