/*
 * Names the two vertical edges, top and bottom, that can serve as an anchor.
 */
namespace TeachBench.Base.Controls {
    public enum AnchorVertical {
        Top, Bottom
    }
}
