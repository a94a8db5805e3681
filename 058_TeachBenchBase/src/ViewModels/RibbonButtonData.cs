/*
 * A ribbon button model that adds nothing to the checkable control data it inherits.
 */
namespace TeachBench.Base.ViewModels
{
    public class RibbonButtonData : RibbonCheckedControlData
    {
    }
}
