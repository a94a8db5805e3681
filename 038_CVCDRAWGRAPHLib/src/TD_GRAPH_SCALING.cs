/*
 * Names six graph scaling modes valued 0 through 5, declared out of numeric order.
 */
namespace CVCDRAWGRAPHLib
{
    public enum TD_GRAPH_SCALING
    {
        BUFFERLINEAR = 1,
        BUFFERLOGARITHMIC = 3,
        MINMAXLINEARLABELY = 5,
        MINMAXLINEARY = 4,
        TOTALLINEAR = 0,
        TOTALLOGARITHMIC = 2
    }
}
