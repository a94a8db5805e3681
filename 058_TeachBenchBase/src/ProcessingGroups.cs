/*
 * Holds shared processing group names as string constants, each value equal to its member name.
 */
namespace TeachBench.Base {
    public static class ProcessingGroups {
        public const string Filters = "Filters";
        public const string Histogram = "Histogram";
        public const string Transformations = "Transformations";
    }
}
