// Stand-in for the imaging SDK's WPF display: shows an image fitted into the control and, over it, its
// items (overlays) placed in the image's pixel coordinates. A device image that a new frame changes in
// place is shown anew.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Stemmer.Cvb.Wpf.Controls
{
  public partial class Display : ItemsControl
  {
    public static readonly DependencyProperty ImageProperty = DependencyProperty.Register(
      "Image", typeof(Image), typeof(Display), new PropertyMetadata(null, OnImageChanged));

    private static readonly DependencyProperty BitmapProperty = DependencyProperty.Register(
      "Bitmap", typeof(BitmapSource), typeof(Display), new PropertyMetadata(null));

    static Display()
    {
      ItemsPanelProperty.OverrideMetadata(typeof(Display),
        new FrameworkPropertyMetadata(new ItemsPanelTemplate(new FrameworkElementFactory(typeof(Canvas)))));
    }

    public Display()
    {
      // Viewbox > Grid of the image's pixel size > (picture, overlays on a canvas).
      var grid = new FrameworkElementFactory(typeof(Grid));
      grid.SetBinding(WidthProperty, new Binding { Path = new PropertyPath("(0).PixelWidth", BitmapProperty), RelativeSource = RelativeSource.TemplatedParent });
      grid.SetBinding(HeightProperty, new Binding { Path = new PropertyPath("(0).PixelHeight", BitmapProperty), RelativeSource = RelativeSource.TemplatedParent });
      var picture = new FrameworkElementFactory(typeof(System.Windows.Controls.Image));
      picture.SetValue(System.Windows.Controls.Image.StretchProperty, Stretch.Fill);
      picture.SetBinding(System.Windows.Controls.Image.SourceProperty, new Binding { Path = new PropertyPath(BitmapProperty), RelativeSource = RelativeSource.TemplatedParent });
      grid.AppendChild(picture);
      grid.AppendChild(new FrameworkElementFactory(typeof(ItemsPresenter)));
      var box = new FrameworkElementFactory(typeof(Viewbox));
      box.AppendChild(grid);
      Template = new ControlTemplate(typeof(Display)) { VisualTree = box };
    }

    /// <summary>The image shown.</summary>
    public Image Image
    {
      get => (Image)GetValue(ImageProperty);
      set => SetValue(ImageProperty, value);
    }

    private static void OnImageChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      var display = (Display)d;
      if (e.OldValue is Image old)
        old.PixelContentChanged -= display.Image_PixelContentChanged;
      if (e.NewValue is Image image)
        image.PixelContentChanged += display.Image_PixelContentChanged;
      display.ShowImage();
    }

    private void Image_PixelContentChanged(object sender, EventArgs e) => Dispatcher.BeginInvoke(new Action(ShowImage));

    private void ShowImage()
    {
      var image = Image;
      SetValue(BitmapProperty, image == null || image.IsDisposed ? null : image.ToBitmapSource());
    }
  }
}
