/*
 * The two label kinds: strings or vectors.
 */
namespace TeachBench.PolimagoCR.ViewModels
{
    public enum SilLabelType
    {
        Strings, Vectors
    }
}
