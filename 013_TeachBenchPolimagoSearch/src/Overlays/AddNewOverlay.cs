using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Microsoft.Practices.Prism.Commands;
using TeachBench.Base.Controls;
using TeachBench.Base.Overlays;

namespace TeachBench.PolimagoSearch.Overlays
{
    /// <summary>
    /// Raised when the user confirms the frame of a new model.
    /// </summary>
    public class AddNewModelEventArgs : EventArgs
    {
    }

    /// <summary>
    /// The frame of the model to be added: the user moves and sizes it over the clicked point and
    /// confirms it with the button beside it.
    /// </summary>
    public class AddNewOverlay : ModelFrameOverlay
    {
        public AddNewOverlay()
        {
            RectExtent = new Stemmer.Cvb.Rect(-8, -8, 8, 8);
            Stroke = Brushes.Orange;
            CanCenterDrag = true;
            ButtonBayContent = new Border
            {
                Background = Brushes.Transparent,
                Padding = new Thickness(3),
                Child = new ConfirmButton { Command = new DelegateCommand(() => OnAddNewModel(new AddNewModelEventArgs())) }
            };
        }

        public event EventHandler<AddNewModelEventArgs> AddNewModel;

        protected virtual void OnAddNewModel(AddNewModelEventArgs e)
        {
            AddNewModel?.Invoke(this, e);
        }

        /// <summary>
        /// Starts the frame at a tenth of the image's smaller side around its point (a new image may
        /// differ much in size from the last one).
        /// </summary>
        public void ResizeForImage(ImageSource source)
        {
            var bitmap = source as BitmapSource;
            if (bitmap == null)
                return;
            int half = Math.Max(2, Math.Min(bitmap.PixelWidth, bitmap.PixelHeight) / 20);
            RectExtent = new Stemmer.Cvb.Rect(-half, -half, half, half);
        }
    }
}
