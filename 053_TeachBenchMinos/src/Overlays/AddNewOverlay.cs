using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Microsoft.Practices.Prism.Commands;
using TeachBench.Base.Controls;
using TeachBench.Base.Overlays;

namespace TeachBench.Minos.Overlays
{
    /// <summary>
    /// Raised when the user confirms the frame of a new model.
    /// </summary>
    public class AddNewModelEventArgs : EventArgs
    {
    }

    /// <summary>
    /// The frame of a model to be added: the user moves and sizes it over the clicked point and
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
    }
}
