/*
 * Maps polarity choices to the fixed integer codes the COM component uses.
 */
namespace CVEDGELib {
    public enum EdgePolarity {
        POLARITY_DONT_CARE = 0,
        POLARITY_NEGATIVE = 2,
        POLARITY_POSITIVE = 1,
    }
}
