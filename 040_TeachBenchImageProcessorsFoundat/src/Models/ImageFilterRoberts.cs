using System;
using System.ComponentModel.Composition;
using System.Runtime.Serialization;
using Cvb = Stemmer.Cvb;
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
    /// Class to describe a Roberts filter
    /// </summary>
    [Export("Roberts", typeof(IFilter))]
    [Export(typeof(IFilter))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    [DataContract(Namespace = "ImageProcessors.Foundation.Model")]
    internal class ImageFilterRoberts : ImageFilterROSizeBase
    {
        /// <summary>
        /// Processor name
        /// </summary>
        public const string ProcessorName = "Roberts";

        /// <summary>        /// Initializes a new instance of the <see cref="ImageFilterRoberts"/> class.        /// </summary>
        public ImageFilterRoberts()
            : base(Enum.GetNames(typeof(Cvb.Foundation.RobertsDirection)), "Up")
        { }

        /// <summary>
        /// Gets the name of the filter
        /// </summary>
        public override string Name
        {
            // Matches the "Roberts" export contract name.
            get { return ProcessorName; }
        }

        /// <summary>
        /// Filters the specified image with a Roberts filter
        /// </summary>
        /// <param name="image">Input image</param>
        /// <returns></returns>
        public override Cvb.Image Process(Cvb.Image image)
        {
            // Orientation is parsed from the stored string on every call.
            return Cvb.Foundation.Filter.Roberts(image, this.SelectedOrientation);
        }

        /// <summary>
        /// Gets or sets the selected orientation for this filter
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public Cvb.Foundation.RobertsDirection SelectedOrientation
        {
            // Throws if the stored string is not a RobertsDirection name, for example after
            // loading text saved for another filter.
            get { return (Cvb.Foundation.RobertsDirection)Enum.Parse(typeof(Cvb.Foundation.RobertsDirection), this.SelectedOrientationString); }
            // Stores the enum by name so the base setter refreshes the preview.
            set { SelectedOrientationString = value.ToString(); }
        }

        /// <summary>
        /// Gets the selected filter size string (Provides no functionality but makes it easy to display in the interface and in the report).
        /// </summary>
        public override string SelectedFilterSizeString
        {
            // Roberts has no size choice; the constant is for display and the report only.
            get { return "3x3"; }
        }

        /// <summary>
        /// Gets or sets the selected orientation for the filter
        /// </summary>
        [ItemsSourceAttribute(typeof(EnumItemCollection<Cvb.Foundation.RobertsDirection>))]
        public override string SelectedOrientationString
        {
            // Overridden only to offer RobertsDirection names in the grid.
            get
            {
                return base.SelectedOrientationString;
            }
            set
            {
                base.SelectedOrientationString = value;
            }
        }
    }
}
