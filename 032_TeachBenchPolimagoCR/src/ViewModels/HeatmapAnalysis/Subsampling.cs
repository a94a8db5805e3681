/*
 * Subsampling factors whose numeric values equal the factor; Description supplies display text for
 * all except None.
 */
using System.ComponentModel;

namespace TeachBench.PolimagoCR.ViewModels.HeatmapAnalysis
{
    public enum Subsampling
    {
        None = 1,
        [Description("2x")]
        Double = 2, 
        [Description("3x")]
        Triple = 3, 
        [Description("4x")]
        Quadruple = 4
    }
}
