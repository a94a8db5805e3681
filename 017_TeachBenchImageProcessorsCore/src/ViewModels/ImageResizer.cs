/*
 * A resize step for the image pipeline that splits the work between two plug-in kinds found
 * through the service locator. A size calculator (ICalcSize) turns an input size into a target
 * size, and a resizer processor (IImageResizerProcessor) performs the resampling. Both are chosen
 * by name. The static constructor collects the licensed processors, the calculator names and the
 * calculator types the serializer must know. Attaching a parent records its output size as
 * InputSize and passes it to the calculator as HintSize. Calculator validation errors are routed
 * into this object's ErrorsContainer and surface through INotifyDataErrorInfo.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows;
using System.Windows.Media;
using Stemmer.Cvb;
using Stemmer.Cvb.Wpf;
using TeachBench.Base;
using TeachBench.Base.Attributes;
using TeachBench.Base.PropertyEditors;
using TeachBench.Base.ViewModels;
using TeachBench.ImageProcessors.Core.Models;
using Microsoft.Practices.Prism.ViewModel;
using Microsoft.Practices.ServiceLocation;
using Xceed.Wpf.Toolkit.PropertyGrid.Attributes;

namespace TeachBench.ImageProcessors.Core.ViewModels
{
    /// <summary>
    /// KnownType names GetKnownTypes, so the DataContract serializer can write and read the
    /// concrete class behind the interface-typed SelectedCalculator member.
    /// </summary>
    [Export(typeof(IProcessor<Image, ImageFormat>))]
    [Export("ImageResizer", typeof(IProcessor<Image, ImageFormat>))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [DataContract(Namespace = "ImageProcessors.Core")]
	[KnownType("GetKnownTypes")]
    public class ImageResizer : CoreProcessor<ImageResizer, Image, ImageFormat>, INotifyDataErrorInfo
    {
        /// <summary>
        /// Sorted names of every registered calculator; each name check in the setters uses this
        /// list.
        /// </summary>
        public static readonly string[] CalculatorNames;
        public const string ProcessorName = "ImageResizer";
        /// <summary>
        /// Licensed resizer processors only, sorted by name; every processor lookup searches this
        /// array.
        /// </summary>
        public static readonly IImageResizerProcessor[] Processors;
        private static readonly Type[] KnownTypes;

        static ImageResizer()
        {
            _smallIcon = Stemmer.Cvb.Wpf.ImageExtensions.ToBitmapSource(Properties.Resources.Resize_16x16);
            _largeIcon = Stemmer.Cvb.Wpf.ImageExtensions.ToBitmapSource(Properties.Resources.Resize_32x32);

            // Processors without a license are dropped here, so a saved processor name whose
            // plug-in is unlicensed is not found later.
            Processors = ServiceLocator.Current.GetAllInstances<IImageResizerProcessor>()
                .OrderBy(p => p.Name)
                .Where(p => p.HasLicense)
                .ToArray();

            CalculatorNames = Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetAllInstances<ICalcSize>()
                .OrderBy(c => c.Name)
                .Select(c => c.Name)
                .ToArray();

            KnownTypes = InitKnownTypes();
        }

        /// <summary>
        /// Collects the runtime type of each registered calculator instance. Two calculators of the
        /// same class add that type twice.
        /// </summary>
        static Type[] InitKnownTypes()
        {
            List<Type> types = new List<Type>();
            foreach (ICalcSize calculator in Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetAllInstances<ICalcSize>())
            {
                types.Add(calculator.GetType());
            }
            return types.ToArray();
        }

		private static Type[] GetKnownTypes()
		{
			return KnownTypes;
		}

        #region Construction

        /// <summary>
        /// Defaults to the processor "Linear" and the calculator "TargetSize". The processor setter
        /// uses First, so construction throws if no licensed processor has that name. The
        /// calculator setter throws if "TargetSize" is not registered. InputSize is still the
        /// default 0x0 here, so that is the calculator's first HintSize.
        /// </summary>
        public ImageResizer()
        {
            SelectedProcessorName = "Linear";
            SelectedCalculatorName = "TargetSize";
        }

        #endregion Construction

        #region Backing fields

        private ICalcSize _selectedCalculator;
        private IImageResizerProcessor _selectedProcessor;
        private ErrorsContainer<string> _errors;

        #endregion Backing fields

        #region Properties and methods

        public override bool HasSettings
        {
            get { return true; }
        }

        public override string Description
        {
            get
            {
                return Localization.GetString("ImageProcessors_ImageResizer_Description");
            }
        }

        public override string Group
        {
            get { return "Transformations"; }
        }

        public override string ID
        {
            get { return ProcessorName; }
        }

        public override string Name
        {
            get
            {
                return Localization.GetString("ImageProcessors_ImageResizer_Name");
            }
        }

        public override string SettingsDescription
        {
            get
            {
                // Only the selected calculator's name is reported.
                string description = Localization.GetString("ImageProcessors_ImageResizer_Calculator_Settings_Title") + ": " + SelectedCalculatorName;
                return description;
            }
        }

        public override IProcessor<Image, ImageFormat> ParentProcessor
        {
            get
            {
                return base.ParentProcessor;
            }
            set
            {
                // InputSize becomes the parent's output size, or 0x0 when detached, and the
                // selected calculator gets it as HintSize so its own settings can refer to it.
                base.ParentProcessor = value;

                if (value == null)
                {
                    InputSize = default(Size);
                }
                else
                {
                    InputSize = value.GetOutputFormat().Size;
                }

                if (SelectedCalculator != null)
                {
                    SelectedCalculator.HintSize = InputSize;
                }
            }
        }

        public override ImageFormat GetOutputFormat()
        {
            // Without a parent no format can be derived, so null is returned rather than
            // ImageFormat.None.
            if (ParentProcessor == null)
            {
                return null;
            }
            ImageFormat parentFormat = ParentProcessor.GetOutputFormat();
            // The calculator maps the parent size to the output size, and the plane types are
            // passed through unchanged.
            return new ImageFormat(SelectedCalculator.CalculateSize(parentFormat.Size), parentFormat.Planes);
        }

        /// <summary>
        /// Rejects None. Every plane must be a 32-bit float, any 16-bit type, or an 8-bit unsigned
        /// integer; one other plane rejects the whole format.
        /// </summary>
        public override bool IsAcceptableInput(ImageFormat check)
        {
            if (check.Equals(ImageFormat.None))
            {
                return false;
            }

            foreach (DataType type in check.Planes)
            {
                bool isFloat = type.IsFloat && type.BitsPerPixel == 32;
                bool isUInt16 = type.BitsPerPixel == 16;
                bool isUInt8 = type.IsUnsignedInteger && type.BitsPerPixel == 8;
                if (!(isFloat || isUInt16 || isUInt8))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// The size is recomputed from the actual image rather than taken from GetOutputFormat, so
        /// it follows the real input size.
        /// </summary>
        public override Image Process(Image image)
        {
            Size size = SelectedCalculator.CalculateSize(image.Size.ToWpfSize());
            return SelectedProcessor.Transform(image, size);
        }

        #endregion Properties and methods

        #region Settings

        /// <summary>
        /// Read-only in the grid, set only by the ParentProcessor setter.
        /// </summary>
        [LocalizedCategory("ImageProcessors_Category_Input")]
        [LocalizedDisplayName("ImageProcessors_ImageResizer_InputSize_Title")]
        [LocalizedDescription("ImageProcessors_ImageResizer_InputSize_Description")]
        [Editor(typeof(DisabledEditor), typeof(DisabledEditor))]
        public Size InputSize { get; private set; }

        /// <summary>
        /// Serialized as the calculator object itself. The private setter checks its name against
        /// CalculatorNames, then links its ErrorContainer to this resizer's container; it does not
        /// set HintSize.
        /// </summary>
        [DataMember(Name = "Calculator", IsRequired = true)]
        [LocalizedCategory("ImageProcessors_Category_Settings")]
        [LocalizedDisplayName("ImageProcessors_ImageResizer_Calculator_Settings_Title")]
        [LocalizedDescription("ImageProcessors_ImageResizer_Calculator_Settings_Description")]
		[PropertyOrder(3)]
        [ExpandableObject]
        public ICalcSize SelectedCalculator
        {
            get
            {
                return _selectedCalculator;
            }

            private set
            {
                if (_selectedCalculator != value)
                {
                    if (!CalculatorNames.Any(calcName => calcName == value.Name))
                    {
                        throw new InvalidOperationException("No calculator '" + value.Name + "' found.");
                    }

                    _selectedCalculator = value;
                    _selectedCalculator.ErrorContainer = this.ErrorsContainer;
                }
            }
        }

        [LocalizedCategory("ImageProcessors_Category_General")]
        [LocalizedDisplayName("ImageProcessors_ImageResizer_Calculator_Title")]
        [LocalizedDescription("ImageProcessors_ImageResizer_Calculator_Description")]
		[GridUpdateBehavior(UpdateBehavior.PropertyValue)]
		[PropertyOrder(2)]
		[ItemsSource(typeof(CalculatorItemsSource))]
        public string SelectedCalculatorName
        {
            get
            {
                return SelectedCalculator.Name;
            }

            set
            {
                // A name equal to the current calculator's keeps the existing instance and its
                // settings. An unknown name throws before anything changes.
                if (SelectedCalculator == null || SelectedCalculator.Name != value)
                {
                    if (!CalculatorNames.Any(calcName => calcName == value))
                    {
                        throw new InvalidOperationException("No calculator '" + value + "' found.");
                    }

                    // The calculator comes from the service locator's instance registered under
                    // the given name, then gets this resizer's error container and the current
                    // InputSize as HintSize.
                    _selectedCalculator = Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<ICalcSize>(value);
                    _selectedCalculator.ErrorContainer = this.ErrorsContainer;
                    _selectedCalculator.HintSize = InputSize;
                }
            }
        }

        [Browsable(false)]
        public IImageResizerProcessor SelectedProcessor
        {
            get
            {
                return _selectedProcessor;
            }

            set
            {
                if (_selectedProcessor != value)
                {
                    // Matches by name against the licensed list. First throws when the given
                    // processor's name is not among them.
                    _selectedProcessor = Processors.First(proc => proc.Name == value.Name);
                }
            }
        }

        /// <summary>
        /// Only the processor name is serialized. On load the setter maps it back to a licensed
        /// processor, and First throws when none has that name.
        /// </summary>
        [DataMember(Name = "Processor", IsRequired = true)]
        [LocalizedCategory("ImageProcessors_Category_General")]
        [LocalizedDisplayName("ImageProcessors_ImageResizer_Processor_Title")]
        [LocalizedDescription("ImageProcessors_ImageResizer_Processor_Description")]
		[ItemsSource(typeof(ProcessorItemsSource))]
		[PropertyOrder(1)]
        public string SelectedProcessorName
        {
            get
            {
                return SelectedProcessor.Name;
            }

            set
            {
                if (SelectedProcessor == null || SelectedProcessor.Name != value)
                {
                    _selectedProcessor = Processors.First(proc => proc.Name == value);
                }
            }
        }

        #endregion Settings

        #region INotifyDataErrorInfo

        /// <summary>
        /// Lazily created. Its callback raises ErrorsChanged for the named property, and the
        /// selected calculator shares this same container.
        /// </summary>
        private ErrorsContainer<string> ErrorsContainer
        {
            get
            {
                if (_errors == null)
                {
                    _errors = new ErrorsContainer<string>(propertyName =>
                    {
                        if (ErrorsChanged != null)
                        {
                            ErrorsChanged(this, new DataErrorsChangedEventArgs(propertyName));
                        }
                    });
                }
                return _errors;
            }
        }

        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        /// <summary>
        /// Includes errors the selected calculator recorded, since it writes into the same
        /// container.
        /// </summary>
        public IEnumerable GetErrors(string propertyName)
        {
            return ErrorsContainer.GetErrors(propertyName);
        }

        [Browsable(false)]
        public bool HasErrors
        {
            get { return ErrorsContainer.HasErrors; }
        }

        #endregion INotifyDataErrorInfo
    }
}
