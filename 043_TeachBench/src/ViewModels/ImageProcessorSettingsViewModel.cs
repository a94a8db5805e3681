/*
 * Builds the processor settings for whatever image is currently selected in the image pool, and
 * MEF creates a new instance for every import (NonShared).
 */
using Stemmer.Cvb;
using Stemmer.Cvb.Driver;
using TeachBench.Base;
using TeachBench.Base.ViewModels;
using TeachBench.Models;
using Microsoft.Practices.Prism.Interactivity.InteractionRequest;
using Microsoft.Practices.Prism.Mvvm;
using Microsoft.Practices.Prism.Commands;
using TeachBench.Extensions;
using System.ComponentModel.Composition;
using Microsoft.Practices.ServiceLocation;
using System.Windows.Forms;
using System.Windows;
using TeachBench.Base.Behaviors;
using TeachBench.Base.Interactivity;

namespace TeachBench.ViewModels
{
    /// <summary>
    /// Processor settings view model for images
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    class ImageProcessorSettingsViewModel : ProcessorSettingsViewModel<Image, ImageFormat>
    {
        /// <summary>
        /// The selected image is passed through an as-cast, so a selection that is not a
        /// ProcessablePoolEntry&lt;Image, ImageFormat&gt;, or no selection at all, reaches the base
        /// constructor as null.
        /// </summary>
        [ImportingConstructor]
        public ImageProcessorSettingsViewModel(ImagePoolViewModel editorViewModel)
            :
            base(editorViewModel.SelectedImage as ProcessablePoolEntry<Image, ImageFormat>)
        {
        }
    }
}
