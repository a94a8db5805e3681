/*
 * Provides the mask editor's brush tool and the ribbon view model that drives its shape and size
 * settings. BrushTool builds one ribbon group whose controls bind to a BrushToolViewModel created
 * around the getTool delegate. The view model pushes the chosen shape and sizes onto the selected
 * BrushBitOverlay. A shape change re-applies every setting and switches which size boxes show: a
 * diameter box for squares and circles, and width and height boxes for rectangles and ellipses. A
 * typed size outside the default list is added to that box's drop-down list until the text changes
 * to another value.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Ribbon;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using Microsoft.Practices.Prism.Commands;
using Stemmer.Cvb;
using Stemmer.Cvb.Wpf;
using Stemmer.Cvb.Wpf.BitOverlays;
using Stemmer.Cvb.Wpf.Converters;
using TeachBench.Base;
using TeachBench.Base.Behaviors;
using TeachBench.Base.Controls;
using TeachBench.Base.ViewModels;
using TeachBench.Extensions;

namespace TeachBench.ViewModels.MaskEditorTools
{
	/// <summary>
	/// Exported to MEF under the tool contract both without a name and as "Brush"; NonShared gives
	/// each import its own instance.
	/// </summary>
	[Export(typeof(IMaskEditorTool))]
	[PartCreationPolicy(CreationPolicy.NonShared)]
	[Export("Brush", typeof(IMaskEditorTool))]
	public class BrushTool : MaskEditorToolBase
	{
		public const string NAME = "Brush";
		public const string MENU = "MenuMaskEditor_ToolBrush";

		public override string Name => NAME;
		public override Uri ImageUri => new Uri("/TeachBench;component/Images/OverlayBrushTool_16x16.png", UriKind.Relative);
		public override Type ToolType => typeof(BrushBitOverlay);

		const int SHAPE_GROUP = 0;

		/// <summary>
		/// Each call creates a new view model around getTool, so groups returned by separate calls
		/// do not share settings state.
		/// </summary>
		public override RibbonGroup[] CreateToolSettingsGroups(Func<BitOverlayBase> getTool)
		{
			var viewModel = new BrushToolViewModel(getTool);
			return new RibbonGroup[]
			{
				CreateShapeGroup(viewModel)
			};
		}

		/// <summary>
		/// Lays out the shape selector followed by the diameter, width and height boxes. The
		/// group's DataContext is the view model, while each combo box and gallery gets its own
		/// data object.
		/// </summary>
		RibbonGroup CreateShapeGroup(BrushToolViewModel viewModel)
		{
			var group = new RibbonGroup();
			group.SetResourceReference(HeaderedItemsControl.HeaderProperty, "MenuMaskEditorToolBrushShape_Header");
			group.DataContext = viewModel;

			var shapeMenuButton = new RibbonComboBox();
			WidthFromItemsBehavior.SetAdjustWidthFromItems(shapeMenuButton, true);
			// The shape box gets an empty RibbonComboBoxData of its own; only its nested gallery
			// is tied to the view model's shape data.
			shapeMenuButton.DataContext = new RibbonComboBoxData();
			shapeMenuButton.SetResourceReference(RibbonComboBox.LabelProperty, $"{MENU}Shape_Header");
			shapeMenuButton.SetResourceReference(RibbonComboBox.ToolTipTitleProperty, $"{MENU}Shape_ToolTipTitle");
			shapeMenuButton.SetResourceReference(RibbonComboBox.ToolTipDescriptionProperty, $"{MENU}Shape_ToolTipDescription");
			group.Items.Add(shapeMenuButton);

			var shapeGallery = new RibbonGallery();
			shapeGallery.DataContext = viewModel.MenuShapeGallery;
			shapeGallery.GalleryItemTemplate = Application.Current.TryFindResource("RibbonGalleryImageItemTemplate") as DataTemplate;
			ScrollViewer.SetVerticalScrollBarVisibility(shapeGallery, ScrollBarVisibility.Hidden);
			shapeMenuButton.Items.Add(shapeGallery);

			// All three size boxes reuse this one binding, so each takes its selection width from
			// the shape box's SelectionBoxWidth run through MathConverter with the expression
			// "v-19".
			var selectionBoxWidthBinding = new Binding(nameof(RibbonComboBox.SelectionBoxWidth))
			{
				Converter = new MathConverter(),
				ConverterParameter = "v-19",
				Source = shapeMenuButton,
			};

			var diameterControl = CreateSizeControl("Diameter", viewModel.MenuDiameterControl, viewModel.MenuDiameterGallery);
			diameterControl.SetBinding(RibbonComboBox.SelectionBoxWidthProperty, selectionBoxWidthBinding);
			group.Items.Add(diameterControl);

			var widthControl = CreateSizeControl("Width", viewModel.MenuWidthControl, viewModel.MenuWidthGallery);
			widthControl.SetBinding(RibbonComboBox.SelectionBoxWidthProperty, selectionBoxWidthBinding);
			group.Items.Add(widthControl);

			var heightControl = CreateSizeControl("Height", viewModel.MenuHeightControl, viewModel.MenuHeightGallery);
			heightControl.SetBinding(RibbonComboBox.SelectionBoxWidthProperty, selectionBoxWidthBinding);
			group.Items.Add(heightControl);

			return group;
		}

		/// <summary>
		/// The name picks both the icon and the resource keys: "Width" yields
		/// Images/Width_16x16.png and keys such as MenuMaskEditor_ToolBrushWidth_Header, so each
		/// name needs matching resources. The editable box binds to the control data and its
		/// gallery binds to the value list.
		/// </summary>
		RibbonComboBox CreateSizeControl(string name, object controlViewModel, object valueViewModel)
		{
			var sizeMenuButton = new FixedEditableRibbonComboBox
			{
				DropDownHeight = 300,
				DataContext = controlViewModel,
				SmallImageSource = new BitmapImage(new Uri("/TeachBench;component/Images/" + name + "_16x16.png", UriKind.Relative)),
			};
			sizeMenuButton.SetResourceReference(RibbonComboBox.LabelProperty, $"{MENU}{name}_Header");
			sizeMenuButton.SetResourceReference(RibbonComboBox.ToolTipTitleProperty, $"{MENU}{name}_ToolTipTitle");
			sizeMenuButton.SetResourceReference(RibbonComboBox.ToolTipDescriptionProperty, $"{MENU}{name}_ToolTipDescription");

			var sizeGallery = new RibbonGallery();
			sizeGallery.DataContext = valueViewModel;
			sizeMenuButton.Items.Add(sizeGallery);

			return sizeMenuButton;
		}
	}

	public class BrushToolViewModel : MaskEditorToolBaseViewModel
	{
		/// <summary>
		/// Member names double as the gallery items' Tag strings and as parts of resource keys and
		/// image names, and SelectedShape parses the Tag back with Enum.Parse. Renaming a member
		/// therefore needs matching resources and images. Declaration order sets the gallery order.
		/// </summary>
		enum ShapeTag
		{
			Square,
			Rectangle,
			Circle,
			Ellipse,
		}

		/// <summary>
		/// Each size gallery holds the value list and the selection, while the matching combo box
		/// data holds the editing state and forwards typed text to that gallery.
		/// </summary>
		public readonly RibbonGalleryData MenuShapeGallery;
		public readonly RibbonGalleryData<int> MenuDiameterGallery;
		public readonly RibbonComboBoxData MenuDiameterControl;
		public readonly RibbonGalleryData<int> MenuWidthGallery;
		public readonly RibbonComboBoxData MenuWidthControl;
		public readonly RibbonGalleryData<int> MenuHeightGallery;
		public readonly RibbonComboBoxData MenuHeightControl;

		/// <summary>
		/// Values offered in every size list; typed values outside this table are inserted as extra
		/// items and removed again once the text moves away from them.
		/// </summary>
		static readonly int[] DEFAULT_SIZES = new int[]
		{
			1, 3, 5, 7, 9, 11, 13, 15,
			19, 25, 29, 35, 39, 45, 49,
			55, 59, 65, 69, 75, 79, 85, 89, 95, 99,
			125, 149, 175, 199, 225, 249, 275, 299
		};

		/// <summary>
		/// Each size command ignores null, throws ArgumentException with a localized message for
		/// values below 1, and otherwise applies the value to the selected overlay. Each combo box
		/// data object is built after its gallery because its TextChanged handler captures that
		/// gallery.
		/// </summary>
		public BrushToolViewModel(Func<BitOverlayBase> getTool) : base(getTool)
		{
			MenuShapeGallery = InitializeMenuShapeGallery();
			MenuDiameterGallery = InitializeMenuSizeGallery(new DelegateCommand<int?>(v =>
			{
				if (!v.HasValue)
					return;
				int value = v.Value;
				if (value < 1)
					throw new ArgumentException(Localization.GetString("MenuMaskEditor_ToolBrushSizeNotLargerZeroError"));
				ApplyDiameter(value, SelectedTool as BrushBitOverlay);
			}));
			MenuDiameterControl = InitializeMenuSizeControl(MenuDiameterGallery);
			MenuWidthGallery = InitializeMenuSizeGallery(new DelegateCommand<int?>(v =>
			{
				if (!v.HasValue)
					return;
				int value = v.Value;
				if (value < 1)
					throw new ArgumentException(Localization.GetString("MenuMaskEditor_ToolBrushSizeNotLargerZeroError"));
				ApplyWidth(value, SelectedTool as BrushBitOverlay);
			}));
			MenuWidthControl = InitializeMenuSizeControl(MenuWidthGallery);
			MenuHeightGallery = InitializeMenuSizeGallery(new DelegateCommand<int?>(v =>
			{
				if (!v.HasValue)
					return;
				int value = v.Value;
				if (value < 1)
					throw new ArgumentException(Localization.GetString("MenuMaskEditor_ToolBrushSizeNotLargerZeroError"));
				ApplyHeight(value, SelectedTool as BrushBitOverlay);
			}));
			MenuHeightControl = InitializeMenuSizeControl(MenuHeightGallery);
		}

		RibbonGalleryData InitializeMenuShapeGallery()
		{
			// A shape pick re-applies shape and sizes to the selected overlay, then switches which
			// size boxes show. The picked item is read back through SelectedValue, not from the
			// command argument.
			var shapeChangedCommand = new DelegateCommand<RibbonGalleryItemData>(data =>
			{
				ApplyToolSettings(SelectedTool);
				UpdateVisibility();
			});
			var shapeCategory = new RibbonGalleryCategoryData();
			foreach (var name in Enum.GetNames(typeof(ShapeTag)))
				shapeCategory.GalleryItemDataCollection.Add(new RibbonGalleryItemData
				{
					Tag = name,
					Label = Localization.GetString("MenuMaskEditor_ToolBrushShape" + name + "_Header"),
					SmallImage = new Uri("/TeachBench;component/Images/" + name + "_16x16.png", UriKind.Relative),
				});
			// The first enum item, Square, starts selected.
			var shapeGallery = new RibbonGalleryData
			{
				CategoryDataCollection = {shapeCategory},
				SelectedValue = shapeCategory.GalleryItemDataCollection[0],
				Command = shapeChangedCommand,
			};
			return shapeGallery;
		}

		RibbonGalleryData<int> InitializeMenuSizeGallery(ICommand command)
		{
			var category = new RibbonGalleryCategoryData<int>();
			foreach (var size in DEFAULT_SIZES)
				category.GalleryItemDataCollection.Add(size);
			// Every size list starts with 3 selected, a value present in DEFAULT_SIZES.
			var data = new RibbonGalleryData<int>
			{
				CategoryDataCollection = {category},
				SelectedValue = 3,
				Command = command,
			};
			return data;
		}

		RibbonComboBoxData InitializeMenuSizeControl(RibbonGalleryData<int> ribbonData)
		{
			var data = new RibbonComboBoxData()
			{
				CanUserResizeVertically = true,
				IsEditable = true,
			};
			// The handler receives the gallery, not the combo box data, as its sender.
			data.TextChanged += (sender, e) => SizeData_SelectedTextChanged(ribbonData, e);
			return data;
		}

		/// <summary>
		/// Only labels are refreshed; each Tag still holds the enum name, so the resource key is
		/// rebuilt from it.
		/// </summary>
		protected override void App_LanguageChangedEvent(object sender, EventArgs e)
		{
			foreach (var shapeData in MenuShapeGallery.CategoryDataCollection[0].GalleryItemDataCollection)
				shapeData.Label = Localization.GetString("MenuMaskEditor_ToolBrushShape" + shapeData.Tag + "_Header");
		}

		public override bool IsVisible
		{
			get { return base.IsVisible; }
			// Becoming visible re-syncs which size boxes show with the current shape; hiding
			// leaves them as they are.
			set
			{
				base.IsVisible = value;
				if (value)
					UpdateVisibility();
			}
		}

		void UpdateVisibility()
		{
			// With no shape selected, diameterVisible is false, so the width and height boxes
			// show.
			var diameterVisible = SelectedShape.HasValue && (SelectedShape.Value == ShapeTag.Circle || SelectedShape.Value == ShapeTag.Square);

			// All three boxes are shown first, and the final state is set in a dispatcher callback
			// queued at Send priority, so all three stay visible until it runs. For Circle, the
			// callback then hides width and height.
			MenuDiameterControl.IsVisible = true;
			MenuWidthControl.IsVisible = true;
			MenuHeightControl.IsVisible = true;

			Application.Current.Dispatcher.BeginInvoke(new Action(() =>
			{
				MenuDiameterControl.IsVisible = diameterVisible;
				MenuWidthControl.IsVisible = !diameterVisible;
				MenuHeightControl.IsVisible = !diameterVisible;
			}), DispatcherPriority.Send);
		}

		/// <summary>
		/// Removes the value only when it is not one of DEFAULT_SIZES, and returns true in that
		/// case even if the list held no such item.
		/// </summary>
		static bool RemoveIfNonDefault(int value, IList<int> collection)
		{
			if (!DEFAULT_SIZES.Any(v => v == value))
			{
				collection.Remove(value);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Inserts the value at the index FindFirstIndexGreaterThanOrEqualTo returns; it returns
		/// false and changes nothing when the list already holds the value.
		/// </summary>
		static bool AddIfNonDefault(int value, IList<int> collection)
		{
			if (!collection.Contains(value))
			{
				collection.Insert(collection.FindFirstIndexGreaterThanOrEqualTo(value), value);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Typing 20 over 19 keeps 19, since it is a default, then inserts and selects 20; typing
		/// 21 next removes 20 and inserts and selects 21. Values below 1 become 1, which is already
		/// listed, so they select nothing. Neither does a value the list already holds. Unparsable
		/// text is neither removed nor added.
		/// </summary>
		static void SizeData_SelectedTextChanged(object sender, PropertyValueChangedEventArgs<string> e)
		{
			if (e.OldValue == e.NewValue)
				return;
			// The sender is the gallery captured in InitializeMenuSizeControl, the only caller.
			var data = sender as RibbonGalleryData<int>;
			var collection = data.CategoryDataCollection[0].GalleryItemDataCollection;

			if (int.TryParse(e.OldValue, out var oldValue))
				RemoveIfNonDefault(oldValue, collection);
			if (int.TryParse(e.NewValue, out var newValue))
			{
				if (newValue < 1)
					newValue = 1;
				if (AddIfNonDefault(newValue, collection))
					data.SelectedValue = newValue;
			}
		}

		/// <summary>
		/// Square and Circle apply the single diameter; Rectangle and Ellipse apply width and
		/// height separately. With no shape selected, ApplyWidth and ApplyHeight return without
		/// change.
		/// </summary>
		public override void ApplyToolSettings(BitOverlayBase tool)
		{
			var brushBitOverlay = tool as BrushBitOverlay;
			ApplyShape(MenuShapeGallery.SelectedValue, brushBitOverlay);
			switch (SelectedShape)
			{
				case ShapeTag.Square:
				case ShapeTag.Circle:
					ApplyDiameter(MenuDiameterGallery.SelectedValue, brushBitOverlay);
					break;
				case null:
				case ShapeTag.Rectangle:
				case ShapeTag.Ellipse:
					ApplyWidth(MenuWidthGallery.SelectedValue, brushBitOverlay);
					ApplyHeight(MenuHeightGallery.SelectedValue, brushBitOverlay);
					break;
			}
		}

		/// <summary>
		/// Null when nothing is selected; otherwise the item's Tag is parsed back to a ShapeTag,
		/// and Enum.Parse throws for a Tag that is not an enum name.
		/// </summary>
		ShapeTag? SelectedShape => MenuShapeGallery.SelectedValue == null
			? (ShapeTag?) null
			: (ShapeTag) Enum.Parse(typeof(ShapeTag), (MenuShapeGallery.SelectedValue.Tag as string));

		/// <summary>
		/// Maps four shapes onto two brush shapes: Square and Rectangle draw a rectangle, and
		/// Circle and Ellipse draw an ellipse, with equal sides only when one diameter is applied.
		/// </summary>
		void ApplyShape(RibbonGalleryItemData data, BrushBitOverlay tool)
		{
			if (data == null || tool == null)
				return;
			var type = (ShapeTag)Enum.Parse(typeof(ShapeTag), (data.Tag as string));
			switch (type)
			{
				case ShapeTag.Square:
				case ShapeTag.Rectangle:
					tool.Shape = BitBrushShape.Rectangle;
					break;
				case ShapeTag.Circle:
				case ShapeTag.Ellipse:
					tool.Shape = BitBrushShape.Ellipse;
					break;
			}
		}

		/// <summary>
		/// For Circle the diameter is forced odd, so 4 becomes (4/2)*2+1 = 5 and 5 stays 5; a
		/// Square keeps even sizes. Both overlay dimensions get the value, and the adjusted value
		/// is written back so the list shows what was applied.
		/// </summary>
		void ApplyDiameter(int diameter, BrushBitOverlay tool)
		{
			if (diameter < 1 || tool == null || !SelectedShape.HasValue)
				return;
			if (SelectedShape.Value == ShapeTag.Circle)
				diameter = (diameter/2)*2+1;

			tool.PixelWidth = diameter;
			tool.PixelHeight = diameter;
			if (MenuDiameterGallery.SelectedValue != diameter)
				MenuDiameterGallery.SelectedValue = diameter;
		}

		/// <summary>
		/// Only Ellipse forces an odd value, so a Rectangle width of 8 is applied as 8, while an
		/// Ellipse width of 8 becomes 9.
		/// </summary>
		void ApplyWidth(int width, BrushBitOverlay tool)
		{
			if (width < 1 || tool == null || !SelectedShape.HasValue)
				return;
			if (SelectedShape.Value == ShapeTag.Ellipse)
				width = (width/2)*2+1;

			tool.PixelWidth = width;
			if (MenuWidthGallery.SelectedValue != width)
				MenuWidthGallery.SelectedValue = width;
		}

		/// <summary>
		/// Same rule as ApplyWidth, applied to the overlay height and the height gallery.
		/// </summary>
		void ApplyHeight(int height, BrushBitOverlay tool)
		{
			if (height < 1 || tool == null || !SelectedShape.HasValue)
				return;
			if (SelectedShape.Value == ShapeTag.Ellipse)
				height = (height/2)*2+1;

			tool.PixelHeight = height;
			if (MenuHeightGallery.SelectedValue != height)
				MenuHeightGallery.SelectedValue = height;
		}
	}
}
