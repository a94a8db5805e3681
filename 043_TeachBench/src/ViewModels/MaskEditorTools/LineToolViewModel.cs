/*
 * Holds the line tool's thickness settings: a gallery of preset thicknesses and an editable combo
 * box whose typed text adds custom entries. Picking a value runs the gallery command, which
 * applies the thickness to the selected LineBitOverlay. ApplyToolSettings applies the current
 * selection to any overlay it is given.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Microsoft.Practices.Prism.Commands;
using Stemmer.Cvb.Wpf.BitOverlays;
using TeachBench.Base;
using TeachBench.Base.ViewModels;
using TeachBench.Extensions;

namespace TeachBench.ViewModels.MaskEditorTools
{
	class LineToolViewModel : MaskEditorToolBaseViewModel
	{
		/// <summary>
		/// Preset thicknesses; a typed value outside this table stays listed only until the text
		/// moves on.
		/// </summary>
		static readonly int[] DEFAULT_THICKNESSES =
		{
			1, 3, 5, 7, 9, 
			11, 13, 15, 19, 25, 
			29, 35, 39, 45, 49,
			55, 59, 65, 69, 75, 
			79, 85, 89, 95,
		};

		public readonly RibbonGalleryData<int> MenuThicknessGalleryData;
		public readonly RibbonComboBoxData MenuThicknessControlData;

		/// <summary>
		/// The command ignores null, throws ArgumentException with a localized message below 1, and
		/// otherwise sets the thickness. The control data is built second because its handler
		/// captures this gallery.
		/// </summary>
		public LineToolViewModel(Func<BitOverlayBase> getTool) : base(getTool)
		{
			MenuThicknessGalleryData = InitializeMenuThicknessGallery(new DelegateCommand<int?>(
				v =>
				{
					if (!v.HasValue)
						return;
					var value = v.Value;
					if (value < 1)
						throw new ArgumentException(Localization.GetString("MenuMaskEditor_ToolLineThicknessNotLargerZeroError"));
					ApplyThickness(SelectedTool as LineBitOverlay, value);
				}));
			MenuThicknessControlData = InitializeMenuThickness(MenuThicknessGalleryData);
		}

		RibbonGalleryData<int> InitializeMenuThicknessGallery(ICommand command)
		{
			var category = new RibbonGalleryCategoryData<int>();
			foreach (var thickness in DEFAULT_THICKNESSES)
				category.GalleryItemDataCollection.Add(thickness);
			var data = new RibbonGalleryData<int>
			{
				Command = command,
				CategoryDataCollection = {category},
				SelectedValue = 3,
			};
			return data;
		}

		RibbonComboBoxData InitializeMenuThickness(RibbonGalleryData<int> ribbonData)
		{
			var data = new RibbonComboBoxData
            {
				CanUserResizeVertically = true, 
				IsEditable = true,
			};
			data.TextChanged += (sender, e) => ThicknessData_SelectedTextChanged(ribbonData, e);
			return data;
		}

		/// <summary>
		/// Typing 20 over 19 keeps 19, then inserts and selects 20; typing 21 next removes 20 and
		/// inserts and selects 21. Values below 1 become 1, which is already listed, so they select
		/// nothing, and unparsable text is ignored.
		/// </summary>
		void ThicknessData_SelectedTextChanged(RibbonGalleryData<int> data, Stemmer.Cvb.PropertyValueChangedEventArgs<string> e)
		{
			if (e.OldValue == e.NewValue)
				return;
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

		void RemoveIfNonDefault(int value, ObservableCollection<int> collection)
		{
			if (!DEFAULT_THICKNESSES.Any(v => v == value))
				collection.Remove(value);
		}

		bool AddIfNonDefault(int value, ObservableCollection<int> collection)
		{
			if (!collection.Contains(value))
			{
				collection.Insert(collection.FindFirstIndexGreaterThanOrEqualTo(value), value);
				return true;
			}
			return false;
		}

		public override void ApplyToolSettings(BitOverlayBase tool)
		{
			var lineBitOverlay = tool as LineBitOverlay;

			var thickness = MenuThicknessGalleryData.SelectedValue;
			ApplyThickness(lineBitOverlay, thickness);
		}

		/// <summary>
		/// Thickness is used as given, with no odd rounding. It is written back to the gallery only
		/// when it differs, so applying the selected value leaves the gallery untouched.
		/// </summary>
		void ApplyThickness(LineBitOverlay tool, int value)
		{
			if (tool == null || value < 1)
				return;

			tool.Thickness = value;
			if (MenuThicknessGalleryData.SelectedValue != value)
				MenuThicknessGalleryData.SelectedValue = value;
		}

		/// <summary>
		/// Nothing to relabel, since the thickness items are plain numbers.
		/// </summary>
		protected override void App_LanguageChangedEvent(object sender, EventArgs e)
		{
		}
	}
}
