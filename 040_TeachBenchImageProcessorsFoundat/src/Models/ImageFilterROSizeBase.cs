/*
 * Abstract base for filters whose orientation can be chosen but whose kernel size is fixed.
 * Subclasses supply a read-only size label, and the base joins it with the inherited orientation
 * string into a two-line settings description. Constructor arguments pass straight through to the
 * orientation base.
 */
using System.Text;
using System.ComponentModel.Composition;
using System.Runtime.Serialization;
using Cvb = Stemmer.Cvb;
using TeachBench.Base;
using TeachBench.Base.Attributes;
using TeachBench.Base.ViewModels;
using TeachBench.ImageProcessors.Foundation.Properties;
using TeachBench.ImageProcessors.Foundation.ViewModels;
using TeachBench.ImageProcessors.Foundation;

namespace TeachBench.ImageProcessors.Foundation.Models
{
    [DataContract(Namespace = "ImageProcessors.Foundation.Model")]
    internal abstract class ImageFilterROSizeBase : ImageFilterRWOrientationBase
    {
        public ImageFilterROSizeBase(string[] orientationValues, string defaultOrientation) :
            base(orientationValues, defaultOrientation) { }

        /// <summary>
        /// Gets the selected filter size for the filter
        /// </summary>
        [LocalizedDisplayName("ImageProcessors_ImageFilterEdge_ImageFilterROSizeBase_SelectedFilterSizeString_Title")]
        [LocalizedDescription("ImageProcessors_ImageFilterEdge_ImageFilterROSizeBase_SelectedFilterSizeString_Description")]
        public abstract string SelectedFilterSizeString
        {
            // Read-only; the subclasses shown (Prewitt, Roberts, Scharr) return the constant
            // "3x3", which is used only for display and the report.
            get;
        }

        /// <summary>
        /// Gets the settings description of the filter
        /// </summary>
        public override string SettingsDescription
        {
            get
            {
                // Two lines joined by CRLF, each title looked up by key. For example, Prewitt with
                // its default gives "<size title>: 3x3\r\n<orientation title>: Horizontal".
                return Localization.GetString("ImageProcessors_ImageFilterEdge_ImageFilterROSizeBase_SelectedFilterSizeString_Title") + ": " + this.SelectedFilterSizeString + "\r\n" +
                    Localization.GetString("ImageProcessors_ImageFilterEdge_ImageFilterRWOrientationBase_SelectedOrientationString_Title") + ": " + this.SelectedOrientationString;
            }
        }
    }
}
