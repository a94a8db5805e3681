using System.ComponentModel;
using System.Runtime.Serialization;
using Cvb = Stemmer.Cvb;
using Microsoft.Practices.Prism.ViewModel;
using TeachBench.Base;
using TeachBench.Base.Attributes;
using TeachBench.Base.ViewModels;
using TeachBench.ImageProcessors.Foundation.ViewModels;

namespace TeachBench.ImageProcessors.Foundation.Models
{
    /// <summary>
    /// Base class for filters that have a string as their orientation
    /// </summary>
    [DataContract(Namespace = "ImageProcessors.Foundation.Model")]
    internal abstract class ImageFilterRWOrientationBase : SerializableNotificationObject, IFilter
    {
        /// <summary>
        /// The string is the single persisted orientation; typed orientations in subclasses are
        /// derived from it.
        /// </summary>
        [DataMember(Name="SelectedOrientationString", IsRequired=true)]
        private string _selectedOrientationString;

        /// <summary>
        /// Gets the name of the filter
        /// </summary>
        [Browsable(false)]
        public abstract string Name
        {
            // Used as the filter's display and contract name.
            get;
        }

        /// <summary>
        /// Gets the settings description of the filter
        /// </summary>
        [Browsable(false)]
        public abstract string SettingsDescription
        {
            // Text written to reports.
            get;
        }

        /// <summary>
        /// Filters the specified image.
        /// </summary>
        /// <param name="image">Input image</param>
        /// <returns></returns>
        public abstract Cvb.Image Process(Cvb.Image image);

        /// <summary>
        /// Initializes a new instance of the <see cref="ImageFilterRWOrientationBase"/> class.
        /// </summary>
        /// <param name="orientationValues">The orientation values.</param>
        /// <param name="defaultOrientation">The default orientation.</param>
        public ImageFilterRWOrientationBase(string[] orientationValues, string defaultOrientation)
        {
            // Kept for callers listing valid names; the setter does not check against it.
            this.OrientationArray = orientationValues;

            // The setter runs here before ParentViewModel is assigned, so its null check prevents
            // a crash during construction.
            this.SelectedOrientationString = defaultOrientation;
        }

        /// <summary>
        /// Gets or sets the error container.
        /// </summary>
        /// <value>
        /// The error container.
        /// </value>
        public ErrorsContainer<string> ErrorContainer
        {
            // Write-only from outside; not read in this class.
            private get;
            set;
        }

        /// <summary>
        /// Gets or sets the orientation array.
        /// </summary>
        /// <value>
        /// The orientation array.
        /// </value>
        [Browsable(false)]
        public string[] OrientationArray { get; private set; }

        /// <summary>
        /// Gets or sets the selected orientation string for this filter
        /// </summary>
        [LocalizedDisplayName("ImageProcessors_ImageFilterEdge_ImageFilterRWOrientationBase_SelectedOrientationString_Title")]
        [LocalizedDescription("ImageProcessors_ImageFilterEdge_ImageFilterRWOrientationBase_SelectedOrientationString_Description")]
        public virtual string SelectedOrientationString
        {
            // Must hold a name valid for the subclass enum or typed getters throw.
            get { return _selectedOrientationString; }
            set
            {
                // Preview refreshes even when the value is unchanged, unlike the other setters.
                SetProperty(ref _selectedOrientationString, value);
                // Null while constructing or before the parent is attached.
                if (ParentViewModel != null)
                    ParentViewModel.UpdatePreviewImage();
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
            // Empty so the property grid shows no type name.
            return string.Empty;
        }

        /// <summary>
        /// Gets or sets the parent view model.
        /// </summary>
        /// <value>
        /// The parent view model.
        /// </value>
        [Browsable(false)]
        public ImageFilterEdge ParentViewModel { get; set; }
    }
}
