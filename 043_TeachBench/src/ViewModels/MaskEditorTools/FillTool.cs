/*
 * Registers the mask editor's fill tool, pairing the FillBitOverlay type with its name and icon,
 * with no settings in the ribbon.
 */
using System;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Ribbon;
using System.Windows.Threading;
using Microsoft.Practices.Prism.Commands;
using Stemmer.Cvb.Wpf.BitOverlays;
using TeachBench.Base.Behaviors;
using TeachBench.Base.Controls;
using TeachBench.Base.ViewModels;
using TeachBench.Extensions;

namespace TeachBench.ViewModels.MaskEditorTools
{
	/// <summary>
	/// Exported to MEF without a name and as "Fill", with a new instance for each import.
	/// </summary>
	[Export(typeof(IMaskEditorTool))]
	[PartCreationPolicy(CreationPolicy.NonShared)]
	[Export("Fill", typeof(IMaskEditorTool))]
	public class FillTool : MaskEditorToolBase
	{
		public const string NAME = "Fill";
		public const string MENU = "MenuMaskEditor_ToolFill";

		public override string Name => NAME;
		public override Uri ImageUri => new Uri("/TeachBench;component/Images/OverlayFillTool_16x16.png", UriKind.Relative);
		public override Type ToolType => typeof(FillBitOverlay);

		/// <summary>
		/// Returns null rather than any ribbon groups.
		/// </summary>
		public override RibbonGroup[] CreateToolSettingsGroups(Func<BitOverlayBase> getTool)
		{
			return null;
		}
	}
}
