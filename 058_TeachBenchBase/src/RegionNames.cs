/*
 * Holds region names as string constants; each value is the member name with a Region suffix, so
 * Ribbon gives RibbonRegion.
 */
namespace TeachBench.Base {
    public static class RegionNames {
        public const string ProjectDetail = "ProjectDetailRegion";
        public const string ProjectLeft = "ProjectLeftRegion";
        public const string ProjectTop = "ProjectTopRegion";
        public const string Ribbon = "RibbonRegion";
        public const string Status = "StatusRegion";
    }
}
