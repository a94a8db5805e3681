/*
 * Base class for processor views that, once loaded, resize their hosting window to preview the
 * image in the first Display child they find. The size follows the image's aspect ratio and the
 * bounds of the screen showing the window, and it is capped at half of that screen in each
 * direction.
 */
namespace TeachBench.ImageProcessors.Core.Views
{
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Interop;
    using Stemmer.Cvb.Wpf;
    using Stemmer.Cvb.Wpf.Controls;

    public abstract class PreviewableProcessorViewBase : UserControl
    {
        public PreviewableProcessorViewBase()
        {
            Loaded += PreviewableProcessorViewBase_Loaded;
        }

        private void PreviewableProcessorViewBase_Loaded(object sender, System.EventArgs e)
        {
            // Nothing is resized when the view has no parent window or the display has no image
            // yet.
            var parentWindow = this.FindVisualParent<Window>();
            if (parentWindow != null)
            {
                var displayControl = this.FindChildren<Display>().FirstOrDefault();
                if (displayControl != null && displayControl.Image != null)
                {
                    var image = displayControl.Image;
                    var scr = System.Windows.Forms.Screen.FromHandle(new WindowInteropHelper(parentWindow).Handle);
                    // Width comes from the screen height and height from the screen width. For
                    // example, on a 1920x1080 screen a 640x480 image gives a width of 360*4/3 =
                    // 480 and a height of 640*0.75 = 480. The height then gets the window's extra
                    // height over the display added to it.
                    var width = scr.Bounds.Height/3d*((double) image.Width/(double) image.Height);
                    var height = (scr.Bounds.Width/3d*((double) image.Height/(double) image.Width)) + (parentWindow.ActualHeight - displayControl.ActualHeight);
                    // Integer halves, so on a 1920x1080 screen the caps are 960 and 540.
                    var halfWidth = scr.Bounds.Width/2;
                    var halfHeight = scr.Bounds.Height/2;
                    if (width > halfWidth)
                        width = halfWidth;
                    if (height > halfHeight)
                        height = halfHeight;
                    parentWindow.Width = width;
                    parentWindow.Height = height;
                    
                }
            }
        }
    }
}
