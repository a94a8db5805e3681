using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Runtime.Serialization;
using System.Text;
using System.Windows.Forms;
using Cvb = Stemmer.Cvb;
using Microsoft.Practices.Prism.ViewModel;
using TeachBench.Base;
using TeachBench.Base.Attributes;
using TeachBench.Base.ViewModels;
using TeachBench.ImageProcessors.Foundation.Properties;
using TeachBench.ImageProcessors.Foundation.ViewModels;
using TeachBench.ImageProcessors.Foundation;
using Xceed.Wpf.Toolkit.PropertyGrid.Attributes;

namespace TeachBench.ImageProcessors.Foundation.Models
{
    /// <summary>
    /// Class to describe a Laplace filter
    /// </summary>
    [Export("Laplace", typeof(IFilter))]
    [Export(typeof(IFilter))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    [DataContract(Namespace = "ImageProcessors.Foundation.Model")]
    internal class ImageFilterLaplace : SerializableNotificationObject, IFilter
    {
        /// <summary>
        /// Processor name
        /// </summary>
        public const string ProcessorName = "Laplace";

        /// <summary>
        /// Required on deserialization, so saved data lacking this member is rejected rather than
        /// silently falling back to 3x3.
        /// </summary>
        [DataMember(Name = "SelectedFilterSize", IsRequired=true)]
        private LaplaceFilterSize _selectedFilterSize;


        /// <summary>
        /// Gets the name of the filter
        /// </summary>
        [Browsable(false)]
        public string Name
        {
            // Fixed name, shared with the MEF contract name "Laplace".
            get { return ProcessorName; }
        }

        /// <summary>
        /// Gets the settings description of the filter
        /// </summary>
        public string SettingsDescription
        {
            get
            {
                // Two report lines: the size enum name (for example "FilterSize5x5", not "5x5")
                // then the fixed orientation text.
                return string.Format("{0}: {1}\r\n", Localization.GetString("ImageProcessors_ImageFilterEdge_ImageFilterLaplace_SelectedFilterSize_Title"), this.SelectedFilterSize)
                    +Localization.GetString("ImageProcessors_ImageFilterEdge_ImageFilterLaplace_SelectedOrientation_Title") + ": " + this.SelectedOrientationString;
            }
        }

        /// <summary>
        /// Returns an empty string.
        /// </summary>
        /// <returns>
        /// An empty string ("").
        /// </returns>
        public override string ToString()
        {
            // Empty so the property grid shows no type name in its header.
            return "";
        }

        /// <summary>
        /// Filters the specified image with a laplace filter
        /// </summary>
        /// <param name="image">Image to process</param>
        /// <returns>Processed image</returns>
        public Cvb.Image Process(Cvb.Image image)
        {
            // Any value other than 3x3 falls through to 5x5.
            if (this.SelectedFilterSize == LaplaceFilterSize.FilterSize3x3)
                return Cvb.Foundation.Filter.Laplace(image, Cvb.Foundation.FixedFilterSize.FilterSize3x3);
            else
                return Cvb.Foundation.Filter.Laplace(image, Cvb.Foundation.FixedFilterSize.FilterSize5x5);
        }

        /// <summary>
        /// Gets or sets the error container.
        /// </summary>
        /// <value>
        /// The error container.
        /// </value>
        public ErrorsContainer<string> ErrorContainer
        {
            // Write-only from outside; nothing in this class reads it.
            private get;
            set;
        }

        /// <summary>
        /// Gets the orientation for the laplace filter (Provides no functionality but makes it easy to display in the interface and in the report).
        /// </summary>
        [LocalizedDisplayName("ImageProcessors_ImageFilterEdge_ImageFilterLaplace_SelectedOrientation_Title")]
        [LocalizedDescription("ImageProcessors_ImageFilterEdge_ImageFilterLaplace_SelectedOrientation_Description")]
        public string SelectedOrientationString
        {
            // Laplace has no direction, so a constant is shown only for display and the report.
            get
            {
                return "Both";
            }
        }

        /// <summary>
        /// Gets or sets the selected filter size for this filter
        /// </summary>
        [LocalizedDisplayName("ImageProcessors_ImageFilterEdge_ImageFilterLaplace_SelectedFilterSize_Title")]
        [LocalizedDescription("ImageProcessors_ImageFilterEdge_ImageFilterLaplace_SelectedFilterSize_Description")]
        [ItemsSource(typeof(LaplaceFilterSizeItemsSource))]
        public LaplaceFilterSize SelectedFilterSize
        {
            // Changing the size refreshes the preview.
            get { return _selectedFilterSize; }
            set
            {
                // Only a real change triggers a refresh; ParentViewModel must be set first, as
                // there is no null check here.
                if (SetProperty(ref _selectedFilterSize, value))
                    ParentViewModel.UpdatePreviewImage();
            }
        }

        /// <summary>
        /// Gets or sets the parent view model.
        /// </summary>
        /// <value>
        /// The parent view model.
        /// </value>
        [Browsable(false)]
        public ImageFilterEdge ParentViewModel { get; set; }

        /// <summary>
        /// Defines the filter Sizes for a LaplaceFilter
        /// </summary>
        public enum LaplaceFilterSize
        {
            /// <summary>
            /// Enum order matters for persisted values; keep existing members in place.
            /// </summary>
            FilterSize3x3,
            FilterSize5x5
        }
    }

    /// <summary>
    /// Item source for Laplace filter size
    /// </summary>
    public class LaplaceFilterSizeItemsSource : IItemsSource
    {
        /// <summary>
        /// Supplies the property-grid choices, showing "3x3"/"5x5" instead of enum names.
        /// </summary>
        public ItemCollection GetValues()
        {
            return new ItemCollection
            {
                { ImageFilterLaplace.LaplaceFilterSize.FilterSize3x3, "3x3" },
                { ImageFilterLaplace.LaplaceFilterSize.FilterSize5x5, "5x5" }
            };
        }
    }
}
