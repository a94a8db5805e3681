using System;
using System.Text;
using System.ComponentModel.Composition;
using System.Runtime.Serialization;
using System.Windows.Forms;
using Cvb = Stemmer.Cvb;
using Microsoft.Practices.Prism.ViewModel;
using TeachBench.Base;
using TeachBench.Base.Attributes;
using TeachBench.Base.ViewModels;
using TeachBench.ImageProcessors.Foundation.Properties;
using TeachBench.ImageProcessors.Foundation.ViewModels;
using TeachBench.ImageProcessors.Foundation;
using System.ComponentModel;
using Xceed.Wpf.Toolkit.PropertyGrid.Attributes;

namespace TeachBench.ImageProcessors.Foundation.Models
{
    /// <summary>
    /// Class to describe a Sobel filter
    /// </summary>
    [Export("Sobel", typeof(IFilter))]
    [Export(typeof(IFilter))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    [DataContract(Namespace = "ImageProcessors.Foundation.Model")]
    internal class ImageFilterSobel : ImageFilterRWOrientationBase
    {
        /// <summary>
        /// processor name
        /// </summary>
        public const string ProcessorName = "Sobel";

        /// <summary>
        /// Serialized but never read by Process; the orientation used comes from the base string.
        /// </summary>
        [DataMember(Name = "SelectedOrientation", IsRequired=true)]
        private Orientation _selectedOrientation;

        /// <summary>
        /// Required on load; a missing size fails deserialization.
        /// </summary>
        [DataMember(Name = "SelectedFilterSize", IsRequired=true)]
        private SobelFilterSize _selectedFilterSize;

        /// <summary>
        /// Initializes a new instance of the <see cref="ImageFilterSobel"/> class.
        /// </summary>
        public ImageFilterSobel()
            : base(Enum.GetNames(typeof(System.Windows.Forms.Orientation)), "Horizontal")
        {
        }

        /// <summary>
        /// Gets the name of the filter
        /// </summary>
        public override string Name
        {
            // Matches the "Sobel" export contract name.
            get { return ProcessorName; }
        }

        /// <summary>
        /// Gets the settings description of the filter
        /// </summary>
        public override string SettingsDescription
        {
            get
            {
                // Size appears as the enum name, orientation as its string, separated by CRLF.
                return string.Format("{0}: {1}\r\n", Localization.GetString("ImageProcessors_ImageFilterEdge_ImageFilterSobel_SelectedFilterSize_Title"), this.SelectedFilterSize)
                    + Localization.GetString("ImageProcessors_ImageFilterEdge_ImageFilterRWOrientationBase_SelectedOrientationString_Title") + ": " + this.SelectedOrientationString;
            }
        }

        /// <summary>
        /// Filters the specified image with a Sobel filter
        /// </summary>
        /// <param name="image">Input image</param>
        /// <returns></returns>
        public override Cvb.Image Process(Cvb.Image image)
        {
            // The Windows Forms Orientation name is parsed as a CVB FilterOrientation; this works
            // only while both enums share the names "Horizontal" and "Vertical".
            if (this.SelectedFilterSize == SobelFilterSize.FilterSize3x3)
                return Cvb.Foundation.Filter.Sobel(image, (Cvb.Foundation.FilterOrientation)Enum.Parse(typeof(Cvb.Foundation.FilterOrientation), this.SelectedOrientationString),
                    Cvb.Foundation.FixedFilterSize.FilterSize3x3);
            else
                return Cvb.Foundation.Filter.Sobel(image, (Cvb.Foundation.FilterOrientation)Enum.Parse(typeof(Cvb.Foundation.FilterOrientation), this.SelectedOrientationString),
                    Cvb.Foundation.FixedFilterSize.FilterSize5x5);
        }


        /// <summary>
        /// Gets or sets the selected orientation for this filter
        /// </summary>
        [Browsable(false)]
        public Orientation SelectedOrientation
        {
            // Not browsable; the grid edits SelectedOrientationString instead.
            get { return _selectedOrientation; }
            set
            {
                // No null guard on ParentViewModel, unlike the base string setter.
                if (SetProperty(ref _selectedOrientation, value))
                    ParentViewModel.UpdatePreviewImage();
            }
        }

        /// <summary>
        /// Gets or sets the selected filter size for this filter
        /// </summary>
        [LocalizedDisplayName("ImageProcessors_ImageFilterEdge_ImageFilterSobel_SelectedFilterSize_Title")]
        [LocalizedDescription("ImageProcessors_ImageFilterEdge_ImageFilterSobel_SelectedFilterSize_Description")]
        [ItemsSource(typeof(SobelFilterSizeItemsSource))]
        public SobelFilterSize SelectedFilterSize
        {
            // Size choice drives which kernel Process uses.
            get { return _selectedFilterSize; }
            set
            {
                // Refreshes the preview only when the value actually changes.
                if (SetProperty(ref _selectedFilterSize, value))
                    ParentViewModel.UpdatePreviewImage();
            }
        }

        /// <summary>
        /// Gets or sets the selected orientation for the filter
        /// </summary>
        [ItemsSourceAttribute(typeof(EnumItemCollection<Orientation>))]
        public override string SelectedOrientationString
        {
            // Overridden only to attach the Orientation items source for the grid.
            get
            {
                return base.SelectedOrientationString;
            }
            set
            {
                base.SelectedOrientationString = value;
            }
        }

        /// <summary>
        /// Defines the filter sizes for the SobelFilter
        /// </summary>
        public enum SobelFilterSize
        {
            /// <summary>
            /// Persisted by name order; append new sizes at the end.
            /// </summary>
            FilterSize3x3,
            FilterSize5x5
        }
    }

    /// <summary>
    /// Item source for Sobel filter size
    /// </summary>
    public class SobelFilterSizeItemsSource : IItemsSource
    {
        /// <summary>
        /// Maps sizes to short "3x3"/"5x5" labels in the grid.
        /// </summary>
        public ItemCollection GetValues()
        {
            return new ItemCollection
            {
                { ImageFilterSobel.SobelFilterSize.FilterSize3x3, "3x3" },
                { ImageFilterSobel.SobelFilterSize.FilterSize5x5, "5x5" }
            };
        }
    }
}
