/*
 * Provides the shared base for mask editor tools shown in a ribbon, together with their settings
 * view models and gallery items. A tool builds its settings ribbon groups, passing a callback that
 * returns the overlay tool currently selected. The base class expects the first group's
 * DataContext to be a MaskEditorToolBaseViewModel. Applying settings and toggling visibility are
 * forwarded to that view model. Each view model listens for the application's language change so
 * its labels can be refreshed. MaskEditorToolsItemData wraps a tool description as a gallery
 * entry.
 */
namespace TeachBench.ViewModels.MaskEditorTools
{
    using System;
    using System.Windows.Controls.Ribbon;
    using Stemmer.Cvb.Wpf.BitOverlays;
    using Stemmer.Cvb.Wpf.ImageEditorTools;
    using TeachBench.Base.ViewModels;

    public abstract class MaskEditorToolBase : IMaskEditorTool
    {
        #region Properties
        public abstract string Name { get; }

        public abstract Type ToolType { get; }
        #endregion Properties

        #region Methods
        /// <summary>
        /// The callback is handed to the view model and read each time the settings are used, so it
        /// should return the currently selected overlay.
        /// </summary>
        public abstract RibbonGroup[] CreateToolSettingsGroups(Func<BitOverlayBase> getTool);

        /// <summary>
        /// Null by default, which leaves the gallery item created from this tool without a small
        /// image.
        /// </summary>
        public virtual Uri ImageUri => null;

        public virtual void ApplyToolSettingsFromUI(RibbonGroup[] uiSettings, BitOverlayBase tool)
        {
            if (tool == null)
            {
                throw new ArgumentNullException(nameof(tool));
            }

            // Only the first group's DataContext is used. If it is missing or of another type, the
            // settings are silently not applied.
            if(uiSettings != null && uiSettings.Length > 0 && uiSettings[0].DataContext is MaskEditorToolBaseViewModel data)
            {
                data.ApplyToolSettings(tool);
            }
        }

        public virtual void SetToolSettingsIsVisible(RibbonGroup[] uiSettings, bool visible)
        {
            // Visibility is set on the shared view model, not on each RibbonGroup, so every group
            // bound to it follows.
            if(uiSettings != null && uiSettings.Length > 0 && uiSettings[0].DataContext is MaskEditorToolBaseViewModel data)
            {
                data.IsVisible = visible;
            }
        }
        #endregion Methods
    }

    /// <summary>
    /// A base view model for a tool's settings. It reaches the overlay through a callback, not a
    /// stored reference, so it always acts on whatever tool is selected at that moment.
    /// </summary>
    public abstract class MaskEditorToolBaseViewModel : RibbonControlData
    {
        #region Constructors
        protected MaskEditorToolBaseViewModel(Func<BitOverlayBase> getTool)
        {
            if (getTool == null)
            {
                throw new ArgumentNullException(nameof(getTool));
            }

            this._getTool = getTool;

            // Assumes the running application is App. Under any other Application the cast gives
            // null and the subscription below throws.
            var app = System.Windows.Application.Current as App;
            // The subscription ties this view model to the application's event for as long as the
            // application lives.
            app.LanguageChangedEvent += this.App_LanguageChangedEvent;
        }
        #endregion Constructors

        #region Methods
        protected abstract void App_LanguageChangedEvent(object sender, EventArgs e);

        public abstract void ApplyToolSettings(BitOverlayBase tool);
        #endregion Methods

        #region Properties
        protected BitOverlayBase SelectedTool
        {
            get
            {
                // The callback is called on every read, so the result can change between reads and
                // may be null.
                return _getTool();
            }
        }
        #endregion Properties

        #region Data
        private Func<BitOverlayBase> _getTool;
        #endregion Data
    }

    /// <summary>
    /// A gallery entry for one mask editor tool. It takes its label and small image from the tool
    /// description, and it has a Tool property for the editor tool it stands for.
    /// </summary>
    public class MaskEditorToolsItemData : RibbonGalleryItemData
    {
        #region Constructors
        public MaskEditorToolsItemData(IMaskEditorTool toolInfo)
        {
            if(toolInfo == null)
            {
                throw new ArgumentNullException(nameof(toolInfo));
            }

            this.ToolInfo = toolInfo;
            this.Label = toolInfo.Name;
            this.SmallImage = toolInfo.ImageUri;
        }
        #endregion Constructors

        #region Properties
        public Stemmer.Cvb.Wpf.ImageEditorTools.ImageEditorToolBase Tool
        {
            get
            {
                return _tool;
            }
            set
            {
                // SetProperty raises a change notification so bindings see the new tool. The
                // explicit name keeps notification working even though Tool is also a type name in
                // scope.
                this.SetProperty<Stemmer.Cvb.Wpf.ImageEditorTools.ImageEditorToolBase>(ref _tool, value, nameof(Tool));
            }
        }

        public IMaskEditorTool ToolInfo { get; private set; }
        #endregion Properties

        #region Methods
        public override string ToString()
        {
            // The gallery shows the entry by its label, which is the tool's Name taken at
            // construction time.
            return this.Label;
        }
        #endregion Methods

        #region Data
        private Stemmer.Cvb.Wpf.ImageEditorTools.ImageEditorToolBase _tool = null;
        #endregion Data
    }
}
