namespace TeachBench.ViewModels.MaskEditorTools
{
    using System;
    using System.Windows.Controls.Ribbon;
    using Stemmer.Cvb.Wpf.BitOverlays;

    /// <summary>
    /// A tool of the mask editor: its name and icon in the tool gallery, the bit overlay type that
    /// draws, and the ribbon groups that hold its settings.
    /// </summary>
    public interface IMaskEditorTool
    {
        string Name { get; }

        Type ToolType { get; }

        Uri ImageUri { get; }

        RibbonGroup[] CreateToolSettingsGroups(Func<BitOverlayBase> getTool);

        void ApplyToolSettingsFromUI(RibbonGroup[] uiSettings, BitOverlayBase tool);

        void SetToolSettingsIsVisible(RibbonGroup[] uiSettings, bool visible);
    }
}
