/*
 * Selects which part of a feature selection overlay a drag thumb moves.
 */
namespace TeachBench.PolimagoCR.Adorners
{
    public enum HookPoint
    {
        None,
        Origin,
        InnerRect,
        OuterRect
    }
}
