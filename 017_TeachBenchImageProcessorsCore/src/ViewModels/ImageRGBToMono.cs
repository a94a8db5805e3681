/*
 * Offers a conversion step that reduces a three- or four-plane colour image to one plane, and
 * hands the pixel work to one of several IImageRGBToMonoProcessor implementations found through
 * the service locator. The static constructor collects the licensed implementations once, sorted
 * by name. ProcessorItemsSourceRGBToMono turns that same array into the choices the property grid
 * offers for SelectedProcessorName. Setting SelectedProcessorName picks the implementation that
 * Process then calls. When a user-defined processor is licensed, each step holds its own copy,
 * saves it with the chain, and passes its changes on as preview updates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Microsoft.Practices.ServiceLocation;
using Stemmer.Cvb;
using Stemmer.Cvb.Wpf;
using TeachBench.Base;
using TeachBench.Base.Attributes;
using TeachBench.Base.ViewModels;
using TeachBench.ImageProcessors.Core.Models;

using System.ComponentModel;
using System.ComponentModel.Composition;
using Xceed.Wpf.Toolkit.PropertyGrid.Attributes;
using System.Linq.Expressions;

namespace TeachBench.ImageProcessors.Core.ViewModels
{
    public class ProcessorItemsSourceRGBToMono : IItemsSource
    {
        public ItemCollection GetValues()
        {
            ItemCollection list = new ItemCollection();
            foreach (IImageRGBToMonoProcessor processor in ImageRGBToMono.Processors)
            {
                // Each choice's value is the processor's Name, which SelectedProcessorName
                // compares against. The display text is a localized string when the key exists,
                // otherwise the Name itself; e.g. a processor named Standard is looked up under
                // ImageProcessors_ImageRGBToMono_Processor_Standard_Name.
                string customName;
                if (Localization.TryGetString("ImageProcessors_ImageRGBToMono_Processor_" + processor.Name + "_Name",
                    out customName))
                {
                    list.Add(processor.Name, customName);
                }
                else
                {
                    list.Add(processor.Name);
                }
            }
            return list;
        }
    }

    [Export(typeof(IProcessor<Image, ImageFormat>))]
    [Export("ImageRGBToMono", typeof(IProcessor<Image, ImageFormat>))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [DataContract(Namespace = "ImageProcessors.Core")]
	[KnownType("GetKnownTypes")]
    public class ImageRGBToMono : CorePreviewableProcessor<ImageRGBToMono, Image, ImageFormat>
    {
        public const string ProcessorName = "ImageRGBToMono";
        /// <summary>
        /// Holds only licensed implementations, sorted by Name, and is shared by all instances; it
        /// is the only set of names both setters accept.
        /// </summary>
        public static readonly IImageRGBToMonoProcessor[] Processors;
        /// <summary>
        /// Built from every registered implementation, licensed or not, and handed to the data
        /// contract serializer through GetKnownTypes.
        /// </summary>
        private static readonly Type[] KnownTypes;

        static ImageRGBToMono()
        {
            _smallIcon = ImageExtensions.ToBitmapSource(Properties.Resources.RGBtoMono_16x16);
            _largeIcon = ImageExtensions.ToBitmapSource(Properties.Resources.RGBtoMono_32x32);

            // OrderBy runs before Where, so the filtered array keeps the sorted order; it is built
            // once and never rebuilt.
            Processors = ServiceLocator.Current.GetAllInstances<IImageRGBToMonoProcessor>()
                .OrderBy(p => p.Name)
                .Where(p => p.HasLicense)
                .ToArray();
            KnownTypes = InitKnownTypes();
        }

        public ImageRGBToMono()
            : base()
        {
            // This runs before _userProcessor is set, so it selects the shared Standard instance;
            // it throws InvalidOperationException if no licensed processor is named Standard.
            SelectedProcessorName = "Standard";
            if (Processors.Any(proc => proc.Name == "UserDefined"))
            {
                // The cast assumes the processor named "UserDefined" is an ImageRGBToMonoUser.
                // Its export is NonShared, so each conversion gets its own weights, starting at
                // 0.299, 0.587 and 0.114.
                _userProcessor = (ImageRGBToMonoUser)ServiceLocator.Current.GetInstance<IImageRGBToMonoProcessor>(ImageRGBToMonoUser.ProcessorName);
                WatchUserProcessor();

                _userProcessor.RedComponent = 0.299;
                _userProcessor.GreenComponent = 0.587;
                _userProcessor.BlueComponent = 0.114;
            }
        }

        /// <summary>
        /// Data contract deserialization does not run the constructor, so the subscription made
        /// there has to be made again for the _userProcessor that was read back.
        /// </summary>
        [OnDeserialized]
        private void OnDeserialized(StreamingContext context)
        {
            WatchUserProcessor();
        }

        /// <summary>
        /// Any property change on the user processor, such as a weight edit, raises a change
        /// notification for PreviewImage. When there is no user processor, nothing is subscribed.
        /// </summary>
        private void WatchUserProcessor()
        {
            if (_userProcessor != null)
                _userProcessor.PropertyChanged += (s, e) =>
                {
                    OnPropertyChanged(() => PreviewImage);
                };
        }

		static Type[] InitKnownTypes()
		{
			List<Type> types = new List<Type>();

			foreach(IImageRGBToMonoProcessor imageRGBToMono in ServiceLocator.Current.GetAllInstances<IImageRGBToMonoProcessor>())
			{
				types.Add(imageRGBToMono.GetType());
			}
			return types.ToArray();
		}

		/// <summary>
		/// The KnownType attribute on the class names this method, and the serializer calls it to
		/// learn which processor types it may meet.
		/// </summary>
		private static Type[] GetKnownTypes()
		{
			return KnownTypes;
		}

        public override bool HasSettings
        {
            get { return true; }
        }

        public override string Description
        {
            get
            {
                return Localization.GetString("ImageProcessors_ImageRGBToMono_Description");
            }
        }

        public override string Group
        {
            get { return "Histogram"; }
        }

        public override string ID
        {
            get { return ProcessorName; }
        }

        public override string Name
        {
            get
            {
                return Localization.GetString("ImageProcessors_ImageRGBToMono_Name");
            }
        }

        public override string SettingsDescription
        {
            get
            {
                // Gives three lines with the selected weights, formatted with the current culture;
                // e.g. a fresh user processor shows R: 0.299, G: 0.587 and B: 0.114.
                return String.Format("R: {0}\r\n", SelectedProcessor.RedComponent) +
                    String.Format("G: {0}\r\n", SelectedProcessor.GreenComponent) +
                    String.Format("B: {0}", SelectedProcessor.BlueComponent);
            }
        }

        public override ImageFormat GetOutputFormat()
        {
            ImageFormat parentOutput = ParentProcessor.GetOutputFormat();
            // Keeps the parent's size and only its first plane's format; e.g. a three-plane 640 x
            // 480 input is described as one 640 x 480 plane.
            return new ImageFormat(parentOutput.Size, new[] {parentOutput.Planes[0]});
        }

        public override bool IsAcceptableInput(ImageFormat check)
        {
            // A fourth plane is allowed, but any other count, and ImageFormat.None, is rejected.
            return !check.Equals(ImageFormat.None)
                && (check.Planes.Length == 3 || check.Planes.Length == 4);
        }

        public override Image Process(Image image)
        {
            // All pixel work happens in the selected implementation, which is set whenever
            // SelectedProcessorName has been assigned.
            return SelectedProcessor.Convert(image);
        }

        #region Settings

        [LocalizedCategory("ImageProcessors_Category_Settings")]
        [LocalizedDisplayName("ImageProcessors_ImageRGBToMono_Settings_Title")]
        [LocalizedDescription("ImageProcessors_ImageRGBToMono_Settings_Description")]
		[GridUpdateBehavior(UpdateBehavior.PropertyValue)]
        [ExpandableObject]
		[PropertyOrder(2)]
        public IImageRGBToMonoProcessor SelectedProcessor
        {
            get
            {
                return _selectedProcessor;
            }

            // This setter is private, so callers choose through SelectedProcessorName, which
            // passes in either the user instance or the matching shared one. The name check throws
            // InvalidOperationException for any processor whose Name is not in Processors.
            private set
            {
                if (_selectedProcessor != value)
                {
                    if (!Processors.Any(proc => proc.Name == value.Name))
                    {
                        throw new InvalidOperationException("No Processor '" + value.Name + "' found.");
                    }

                    SetProperty(ref _selectedProcessor, value);
                    // The preview depends on the chosen processor, so PreviewImage is announced
                    // after the processor itself changes.
                    OnPropertyChanged(() => PreviewImage);
                }
            }
        }

		[LocalizedCategory("ImageProcessors_Category_General")]
		[LocalizedDisplayName("ImageProcessors_ImageRGBToMono_SelectedProcessorName_Title")]
		[LocalizedDescription("ImageProcessors_ImageRGBToMono_SelectedProcessorName_Description")]
		[ItemsSource(typeof(ProcessorItemsSourceRGBToMono))]
		[PropertyOrder(1)]
        [DataMember(Name = "SelectedProcessorName", IsRequired = true)]
        public string SelectedProcessorName
        {
            get
            {
                return _selectedProcessorName;
            }

            set
            {
                // Once a processor is chosen, repeating the current name is ignored; before that,
                // any value is checked and applied.
                if (SelectedProcessor == null || _selectedProcessorName != value)
                {
                    if (!Processors.Any(procName => procName.Name == value))
                    {
                        throw new InvalidOperationException("No processor '" +
                            value + "' found.");
                    }

                    SetProperty(ref _selectedProcessorName, value);
                    // UserDefined maps to this instance's own _userProcessor, which keeps its
                    // weights apart from other steps. Every other name, and UserDefined when there
                    // is no user processor, maps to the shared instance in Processors.
                    SelectedProcessor = value == ImageRGBToMonoUser.ProcessorName && _userProcessor != null
                        ? _userProcessor
                        : Processors.First(proc => proc.Name == value);
                }
            }
        }

        #endregion Settings

        #region Backing fields

        private IImageRGBToMonoProcessor _selectedProcessor;
        private string _selectedProcessorName;

        // This conversion's user-defined weights, saved with the chain. Data members are read in
        // the order of their names, so these come before SelectedProcessorName, which selects them.
        [DataMember(Name = "CustomWeights", IsRequired = false)]
        private ImageRGBToMonoUser _userProcessor;

        #endregion Backing fields
    }
}
