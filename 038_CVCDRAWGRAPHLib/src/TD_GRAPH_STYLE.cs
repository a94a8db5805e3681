/*
 * Names four graph styles numbered 0 to 3, declared out of numeric order.
 */
namespace CVCDRAWGRAPHLib
{
    public enum TD_GRAPH_STYLE
    {
        BARCHART = 1,
        FIFOBARCHART = 3,
        FIFOPOINTCHART = 2,
        POINTCHART = 0
    }
}
