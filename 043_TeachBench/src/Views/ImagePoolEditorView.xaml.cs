/*
 * Hosts the image pool editor: a shared view whose DataContext is an ImagePoolViewModel resolved
 * from the service locator, and which exports its display control so other parts can reach it. On
 * load it focuses that display, and it pins the stacked popup to the bottom-right corner of its
 * target through a custom placement callback.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows;
using TeachBench.ViewModels;
using System.Windows.Controls.Ribbon;
using Microsoft.Practices.ServiceLocation;

namespace TeachBench.Views
{
	/// <summary>
	/// Interaction logic for ImagePoolEditorView.xaml
	/// </summary>
	[Export]
	[Export("ImagePoolEditorView", typeof(UserControl))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class ImagePoolEditorView : UserControl
	{
        /// <summary>
        /// Evaluates to "ImagePoolEditorView", the same string used as the named UserControl export
        /// contract above.
        /// </summary>
        public static readonly String ViewName = typeof(ImagePoolEditorView).Name;
		public ImagePoolEditorView()
		{
			this.InitializeComponent();
            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                // The view model is resolved only outside design mode; in the designer the
                // DataContext stays unset.
                this.DataContext = ServiceLocator.Current.GetInstance<ImagePoolViewModel>();
            }
			// Assigned after InitializeComponent because stackPopup is created there; WPF calls it
			// only when the popup's Placement is Custom.
			stackPopup.CustomPopupPlacementCallback = CustomPopupPlacementCallback;
		}

        [Export("Shell:Pool:MainDisplay")]
        public Stemmer.Cvb.Wpf.Controls.Display MainDisplay
        {
            get { return mainDisplay; }
        }

		private void ImagePoolEditorView_Loaded(object sender, RoutedEventArgs e)
		{
			mainDisplay.Focus();
		}

		/// <summary>
		/// Places the popup's bottom-right corner on the target's bottom-right: a 400x300 target
		/// and 100x50 popup give (300, 250). The offset is ignored, and PopupPrimaryAxis.None
		/// states no axis preference if the popup must be moved on screen.
		/// </summary>
		System.Windows.Controls.Primitives.CustomPopupPlacement[] CustomPopupPlacementCallback(Size popupSize, Size targetSize, Point offset)
		{
			CustomPopupPlacement[] ttplaces = new CustomPopupPlacement[] {
				new CustomPopupPlacement(
					new Point(targetSize.Width - popupSize.Width, targetSize.Height - popupSize.Height),
					System.Windows.Controls.Primitives.PopupPrimaryAxis.None)
			};
			return ttplaces;
		}
	}
}
