/*
 * Holds ribbon tab element names as constants; the values differ from the member names, so
 * RibbonImageTab gives imagePoolTab.
 */
namespace TeachBench.Base {
    public static class UIElementNames {
        public const string RibbonImageTab = "imagePoolTab";
        public const string RibbonPointCloudTab = "pointCloudPoolTab";
        public const string RibbonHomeTab = "homeTab";
        public const string RibbonMaskEditorTab = "maskEditorTab";
    }
}
