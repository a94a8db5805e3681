/*
 * Declares a filter contract with a display name, a settings summary, a settable error container,
 * a link to an ImageFilterEdge parent view model and an Image-to-Image Process step.
 */
using Microsoft.Practices.Prism.ViewModel;
using Stemmer.Cvb;

namespace TeachBench.ImageProcessors.Foundation.Models
{
    public interface IFilter
    {
        string Name { get; }
        string SettingsDescription { get; }
        ErrorsContainer<string> ErrorContainer { set; }
        Image Process(Image image);
        TeachBench.ImageProcessors.Foundation.ViewModels.ImageFilterEdge ParentViewModel { get; set; }
    }
}
