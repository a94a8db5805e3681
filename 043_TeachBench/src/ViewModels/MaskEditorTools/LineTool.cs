/*
 * Provides the mask editor's line tool, pairing LineBitOverlay with a single ribbon group that
 * holds an editable thickness box. Each CreateToolSettingsGroups call makes a new
 * LineToolViewModel around getTool. The group binds to that view model, and the combo box and its
 * gallery bind to its control and gallery data.
 */
using System;
using System.ComponentModel.Composition;
using System.Windows.Controls;
using System.Windows.Controls.Ribbon;
using System.Windows.Media.Imaging;
using Stemmer.Cvb.Wpf.BitOverlays;
using TeachBench.Base.Behaviors;
using TeachBench.Base.Controls;
using TeachBench.Base.ViewModels;

namespace TeachBench.ViewModels.MaskEditorTools
{
	/// <summary>
	/// Exported to MEF without a name and as "Line", with a new instance per import.
	/// </summary>
	[Export(typeof(IMaskEditorTool))]
	[PartCreationPolicy(CreationPolicy.NonShared)]
	[Export("Line", typeof(IMaskEditorTool))]
	class LineTool : MaskEditorToolBase
	{
		public const string NAME = "Line";
		public const string MENU = "MenuMaskEditor_ToolLine";

		public override string Name => NAME;
		public override Uri ImageUri => new Uri("/TeachBench;component/Images/LineTool_16x16.png", UriKind.Relative);
		public override Type ToolType => typeof(LineBitOverlay);

		public override RibbonGroup[] CreateToolSettingsGroups(Func<BitOverlayBase> getTool)
		{
			var viewModel = new LineToolViewModel(getTool);
			return new RibbonGroup[]
			{
				CreateLineSettingsGroup(viewModel)
			};
		}

		RibbonGroup CreateLineSettingsGroup(LineToolViewModel viewModel)
		{
			var group = new RibbonGroup();
			group.SetResourceReference(HeaderedItemsControl.HeaderProperty, "MenuMaskEditorToolLineSettings_Header");
			group.DataContext = viewModel;

			var thicknessMenuButton = CreateThicknessComboBox(viewModel.MenuThicknessControlData, viewModel.MenuThicknessGalleryData);
			group.Items.Add(thicknessMenuButton);

			return group;
		}

		/// <summary>
		/// The box reuses the Diameter icon, and its label and tool tips come from resources keyed
		/// MenuMaskEditor_ToolLineThickness_Header and the like.
		/// </summary>
		RibbonComboBox CreateThicknessComboBox(object controlViewModel, object galleryViewModel)
		{
			var combobox = new FixedEditableRibbonComboBox
			{
				DropDownHeight = 300,
				DataContext = controlViewModel,
				SmallImageSource = new BitmapImage(new Uri("/TeachBench;component/Images/Diameter_16x16.png", UriKind.Relative)),
			};
			combobox.SetResourceReference(RibbonComboBox.LabelProperty, $"{MENU}Thickness_Header");
			combobox.SetResourceReference(RibbonComboBox.ToolTipTitleProperty, $"{MENU}Thickness_ToolTipTitle");
			combobox.SetResourceReference(RibbonComboBox.ToolTipDescriptionProperty, $"{MENU}Thickness_ToolTipDescription");

			var gallery = new RibbonGallery();
			gallery.DataContext = galleryViewModel;
			combobox.Items.Add(gallery);
			WidthFromItemsBehavior.SetAdjustWidthFromItems(combobox, true);

			return combobox;
		}
	}
}
