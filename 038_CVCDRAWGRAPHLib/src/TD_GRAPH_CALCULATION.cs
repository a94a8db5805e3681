/*
 * Names two graph calculation methods, numbered 0 and 1.
 */
namespace CVCDRAWGRAPHLib
{
    public enum TD_GRAPH_CALCULATION
    {
        GCMETHOD0 = 0,
        GCMETHOD1 = 1
    }
}
