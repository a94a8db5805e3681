/*
 * Lists four orientation choices: automatic, horizontal, vertical, or both axes at once.
 */
namespace TeachBench.Base.Controls {
    public enum ImageListBoxOrientation {
        Auto,
        Horizontal,
        Vertical,
        Both
    }
}
