namespace TeachBench.Base.ViewModels
{
    /// <summary>
    /// Data class for a ribbon radio button. Defines a ribbon radio button.
    /// </summary>
    public class RibbonRadioButtonData : RibbonCheckedControlData
    {
    }
}
