using System;
using System.Collections.Specialized;
using System.Collections.ObjectModel;
using System.Linq;
using Microsoft.Practices.Prism.Mvvm;
using TeachBench.Base.ViewModels;
using TeachBench.Base;


/// <summary>
/// ViewModel for the macro lists that contains the XMLString and Index. Provides common functions for macro button instances as necessary.
/// </summary>

namespace TeachBench.ViewModels
{
    /// <summary>
    /// One entry in the macro list; it holds the macro's processors to test whether the macro can
    /// run on the selected images.
    /// </summary>
    public class MacroString : BindableBase
    {
        #region Properties

        public string XMLString { get; }
        public ImagePoolViewModel VM { get; }
        public ObservableCollection<IProcessor<Stemmer.Cvb.Image, ImageFormat>> TempProcessorStack { get; }

        /// <summary>
        /// Calculate the current index in the macro list
        /// </summary>
        public int Index
        {
            get
            {
                // IndexOf returns -1 for an item not in the list, so such an item reports 0; list
                // items count from 1.
                return VM.MacroList.IndexOf(this) + 1;
            }
        }

        /// <summary>
        /// Check if the macro is compatible with all selected process images
        /// </summary>
        public bool CanMacroOverwrite
        {
            get {
                // With no processed image selected, the macro can neither overwrite nor append.
                if (VM.SelectedImages.OfType<ProcessedImage>().Count() == 0)
                    return false;
                foreach (ProcessedImage pi in VM.SelectedImages.OfType<ProcessedImage>())
                {
                    if (!MacroCompatibleImage(pi.OriginalImage))
                        return false;
                }
                return true;
            }
        }
        /// <summary>
        /// Check if the macro is compatible with the latest additional process stage in all selected process images
        /// </summary>
        public bool CanMacroAppend
        {
            get
            {
                if (VM.SelectedImages.OfType<ProcessedImage>().Count() == 0)
                    return false;
                foreach (ProcessedImage pi in VM.SelectedImages.OfType<ProcessedImage>())
                {
                    if (!MacroCompatibleImage(pi.DisplayImage))
                        return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Macro button should be enabled if one or the other macro functions can run.
        /// </summary>
        public bool CanMacroExecute
        {
            get
            {
                return CanMacroOverwrite || CanMacroAppend;
            }
        }

        private bool MacroCompatibleImage(Stemmer.Cvb.Image img)
        {
            // The temporary processors are chained onto a root built from the image under test, so
            // each one checks the output format of the one before it.
            IProcessor<Stemmer.Cvb.Image, ImageFormat> parent = new RootImageProcessor(img);
            foreach (IProcessor<Stemmer.Cvb.Image, ImageFormat> p in TempProcessorStack)
            {
                // This rewrites the parents of the shared stack, so each check overwrites the
                // chain left by the previous image.
                p.ParentProcessor = parent;
                parent = p;
            }
            foreach(IProcessor<Stemmer.Cvb.Image, ImageFormat> p in TempProcessorStack)
            {
                if (!p.IsAcceptableInput(p.ParentProcessor.GetOutputFormat()))
                    return false;
            }
            return true;
        }

        #endregion
        #region  Functions

        /// <summary>
        /// Constructor for the macro item, updating the index when the macro list changes
        /// </summary>
        /// <param name="xmlString"> The macro effect (e.g., why this item is in the list at all) </param>
        /// <param name="vm">View model of the image pool (contains the current list)</param>
        public MacroString(string xmlString, ImagePoolViewModel vm)
        {
            XMLString = xmlString;
            VM = vm;
            // Every change to the macro list can shift this item's position, so Index is raised
            // again on each change.
            VM.MacroList.CollectionChanged += MacroList_Changed;
            //Ugly method to capture the ProcessorStack. Tried to write the ProcessorStack ProcessMacroCommand method to return it, but
            //before I would change it to protected, I wanted some safety that changing ProcessMacroCommand wouldn't have other implications.
            ProcessedImage i = new ProcessedImage(VM.SelectedImage.DisplayImage);
            // AutoProcess is turned off before the macro is loaded, so the processors are only
            // built and not run on the image.
            i.AutoProcess = false;
            i.SetSerializedProcessors(XMLString, ApplyMacroBehaviour.Overwrite);
            TempProcessorStack = i.Processors;

        }
        private void MacroList_Changed(object sender, NotifyCollectionChangedEventArgs e)
        {
            OnPropertyChanged(() => Index);
        }

        /// <summary>
        /// Update of the command's availability in the UI for all macro buttons
        /// </summary>
        public void UpdateCanMacroExecute()
        {
            OnPropertyChanged(() => CanMacroExecute);
        }
        #endregion
    }
}
