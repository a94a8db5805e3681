/*
 * Holds ribbon tab names as constants whose values are display text with spaces, so ImagePool
 * gives Image Pool, while PolimagoCR spells out Classification/Regression in full.
 */
namespace TeachBench.Base {
    public static class RibbonTabNames {
        public const string Home = "Home";
        public const string MaskEditor = "Mask Editor";
        public const string Minos = "Minos";
        public const string ImagePool = "Image Pool";
        public const string PointCloudPool = "PointCloud Pool";
        public const string PolimagoCR = "Polimago Classification/Regression";
        public const string PolimagoSearch = "Polimago Search";
        public const string DNC = "DNC";
    }
}
