/*
 * Maps search modes to the fixed integer codes behind the SearchMode property.
 */
namespace CVEDGELib {
    public enum SearchMode {
        SEARCHMODE_CONTRAST = 2,
        SEARCHMODE_CONTRAST_SUB = 3,
        SEARCHMODE_OPTIMIZED_SUB = 4,
        SEARCHMODE_THRESHOLD = 0,
        SEARCHMODE_THRESHOLD_SUB = 1,
    }
}
