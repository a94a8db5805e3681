using TeachBench.ImageProcessors.Foundation.Properties;
using System;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows;
using Microsoft.Practices.Prism.ViewModel;
using Microsoft.Practices.ServiceLocation;
using Stemmer.Cvb;
using Stemmer.Cvb.Wpf;
using TeachBench.Base;
using TeachBench.Base.Attributes;
using TeachBench.Base.PropertyEditors;
using TeachBench.Base.ViewModels;
using TeachBench.ImageProcessors.Foundation.Models;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using Xceed.Wpf.Toolkit.PropertyGrid.Attributes;
using Stemmer.Cvb.Collections.Generic;
using AttributesUpdateBehavior = TeachBench.Base.Attributes.UpdateBehavior;

namespace TeachBench.ImageProcessors.Foundation.ViewModels
{
	/// <summary>
	/// Applies an edge detection algorithm to the input image.
	/// </summary>
    [System.ComponentModel.Composition.Export(typeof(IProcessor<Image, ImageFormat>))]
    [System.ComponentModel.Composition.Export("ImageFilterEdge", typeof(IProcessor<Image, ImageFormat>))]
    [System.ComponentModel.Composition.PartCreationPolicy(System.ComponentModel.Composition.CreationPolicy.NonShared)]
    [DataContract(Namespace = "ImageProcessors.Foundation")]
    [KnownType("GetKnownTypes")]
    public class ImageFilterEdge : FoundationPreviewableImageProcessor<ImageFilterEdge>, INotifyDataErrorInfo
    {
        #region Constants and Statics

		/// <summary>
		/// Processor Name
		/// </summary>
		public const string ProcessorName = "ImageFilterEdge";

        /// <summary>
        /// Processor array for editing processors parameters
        /// </summary>
        public static readonly Models.IFilter[] Processors;

        /// <summary>
        /// Lets DataContractSerializer handle the concrete IFilter types held in
        /// _selectedProcessor; it is read through GetKnownTypes, named in the KnownType attribute.
        /// </summary>
        private static readonly Type[] KnownTypes;

        #endregion

        #region Fields

        /// <summary>
        /// Serialized as the interface type, so each concrete filter type must be listed in
        /// KnownTypes.
        /// </summary>
        [DataMember(Name = "SelectedProcessor", IsRequired = true)]
        private Models.IFilter _selectedProcessor;

        private ErrorsContainer<string> _errors; 

        #endregion

        #region Constructors

        /// <summary>
        /// Icons and the filter list are shared by all instances; ServiceLocator.Current must
        /// already be configured before this type is first touched.
        /// </summary>
        static ImageFilterEdge()
        {
            //Icon for GUI visualization, when adding processors into list.
            _smallIcon = ImageExtensions.ToBitmapSource(Resources.EdgeFilter_16x16);
            _largeIcon = ImageExtensions.ToBitmapSource(Resources.EdgeFilter_32x32);

            //Service locator fetches implementations of IFilter
            Processors =
                        ServiceLocator.Current.GetAllInstances<Models.IFilter>().OrderBy(p => p.Name).ToArray();
            KnownTypes = InitKnownTypes();
        }

        /// <summary>
        /// Creates a new instance of the Edge detection class.
        /// </summary>
        public ImageFilterEdge()
		{
            // Picks the default filter by name; First throws if no registered filter is named
            // "Laplace".
            SelectedProcessorName = "Laplace";
		}

        /// <summary>
        /// Asks the service locator again rather than using Processors, so it depends on the same
        /// registrations being present.
        /// </summary>
        private static Type[] InitKnownTypes()
        {
            List<Type> knownTypes = new List<Type>();
            foreach (Models.IFilter prop in ServiceLocator.Current.GetAllInstances<Models.IFilter>())
            {
                knownTypes.Add(prop.GetType());
            }
            return knownTypes.ToArray();
        }

        /// <summary>
        /// A loaded or cloned edge filter holds its own copy of the filter (with its saved
        /// settings), which reports its changes and errors to this view model.
        /// </summary>
        [OnDeserialized]
        private void OnDeserialized(StreamingContext context)
        {
            _selectedProcessor.ParentViewModel = this;
            _selectedProcessor.ErrorContainer = ErrorsContainer;
        }

        public void UpdatePreviewImage()
        {
            OnPropertyChanged(() => PreviewImage);
        }

        #endregion

        #region Serialization


        /// <summary>
        /// Found by name through the KnownType attribute, so it must stay static, take no
        /// parameters and return a Type collection.
        /// </summary>
        private static Type[] GetKnownTypes()
        {
            return KnownTypes;
        }

        #endregion

        #region Properties

        /// <summary>
		/// Indicates that there are settings available for the processor.
		/// </summary>
		public override bool HasSettings
		{
			get
			{
				return true;
			}
		}

        /// <summary>
        /// The description of the module
        /// </summary>
        public override string Description
        {
            get
            {
                return Localization.GetString("ImageProcessors_ImageFilterEdge_Description");
            }
        }

        /// <summary>
        /// Group of the processsor
        /// </summary>
        public override string Group
        {
            get
            {
                return "Filters";
            }
        }

        /// <summary>
        /// ID of the processor
        /// </summary>
        public override string ID
        {
            get
            {
                return ProcessorName;
            }
        }

        /// <summary>
        /// Friedly Name of the processor
        /// </summary>
        public override string Name
        {
            get
            {
                return Localization.GetString("ImageProcessors_ImageFilterEdge_Name");
            }
        }

        /// <summary>
        /// A description od the current settings
        /// </summary>
        public override string SettingsDescription
        {
            // Throws if SelectedProcessor is null; it depends on the constructor having selected a
            // filter.
            get { return Localization.GetString("ImageProcessors_ImageFilterEdge_SelectedProcessorName_Title") + ": " + SelectedProcessorName + "\r\n" + SelectedProcessor.SettingsDescription; }
        }

        /// <summary>
        /// Sets parent processors, status changes accordingly to outer processor
        /// </summary>
        public override IProcessor<Image, ImageFormat> ParentProcessor
        {
            get
            {
                return base.ParentProcessor;
            }
            set
            {
                base.ParentProcessor = value;
                if (value == null)
                {
                    InputSize = new Size();
                }
                else
                {
                    InputSize = ParentProcessor.GetOutputFormat().Size;
                }
            }
        }

		/// <summary>
		/// Fetches output image format
		/// </summary>
		public override ImageFormat GetOutputFormat()
		{
            // The parent's format with at most three planes, as Process gives them; this throws
            // when no parent is set.
            var format = ParentProcessor.GetOutputFormat();
            return new ImageFormat(format.Size, format.Planes.Take(3).ToArray());
		}

        
		/// <summary>
		/// Checks if input is acceptable
		/// </summary>
		public override bool IsAcceptableInput(ImageFormat check)
		{
		    if (check.Equals(ImageFormat.None))
		        return false;

            return check.Planes.All(dt => (dt.IsFloat && dt.BitsPerPixel == 32) || (dt.IsUnsignedInteger && dt.BitsPerPixel == 8)); 
		}
		
		/// <summary>
		/// Applies the selected edge filter to the input image
		/// </summary>
		public override Image Process(Image image)
        {
            // Only 1 or 3 color planes are supported 
            if (image.Planes.Count > 3)
                image = image.Planes.Map(0, 1, 2); 

            // Delegates to this edge filter's own filter instance and its settings.
            return SelectedProcessor.Process(image);
        }

        #endregion

        #region UserVisibles

        [LocalizedCategory("ImageProcessors_Category_Settings")]
        [LocalizedDisplayName("ImageProcessors_ImageFilterEdge_SelectedProcessor_Title")]
        [LocalizedDescription("ImageProcessors_ImageFilterEdge_SelectedProcessor_Description")]
        [Xceed.Wpf.Toolkit.PropertyGrid.Attributes.PropertyOrder(2)]
        [Xceed.Wpf.Toolkit.PropertyGrid.Attributes.ExpandableObject]
        public IFilter SelectedProcessor
        {
            get { return _selectedProcessor; }
            // The incoming value is swapped for the same-named instance from Processors, so the
            // selection always points into the shared array.
            private set
            {
                //Looks for the processor's index which the static Processors array has
                if (_selectedProcessor != value)
                {
                    // value.Name is read without a null check, so assigning null throws
                    // NullReferenceException.
                    var filterExist =
                                Processors.Any(proc => proc.Name == value.Name);

                    if (!filterExist)
                    {
                        throw new InvalidOperationException("No Processor '" + value.Name + "' found.");
                    }

                    _selectedProcessor =
                            Processors.First(proc => proc.Name == value.Name);

                    // Hooks the shared filter into this view model's errors; the last instance to
                    // select a filter owns its error reporting.
                    _selectedProcessor.ErrorContainer = ErrorsContainer;
                }
            }
        }

        /// <summary>
        /// Edge Processor's name
        /// </summary>
        [LocalizedCategory("ImageProcessors_Category_General")]
        [LocalizedDisplayName("ImageProcessors_ImageFilterEdge_SelectedProcessorName_Title")]
        [LocalizedDescription("ImageProcessors_ImageFilterEdge_SelectedProcessorName_Description")]
        [GridUpdateBehavior(AttributesUpdateBehavior.AlwaysUpdate)]
        [Xceed.Wpf.Toolkit.PropertyGrid.Attributes.ItemsSource(typeof(ProcessorItemsSourceEdge))]
        [Xceed.Wpf.Toolkit.PropertyGrid.Attributes.PropertyOrder(1)]
        public string SelectedProcessorName
        {
            // Throws NullReferenceException until a processor has been selected.
            get { return SelectedProcessor.Name; }
            set
            {
                if (SelectedProcessor == null ||  SelectedProcessor.Name != value)
                {
                    // First throws InvalidOperationException for an unknown name; unlike the
                    // SelectedProcessor setter, this path sets ParentViewModel rather than
                    // ErrorContainer. Each edge filter gets its own filter of the chosen type, so
                    // its settings are its own.
                    _selectedProcessor = (Models.IFilter)Activator.CreateInstance(
                            Processors.First(proc => proc.Name == value).GetType());

                    _selectedProcessor.ParentViewModel = this;
                    OnPropertyChanged(() => PreviewImage);
                }
            }
        }

        [LocalizedCategory("ImageProcessors_Category_Input")]
        [LocalizedDisplayName("ImageProcessors_ImageFilterEdge_InputSize_Title")]
        [LocalizedDescription("ImageProcessors_ImageFilterEdge_InputSize_Description")]
        [Editor(typeof(DisabledEditor), typeof(DisabledEditor))]
        public Size InputSize { get; private set; }
        
        #endregion

        #region INotifyDataErrorInfo Members

        private ErrorsContainer<string> ErrorsContainer
        {
            get
            {
                return _errors ?? (_errors = new ErrorsContainer<string>(propertyName =>
                {
                    if (ErrorsChanged != null)
                    {
                        ErrorsChanged(this, new DataErrorsChangedEventArgs(propertyName));
                    }
                }));
            }
        }

        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        public IEnumerable GetErrors(string propertyName)
        {
            return ErrorsContainer.GetErrors(propertyName);
        }

        /// <summary>
        /// Error checker
        /// </summary>
        [Browsable(false)]
        public bool HasErrors
        {
            get { return ErrorsContainer.HasErrors; }
        }

        #endregion
    }

    /// <summary>
    /// Item source listing the available edge processors
    /// </summary>
    public class ProcessorItemsSourceEdge : IItemsSource
    {
        public Xceed.Wpf.Toolkit.PropertyGrid.Attributes.ItemCollection GetValues()
        {
            Xceed.Wpf.Toolkit.PropertyGrid.Attributes.ItemCollection coll = new Xceed.Wpf.Toolkit.PropertyGrid.Attributes.ItemCollection();

            string description;
            // Uses the localized name when a resource key exists for the filter, otherwise the raw
            // name is shown; the stored value is always the raw name.
            foreach (Models.IFilter proc in ImageFilterEdge.Processors)
            {
                if (TeachBench.Base.Localization.TryGetString(
                                            "ImageProcessors_ImageFilterEdge_Processor_" + proc.Name + "_Name", out description))
                {
                    coll.Add(proc.Name, description);
                }
                else
                {
                    coll.Add(proc.Name);
                }
            }
            return (coll);
        }
    }
}
