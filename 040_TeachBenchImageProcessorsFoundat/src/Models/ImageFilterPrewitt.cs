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
using System.ComponentModel;
using System.Windows.Forms;
using Xceed.Wpf.Toolkit.PropertyGrid.Attributes;

namespace TeachBench.ImageProcessors.Foundation.Models
{
    /// <summary>
    /// Class to describe a Prewitt filter
    /// </summary>
    [Export("Prewitt", typeof(IFilter))]
    [Export(typeof(IFilter))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    [DataContract(Namespace = "ImageProcessors.Foundation.Model")]
    internal class ImageFilterPrewitt : ImageFilterROSizeBase
    {
        /// <summary>
        /// Processor name
        /// </summary>
        public const string ProcessorName = "Prewitt";

        /// <summary>        /// Initializes a new instance of the <see cref="ImageFilterPrewitt"/> class.        /// </summary>
        public ImageFilterPrewitt()
            : base(Enum.GetNames(typeof(System.Windows.Forms.Orientation)), "Horizontal")
        { }

        /// <summary>
        /// Gets the name of the filter
        /// </summary>
        public override string Name
        {
            // Matches the "Prewitt" export contract name.
            get { return ProcessorName; }
        }

        /// <summary>
        /// Filters the specified image with a Prewitt filter
        /// </summary>
        /// <param name="image">Input image</param>
        /// <returns></returns>
        public override Cvb.Image Process(Cvb.Image image)
        {
            // Orientation is parsed from the string on each call; no size argument.
            return Cvb.Foundation.Filter.Prewitt(image, this.SelectedOrientation);
        }

        /// <summary>
        /// Gets or sets the selected orientation for this filter
        /// </summary>
        [Browsable(false)]
        public Cvb.Foundation.FilterOrientation SelectedOrientation
        {
            get
            {
                // Works only because Orientation and FilterOrientation share names; any other
                // string throws.
                return (Cvb.Foundation.FilterOrientation)Enum.Parse(typeof(Cvb.Foundation.FilterOrientation), this.SelectedOrientationString);
            }
            set
            {
                // Stored by name so the base setter refreshes the preview.
                SelectedOrientationString = value.ToString();
            }
        }

        /// <summary>
        /// Gets the selected filter size string (Provides no functionality but makes it easy to display in the interface and in the report).
        /// </summary>
        public override string SelectedFilterSizeString
        {
            // Fixed size, display and report only.
            get { return "3x3"; }
        }

        /// <summary>
        /// Gets or sets the selected orientation for the filter
        /// </summary>
        [ItemsSourceAttribute(typeof(EnumItemCollection<Orientation>))]
        public override string SelectedOrientationString
        {
            // Overridden only to attach the Orientation items source.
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
