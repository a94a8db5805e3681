using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Interactivity.InteractionRequest;
using Microsoft.Practices.Prism.Mvvm;
using Stemmer.Cvb;
using Stemmer.Cvb.Polimago;
using Stemmer.Cvb.Utilities;
using Stemmer.Cvb.Wpf;
using System;
using System.ComponentModel.Composition;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Input;
using TeachBench.Base;
using TeachBench.Base.Interactivity;
using TeachBench.Base.ViewModels;
using Rect = Stemmer.Cvb.Rect;

namespace TeachBench.PolimagoCR.ViewModels
{
	/// <summary>
	/// The ViewModel for new SIL projects.
	/// </summary>
	[Export]
	[PartCreationPolicy(CreationPolicy.Shared)]
	public class NewSilProjectViewModel : BindableBase
	{
		#region private variables

		/// <summary>
		/// The default dimension of the feature window.
		/// </summary>
		private const int FEATUREWINDOWWIDTHHEIGHTDEFAULT = 32;

		/// <summary>
		/// Prevents feature window position synchronization while greater than zero.
		/// </summary>
		private int _inhibitPositionUpdate;

		/// <summary>
		/// The label type.
		/// </summary>
		private SilLabelType _labelType;

		/// <summary>
		/// The image that is displayed in the image editor.
		/// </summary>
		private Image _preview;

		/// <summary>
		/// The border preview.
		/// </summary>
		private Image _borderPreview;

		/// <summary>
		/// <see langword="true"/>, if ther is a <see cref="Preview">preview</see> image.
		/// </summary>
		private bool _hasPreview;

		/// <summary>
		/// Represents the X-Coordinate of the feature window.
		/// </summary>
		private int _featureWindowPositionX;

		/// <summary>
		/// Represents the Y-Coordinate of the feature window.
		/// </summary>
		private int _featureWindowPositionY;

		/// <summary>
		/// The multiplication factor of the dimension of the feature window.
		/// </summary>
		private int _featureWindowDimension = 1;

		/// <summary>
		/// The label dimension used for vector labeled projects.
		/// </summary>
		/// <remarks>
		/// The actual vector label dimension is 2<sup><see cref="VectorLabelDimension"/></sup>.
		/// </remarks>
		private int _vectorLabelDimension = 1;

		/// <summary>
		/// The allowed maximum X-Translation.
		/// </summary>
		private int _maxTranslationX;

		/// <summary>
		/// The allowed maximum Y-Translation.
		/// </summary>
		private int _maxTranslationY;

		/// <summary>
		/// The allowed maximum rotation angle in degree.
		/// </summary>
		private int _maxRotation;

		/// <summary>
		/// The width of the border preview.
		/// </summary>
		private int _imageWidth;

		/// <summary>
		/// The height of the border preview.
		/// </summary>
		private int _imageHeight;

		/// <summary>
		/// A flag, if the <see cref="CenterOrigin">center origin</see> option is set.
		/// </summary>
		private bool _centerOrigin = true;

		/// <summary>
		/// The feature window width/height.
		/// </summary>
		private Rect _featureWindowExtent = new Rect(-FEATUREWINDOWWIDTHHEIGHTDEFAULT / 2, -FEATUREWINDOWWIDTHHEIGHTDEFAULT / 2, FEATUREWINDOWWIDTHHEIGHTDEFAULT / 2 - 1, FEATUREWINDOWWIDTHHEIGHTDEFAULT / 2 - 1);

		/// <summary>
		/// The allowed maximum scale factor.
		/// </summary>
		private decimal _maxScaleFactor = 1.0M;

		#endregion private variables

		#region construction

		/// <summary>
		/// Initializes a new instance of the <see cref="NewSilProjectViewModel"/> class.
		/// </summary>
		public NewSilProjectViewModel()
		{
			this.ShowHintPopupCommand = new DelegateCommand<UIElement>(this.OnShowHintPopup);
			this.LoadPreviewImageCommand = new DelegateCommand(this.OnLoadPreviewImage);
			ShowHintPopupRequest = new InteractionRequest<Notification>();
			HintPopupData = new PopupData();

			// This runs before any preview exists, so ImageWidth and ImageHeight start from the
			// default 32 by 32 window. GenerateBorderPreview returns early while Preview is null.
			UpdateImageSizeFromTransformations();
			LabelType = SilLabelType.Strings;
			VectorLabelDimension = 1;
		}

		#endregion construction

		#region commands

		#region ShowHintPopup

		/// <summary>
		/// Gets the command that executed if the user requested a hint.
		/// </summary>
		public ICommand ShowHintPopupCommand { get; private set; }

		/// <summary>
		/// Handles DependencyProperty-Hints from the view.
		/// </summary>
		/// <param name="target">A <c><see cref="DependencyObject"/></c> with the DependencyProperty to get the hint for as the first parameter.</param>
		private void OnShowHintPopup(UIElement target)
		{
			HintPopupData.Target = target;

			// get the name of the dependency object
			string name = target.GetValue(FrameworkElement.NameProperty).ToString();

			// get the hint text
			HintPopupData.HintText = Localization.GetString(name);

			// The property is typed as the interface, so the cast is needed to call Raise. It is
			// skipped if the request was replaced with another type.
			var req = ShowHintPopupRequest as InteractionRequest<Notification>;
			if (req != null)
				req.Raise(null);
		}
		#endregion ShowHintPopup

		#region loadpreviewimagecommand

		/// <summary>
		/// Gets the command that loads the preview image.
		/// </summary>
		/// <remarks>
		/// Calls <see cref="OnLoadPreviewImage"/>.
		/// </remarks>
		public ICommand LoadPreviewImageCommand { get; private set; }

		/// <summary>
		/// Called when we should try to load a preview image.
		/// </summary>
		/// <remarks>
		/// Sets <see cref="Preview"/>.
		/// </remarks>
		private void OnLoadPreviewImage()
		{
			// The last open window other than the main window is taken as the dialog owner, so the
			// dialog sits on top of this project dialog. If only the main window is open, the
			// owner is null.
			var listWindow = System.Windows.Application.Current.Windows.OfType<Window>().Where(win => win != null && win != System.Windows.Application.Current.MainWindow);
			var parentWindow = listWindow.LastOrDefault();

			try
			{
				Preview = FileDialogs.LoadByDialog(
					fileName => Image.FromFile(fileName),
					parentWindow,
					Localization.GetString("PolimagoCR_Title_LoadDialog"),
					SystemInfo.ImageFileLoadFormatFilter
				);
			}
			catch (Exception exception)
			{
				// Any failure while loading or decoding the file is shown to the user, and the
				// previous preview is kept.
				MessagePresenter.ShowMessage(NotificationIcon.Error, "Error loading image file!", exception.Message);
			}
		}

		#endregion loadpreviewimagecommand

		#endregion commands

		#region interaction requests

		/// <summary>
		/// Gets the interaction request for handling hints about DependencyProperties in views.
		/// </summary>
		public IInteractionRequest ShowHintPopupRequest { get; private set; }

		#endregion interaction requests

		#region exports

		/// <summary>
		/// Gets the <c>MessagePresenter</c>, that is used to display messages to the user.
		/// </summary>
		/// <remarks>
		/// The ViewModel itself doesn't interact with the user. The outside world, declared by the framework, is imported here.
		/// This property must be decorated with the <see cref="ImportAttribute"/> and has to carry the correct contract for the outside import.
		/// It also has to be public to be importable. If the <c>Export</c> is not equal to <c>Import</c> inheritance, it must be decorated with the <see cref="InheritedExportAttribute"/>.
		/// </remarks>
		[Import("MainView")]
		public IMessagePresenter MessagePresenter { get; private set; }
		#endregion exports

		#region public properties

		#region preview

		/// <summary>
		/// Gets the <c>LabelType</c>, that is used to determine the label type.
		/// </summary>
		public SilLabelType LabelType
		{
			get
			{
				return _labelType;
			}
			set
			{
				if (value == _labelType)
					return;
				SetProperty(ref _labelType, value);
			}
		}

		/// <summary>
		/// Gets the <c>Preview</c>, that is used to display the image being editet in the <c>PolimagoCRDesignerView</c>.
		/// </summary>
		public Image Preview
		{
			get
			{
				return _preview;
			}
			private set
			{
				if (value == _preview)
					return;

				// check if we had a preview before
				bool hadNoPreview = _preview == null;

				// store
				SetProperty(ref _preview, value);

				// the flag is quit redundant...
				HasPreview = value != null;

				// take default values from preview
				if (value != null)
					FeatureWindowDimension = _preview.Planes.Count;

				// initialize position of model frame if we had no preview
				if (hadNoPreview)
					InitModelFrame();

				// adjust model frame to fit to preview, if necessary
				AdjustModelFrame();

				// update the border preview
				GenerateBorderPreview();
			}
		}

		/// <summary>
		/// Gets the <c>BorderPreview</c>, that is used to show the view of the algorithm determined by the current settings in the <c>PolimagoCRDesignerView</c>.
		/// </summary>
		public Image BorderPreview
		{
			get
			{
				return _borderPreview;
			}
			private set
			{
				if (value == _borderPreview)
					return;
				SetProperty(ref _borderPreview, value);
			}
		}

		/// <summary>
		/// Gets the <c>HasPreview</c>, that is used to determine if there is a preview image.
		/// </summary>
		public bool HasPreview
		{
			get
			{
				return _hasPreview;
			}
			private set
			{
				if (value == _hasPreview)
					return;
				SetProperty(ref _hasPreview, value);
			}
		}

		#endregion preview

		#region model dimensions

		/// <summary>
		/// Gets the <c>FeatureWindowDimension</c>, that is used to determine the dimension of the feature window.
		/// </summary>
		public int FeatureWindowDimension
		{
			get
			{
				return _featureWindowDimension;
			}
			set
			{
				if (value == _featureWindowDimension)
					return;
				SetProperty(ref _featureWindowDimension, value);
			}
		}

		/// <summary>
		/// Gets the <c>VectorLabelDimension</c>, that is used to determine the dimension of the image plane labels.
		/// </summary>
		/// <remarks>
		/// The actual vector label dimension is 2<sup><see cref="VectorLabelDimension"/></sup>.
		/// </remarks>
		public int VectorLabelDimension
		{
			get
			{
				return this._vectorLabelDimension;
			}
			set
			{
				SetProperty(ref _vectorLabelDimension, value);
			}
		}

		/// <summary>
		/// Gets the <c>FeatureWindowWidth</c>, that is used to determine the width of the <see cref="FeatureWindowExtent">feature window</see> of the image model of the <c>PolimagoCRDesignerView</c>.
		/// </summary>
		/// <remarks>
		/// Handles also dependent properties: <c>CenterOrigin</c> or <c><see cref="FeatureWindowOriginX"/></c>.
		/// </remarks>
		public int FeatureWindowWidth
		{
			get
			{
				return FeatureWindowExtent.Width;
			}
			set
			{
				if (value == FeatureWindowWidth)
					return;

				// set new val
				var newWidth = value - FeatureWindowWidth;
				// Only the right edge moves, so the origin offset stays where it was and the
				// window grows or shrinks on its far side.
				FeatureWindowExtent = new Rect(FeatureWindowExtent.Left, FeatureWindowExtent.Top, FeatureWindowExtent.Right + newWidth, FeatureWindowExtent.Bottom);

				OnPropertyChanged(() => FeatureWindowWidth);

				// move origin along
				if (CenterOrigin)
					SetOriginToCenter();
				else if (FeatureWindowOriginX >= FeatureWindowWidth)
					FeatureWindowOriginX = FeatureWindowWidth - 1;

				// adapt image size
				UpdateImageSizeFromTransformations();
			}
		}

		/// <summary>
		/// Gets the <c>FeatureWindowHeight</c>, that is used to determine the height of the <see cref="FeatureWindowExtent">feature window</see> of the image model of the <c>PolimagoCRDesignerView</c>.
		/// </summary>
		/// <remarks>
		/// Handles also dependent properties: <c>CenterOrigin</c> or <c><see cref="FeatureWindowOriginY"/></c>.
		/// </remarks>
		public int FeatureWindowHeight
		{
			get
			{
				return FeatureWindowExtent.Height;
			}
			set
			{
				if (value == FeatureWindowHeight)
					return;

				// set new val
				var newHeight = value - FeatureWindowHeight;
				// Only the bottom edge moves, so the origin offset stays where it was and the
				// window grows or shrinks on its far side.
				FeatureWindowExtent = new Rect(FeatureWindowExtent.Left, FeatureWindowExtent.Top, FeatureWindowExtent.Right, FeatureWindowExtent.Bottom + newHeight);

				OnPropertyChanged(() => FeatureWindowHeight);

				// move origin along
				if (CenterOrigin)
					SetOriginToCenter();
				else if (FeatureWindowOriginY >= FeatureWindowHeight)
					FeatureWindowOriginY = FeatureWindowHeight - 1;

				// adapt image size
				UpdateImageSizeFromTransformations();
			}
		}

		/// <summary>
		/// Gets or sets the <c>CenterOrigin</c>, that is used to determine the origin of the feature window of the image model of the <c>PolimagoCRDesignerView</c>.
		/// </summary>
		/// <remarks>
		/// If set, the origin is centered in the middle of the feature window: <c><see cref="FeatureWindowOriginX"/></c> = <c><see cref="FeatureWindowWidth"/> / 2</c> and <c><see cref="FeatureWindowOriginY"/></c> = <c><see cref="FeatureWindowHeight"/> / 2</c>.
		/// </remarks>
		public bool CenterOrigin
		{
			get
			{
				return _centerOrigin;
			}
			set
			{
				if (value == _centerOrigin)
					return;
				SetProperty(ref _centerOrigin, value);

				if (value)
				{
					// keep root position on screen
					++_inhibitPositionUpdate;

					// This is how far the origin will move when it is centred. The position moves
					// by the same amount before SetOriginToCenter runs.
					var dx = FeatureWindowWidth / 2 - FeatureWindowOriginX;
					var dy = FeatureWindowHeight / 2 - FeatureWindowOriginY;
					FeatureWindowPositionX += dx;
					FeatureWindowPositionY += dy;

					SetOriginToCenter();

					--_inhibitPositionUpdate;
				}
			}
		}

		/// <summary>
		/// Gets the <c>FeatureWindowOriginX</c>, that is used to determine the X-Coordinates of the origin of the feature window of the image model of the <c>PolimagoCRDesignerView</c>.
		/// </summary>
		/// <remarks>
		/// Handles also dependent properties: <c>FeatureWindowExtent</c> or <c>FeatureWindowPositionX</c>.
		/// </remarks>
		public int FeatureWindowOriginX
		{
			get
			{
				return -FeatureWindowExtent.Left;
			}
			set
			{
				if (value == FeatureWindowOriginX)
					return;

				// get new vals
				var newOriginX = value - FeatureWindowOriginX;

				// An origin change normally moves the position by the same amount, so the feature
				// window itself stays put in the image. Callers that already moved the position
				// suppress this step.
				if (_inhibitPositionUpdate <= 0)
					FeatureWindowPositionX += newOriginX;

				// The left edge is the negated origin. Right shifts by the same delta, so the
				// width is unchanged.
				FeatureWindowExtent = new Rect(-value, FeatureWindowExtent.Top, FeatureWindowExtent.Right - newOriginX, FeatureWindowExtent.Bottom);

				OnPropertyChanged(() => FeatureWindowOriginX);
			}
		}

		/// <summary>
		/// Gets the <c>FeatureWindowOriginY</c>, that is used to determine the Y-Coordinates of the origin of the feature window of the image model of the <c>PolimagoCRDesignerView</c>.
		/// </summary>
		/// <remarks>
		/// Handles also dependent properties: <c>FeatureWindowExtent</c> or <c>FeatureWindowPositionY</c>.
		/// </remarks>
		public int FeatureWindowOriginY
		{
			get
			{
				return -FeatureWindowExtent.Top;
			}
			set
			{
				if (value == FeatureWindowOriginY)
					return;

				// get new vals
				var newOriginY = value - FeatureWindowOriginY;

				if (_inhibitPositionUpdate <= 0)
					FeatureWindowPositionY += newOriginY;

				// The top edge is the negated origin. Bottom shifts by the same delta, so the
				// height is unchanged.
				FeatureWindowExtent = new Rect(FeatureWindowExtent.Left, -value, FeatureWindowExtent.Right, FeatureWindowExtent.Bottom - newOriginY);

				OnPropertyChanged(() => FeatureWindowOriginY);
			}
		}

		/// <summary>
		/// Gets the <c>FeatureWindowPositionX</c>, that is used to determine the X-Coordinates of the position of the feature window of the image model of the <c>PolimagoCRDesignerView</c>.
		/// </summary>
		/// <remarks>
		/// Updates also the <see cref="BorderPreview"/>.
		/// </remarks>
		public int FeatureWindowPositionX
		{
			get
			{
				return _featureWindowPositionX;
			}
			set
			{
				if (value == _featureWindowPositionX)
					return;

				SetProperty(ref _featureWindowPositionX, value);
				GenerateBorderPreview();
			}
		}

		/// <summary>
		/// Gets the <c>FeatureWindowPositionY</c>, that is used to determine the Y-Coordinates of the position of the feature window of the image model of the <c>PolimagoCRDesignerView</c>.
		/// </summary>
		/// <remarks>
		/// Updates also the <see cref="BorderPreview"/>.
		/// </remarks>
		public int FeatureWindowPositionY
		{
			get
			{
				return _featureWindowPositionY;
			}
			set
			{
				if (value == _featureWindowPositionY)
					return;
				SetProperty(ref _featureWindowPositionY, value);
				GenerateBorderPreview();
			}
		}

		/// <summary>
		/// Gets the <c>FeatureWindowExtent</c>, that is used to determine the the extent of the feature window of the image model of the <c>PolimagoCRDesignerView</c>.
		/// </summary>
		/// <remarks>
		/// Handles also dependent properties: <c>FeatureWindowWidth</c> or <c>FeatureWindowHeight</c> or <c>FeatureWindowOriginX</c> or <c>FeatureWindowOriginY</c> dependent on the property <c>CenterOrigin</c>.
		/// </remarks>
		public Rect FeatureWindowExtent
		{
			get
			{
				return _featureWindowExtent;
			}
			set
			{
				if (value == _featureWindowExtent)
					return;

				SetProperty(ref _featureWindowExtent, value);

				// notify dependent properties
				OnPropertyChanged(() => FeatureWindowWidth);
				OnPropertyChanged(() => FeatureWindowHeight);
				// With centring on, the origin follows the new size. Otherwise only the bindings
				// are refreshed, since the origin values come from the extent itself.
				if (CenterOrigin)
					SetOriginToCenter();
				else
				{
					OnPropertyChanged(() => FeatureWindowOriginX);
					OnPropertyChanged(() => FeatureWindowOriginY);
				}

				// this is a little bit hacky...
				UpdateImageSizeFromTransformations();

				GenerateBorderPreview();
			}
		}

		/// <summary>
		/// Gets the <c>MaxTranslationX</c>, that is used to determine the maximum allowed X-translation of the image model of the <c>PolimagoCRDesignerView</c>.
		/// </summary>
		public int MaxTranslationX
		{
			get
			{
				return _maxTranslationX;
			}
			set
			{
				if (value == _maxTranslationX)
					return;
				SetProperty(ref _maxTranslationX, value);
				UpdateImageSizeFromTransformations();
			}
		}

		/// <summary>
		/// Gets the <c>MaxTranslationY</c>, that is used to determine the maximum allowed Y-translation of the image model of the <c>PolimagoCRDesignerView</c>.
		/// </summary>
		public int MaxTranslationY
		{
			get
			{
				return _maxTranslationY;
			}
			set
			{
				if (value == _maxTranslationY)
					return;
				SetProperty(ref _maxTranslationY, value);
				UpdateImageSizeFromTransformations();
			}
		}

		/// <summary>
		/// Gets the <c>MaxRotation</c>, that is used to determine the maximum allowed rotation of the image model of the <c>PolimagoCRDesignerView</c>.
		/// </summary>
		public int MaxRotation
		{
			get
			{
				return _maxRotation;
			}
			set
			{
				if (value == _maxRotation)
					return;
				SetProperty(ref _maxRotation, value);
				UpdateImageSizeFromTransformations();
			}
		}

		/// <summary>
		/// Gets the <c>MaxScaleFactor</c>, that is used to determine the maximum allowed scale factor in both, width and height, of the image model of the <c>PolimagoCRDesignerView</c>.
		/// </summary>
		public decimal MaxScaleFactor
		{
			get
			{
				return _maxScaleFactor;
			}
			set
			{
				if (value == _maxScaleFactor)
					return;
				SetProperty(ref _maxScaleFactor, value);
				UpdateImageSizeFromTransformations();
			}
		}

		/// <summary>
		/// Gets the <c>ImageWidth</c>, that is used to determine the width of the image to cover all image model transformations of the image model of the <c>PolimagoCRDesignerView</c>.
		/// </summary>
		public int ImageWidth
		{
			get
			{
				return _imageWidth;
			}
			private set
			{
				// The border preview is regenerated even when the size did not change, because
				// UpdateImageSizeFromTransformations relies on this setter to refresh it.
				if (value != _imageWidth)
				{
					SetProperty(ref _imageWidth, value);
				}
				GenerateBorderPreview();
			}
		}

		/// <summary>
		/// Gets the <c>ImageHeight</c>, that is used to determine the height of the image to cover all image model transformations of the image model of the <c>PolimagoCRDesignerView</c>.
		/// </summary>
		public int ImageHeight
		{
			get
			{
				return _imageHeight;
			}
			private set
			{
				if (value != _imageHeight)
				{
					SetProperty(ref _imageHeight, value);
				}
				GenerateBorderPreview();
			}
		}

		#endregion model dimensions

		#region GUI data

		/// <summary>
		/// Gets the <c>HintPopupData</c>, that is bound to by the popup showing parameter hints.
		/// </summary>
		public PopupData HintPopupData { get; private set; }

		#endregion GUI data

		#endregion public properties

		#region private methods

		/// <summary>
		/// Handles the synchronization of a change in the feature window size to the origin of the model frame.
		/// </summary>
		/// <remarks>
		/// Centers the origin in the feature window, so that both are synchronized and the origin doesn't "leave" the feature window.
		/// </remarks>
		private void SetOriginToCenter()
		{
			// set the origin to the center x/y of the feature window extent,
			// first remember previous CenterOrigin property
			var prevcenter = CenterOrigin;

			// then move the origin of the feature window
			FeatureWindowOriginX = FeatureWindowWidth / 2;
			// Setting the origin raises the origin property setters, which can re-enter the extent
			// setter. Those re-entries end early once the value is unchanged.
			FeatureWindowOriginY = FeatureWindowHeight / 2;

			// last set CenterOrigin to what we had before
			CenterOrigin = prevcenter;
		}

		/// <summary>
		/// Initializes the position of the <see cref="FeatureWindowPositionX"/> and <see cref="FeatureWindowPositionY"/> properties.
		/// </summary>
		/// <remarks>
		/// The model frame is initialized to the center of the preview image.
		/// </remarks>
		private void InitModelFrame()
		{
			FeatureWindowPositionX = Preview.Width / 2;
			FeatureWindowPositionY = Preview.Height / 2;
		}

		/// <summary>
		/// Resets the location of the model frame, if the preview's image size changed and new position is outside the new image bounds.
		/// </summary>
		private void AdjustModelFrame()
		{
			// Only positions beyond the right or bottom edge are reset; the check does not look
			// for negative positions.
			if (FeatureWindowPositionX >= Preview.Width)
			{
				FeatureWindowPositionX = Preview.Width / 2;
			}
			if (FeatureWindowPositionY >= Preview.Height)
			{
				FeatureWindowPositionY = Preview.Height / 2;
			}
		}

		/// <summary>
		/// Refreshes the preview of the area that is viewed by the bounding frame of the image model.
		/// </summary>
		private void GenerateBorderPreview()
		{
			if (Preview == null)
				return;

			// Works out the window centre in image coordinates: the position marks the origin, so
			// the origin offset is removed and half the window size is added.
			int xpos = this.FeatureWindowPositionX - this.FeatureWindowOriginX + this.FeatureWindowWidth / 2;
			int ypos = this.FeatureWindowPositionY - this.FeatureWindowOriginY + this.FeatureWindowHeight / 2;
			// The crop is centred on the window centre and sized ImageWidth by ImageHeight; for
			// odd sizes the extra pixel goes to the left and top. Example: width 5 around x 10
			// gives 8 to 12.
			BorderPreview = Preview.SubImage(new Rect(xpos - this.ImageWidth / 2, ypos - this.ImageHeight / 2, xpos + (this.ImageWidth - 1) / 2, ypos + (this.ImageHeight - 1) / 2));
		}

		/// <summary>
		/// Recalculates <see cref="ImageWidth"/> and <see cref="ImageHeight"/>.
		/// </summary>
		private void UpdateImageSizeFromTransformations()
		{
			// calculate DXF alpha
			var alpha = Angle.FromDegrees(MaxRotation);
			// Untrimmed so a negative angle can be shifted into range by whole turns; with
			// trimming the loop below could not work on the raw value. Example: -30 becomes 330.
			alpha.IsTrimmed = false;
			while (alpha.Deg < 0)
				alpha.Deg += 360;

			// define model frame relative to model origin (i.e. 0, 0 is origin)
			var model = new Rect(-FeatureWindowOriginX, -FeatureWindowOriginY, FeatureWindowWidth - FeatureWindowOriginX - 1, FeatureWindowHeight - FeatureWindowOriginY - 1);
			// Each corner is swept through plus and minus alpha around the model origin, and the
			// union of the four arc boxes bounds the rotated feature window.
			var box = ArcRect(new Point2Dd(model.Left, model.Top), alpha);

			var Hrect = ArcRect(new Point2Dd(model.Left, model.Bottom), alpha);
			box = RectD.Union(box, Hrect);
			Hrect = ArcRect(new Point2Dd(model.Right, model.Top), alpha);
			box = RectD.Union(box, Hrect);
			Hrect = ArcRect(new Point2Dd(model.Right, model.Bottom), alpha);
			box = RectD.Union(box, Hrect);

			// Floor on the low side and ceiling on the high side so the integer frame never cuts
			// off part of the rotated area, then the allowed translation is added on every side.
			model.Left = (int)System.Math.Floor(box.Left) - MaxTranslationX;
			model.Top = (int)System.Math.Floor(box.Top) - MaxTranslationY;
			model.Right = (int)System.Math.Ceiling(box.Right) + MaxTranslationX;
			model.Bottom = (int)System.Math.Ceiling(box.Bottom) + MaxTranslationY;

			// Scaling is applied last, to the whole translated and rotated frame. Example: a 32 by
			// 32 window with no rotation or translation and factor 1.5 gives 48 by 48.
			ImageWidth = (int)System.Math.Ceiling(model.Width * MaxScaleFactor);
			ImageHeight = (int)System.Math.Ceiling(model.Height * MaxScaleFactor);
		}

		/// <summary>
		/// Calculates the bounding box around an arc from (0, -1 * vector.Length) to (vector.Length, 0) around the angle dalpha.
		/// </summary>
		/// <param name="vector">Vector to Start Point 1</param>
		/// <param name="dalpha">Angle</param>
		/// <returns>Bounding box</returns>
		private static RectD ArcRect(Point2Dd vector, Angle dalpha)
		{
			var rc = new RectD(vector.X, vector.Y, vector.X, vector.Y);

			// A zero vector is a corner on the origin, so it sweeps no arc and its box stays the
			// single point.
			if (vector.Length > 0.0)
			{
				// Point 1 is the intermediate vector: Linewidth * normalized vector in outside direction.
				// Point 2 and 3 are vector and its inversion rotated by dalpha.
				// All other Points' x/y-coordinates are out of bound by Linewidth.

				var angle = AngleMath.Atan2(vector.Y, vector.X);

				// The start vector rotated by minus and plus alpha gives the two end points of the
				// arc; together with the start point they seed the bounding box.
				var Vdalpha1 = new Matrix2D(-1.0 * dalpha) * vector;
				var Vdalpha2 = new Matrix2D(dalpha) * vector;

				if (Vdalpha1.X < rc.Left)
					rc.Left = Vdalpha1.X;

				if (Vdalpha1.X > rc.Right)
					rc.Right = Vdalpha1.X;

				if (Vdalpha2.X < rc.Left)
					rc.Left = Vdalpha2.X;

				if (Vdalpha2.X > rc.Right)
					rc.Right = Vdalpha2.X;

				if (Vdalpha1.Y < rc.Top)
					rc.Top = Vdalpha1.Y;

				if (Vdalpha1.Y > rc.Bottom)
					rc.Bottom = Vdalpha1.Y;

				if (Vdalpha2.Y < rc.Top)
					rc.Top = Vdalpha2.Y;

				if (Vdalpha2.Y > rc.Bottom)
					rc.Bottom = Vdalpha2.Y;

				// The arc covers angles from angle minus alpha to angle plus alpha. Wherever it
				// crosses an axis direction, the extreme there is the full vector length, not an
				// end point.
				var angleStart = angle - dalpha;
				var angleEnd = angle + dalpha;

				// check for direction indepentend matches, i.e. searching around smaller angles
				for (var rots = -1; rots <= 1; ++rots)
				{
					if (angleStart.Deg <= rots * 360 && rots * 360 <= angleEnd.Deg)
						rc.Right = vector.Length;

					if (angleStart.Deg <= rots * 360 + 90 && rots * 360 + 90 <= angleEnd.Deg)
						rc.Bottom = vector.Length;

					if (angleStart.Deg <= rots * 360 + 180 && rots * 360 + 180 <= angleEnd.Deg)
						rc.Left = -vector.Length;

					if (angleStart.Deg <= rots * 360 + 270 && rots * 360 + 270 <= angleEnd.Deg)
						rc.Top = -vector.Length;
				}
			}

			return rc;
		}

		#endregion private methods
	}
}
