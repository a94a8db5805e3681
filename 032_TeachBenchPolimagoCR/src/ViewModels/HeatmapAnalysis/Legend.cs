/*
 * Legend display options: none, a scale, or a list.
 */
namespace TeachBench.PolimagoCR.ViewModels.HeatmapAnalysis
{
    public enum Legend
    {
        None,
        Scale,
        List
    }
}
