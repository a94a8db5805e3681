/*
 * A ribbon menu item model with no members beyond the checkable control data.
 */
namespace TeachBench.Base.ViewModels
{
    public class RibbonMenuItemData : RibbonCheckedControlData
    {
    }
}
