/*
 * The two classifier strategies: one-versus-all and one-versus-one.
 */
namespace TeachBench.PolimagoCR
{
    public enum SettableClassifierUsage
    {
        OneVersusAll,
        OneVersusOne
    }
}
