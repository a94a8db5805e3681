// Stand-in for the imaging SDK's WPF display: the event a display raises when it shows another image.
using System.Windows;
using System.Windows.Media.Imaging;

namespace Stemmer.Cvb.Wpf.Controls
{
  public delegate void ImageSourceChangedEventHandler(object sender, ImageSourceChangedEventArgs e);

  /// <summary>The picture a display showed before and shows now (null for none).</summary>
  public class ImageSourceChangedEventArgs : RoutedEventArgs
  {
    public ImageSourceChangedEventArgs(RoutedEvent routedEvent, BitmapSource oldValue, BitmapSource newValue) : base(routedEvent)
    {
      OldValue = oldValue;
      NewValue = newValue;
    }

    public BitmapSource OldValue { get; }
    public BitmapSource NewValue { get; }

    protected override void InvokeEventHandler(System.Delegate genericHandler, object genericTarget)
      => ((ImageSourceChangedEventHandler)genericHandler)(genericTarget, this);
  }

  public partial class Display
  {
    public static readonly RoutedEvent ImageSourceChangedEvent = EventManager.RegisterRoutedEvent(
      "ImageSourceChanged", RoutingStrategy.Bubble, typeof(ImageSourceChangedEventHandler), typeof(Display));

    /// <summary>Raised when the display has taken another image.</summary>
    public event ImageSourceChangedEventHandler ImageSourceChanged
    {
      add => AddHandler(ImageSourceChangedEvent, value);
      remove => RemoveHandler(ImageSourceChangedEvent, value);
    }

    private void RaiseImageSourceChanged(BitmapSource oldBitmap)
      => RaiseEvent(new ImageSourceChangedEventArgs(ImageSourceChangedEvent, oldBitmap, _bitmap));
  }
}
