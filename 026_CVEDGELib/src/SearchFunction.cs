/*
 * Maps search functions to fixed integer codes; members are not in numeric order.
 */
namespace CVEDGELib {
    public enum SearchFunction {
        SEARCHFUNCTION_ALLEDGES = 1,
        SEARCHFUNCTION_BESTEDGE = 3,
        SEARCHFUNCTION_EDGEPAIR = 2,
        SEARCHFUNCTION_FIRSTEDGE = 0,
    }
}
