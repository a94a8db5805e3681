/*
 * Builds an editor tool by constructing the description's ToolType with the editor as sole
 * constructor argument; a type that is not an ImageEditorToolBase yields null.
 */
using Stemmer.Cvb.Wpf.Controls;
using Stemmer.Cvb.Wpf.ImageEditorTools;
using System;

namespace TeachBench.ViewModels.MaskEditorTools
{
	public static class ImageEditorExtensions
	{
		public static ImageEditorToolBase CreateTool(this ImageEditor editor, IMaskEditorTool toolInfo)
		{
			return Activator.CreateInstance(toolInfo.ToolType, editor) as ImageEditorToolBase;
		}
	}
}
