/*
 * Holds view names as string constants, each value equal to its member name.
 */
namespace TeachBench.Base {
    public static class ViewNames {
        public const string ImagePoolEditorView = "ImagePoolEditorView";
        public const string PointCloudPoolEditorView = "PointCloudPoolEditorView";
    }
}
