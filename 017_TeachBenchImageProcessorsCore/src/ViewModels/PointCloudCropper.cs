/*
 * Crops a point cloud to an axis-aligned box set by a lower and an upper bound on each of X, Y and
 * Z. When a parent processor is assigned, the cropper stores the bounding box of the parent's
 * output. Each bound setter clamps its value into that box and against the opposite bound, then
 * pushes the result into a lazily made display view model. The six bounds are serialized. On first
 * access to the display, a new instance takes its bounds from the display, while a deserialized
 * one hands its stored bounds to it. Process builds a cuboid from the rounded bounds and returns
 * the input cloud cropped to it.
 */
using Stemmer.Cvb;
using Stemmer.Cvb.Wpf;
using System;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Runtime.Serialization;
using TeachBench.Base;
using TeachBench.Base.Attributes;
using TeachBench.Base.ViewModels;
using TeachBench.ImageProcessors.Core.Views;
using Xceed.Wpf.Toolkit.PropertyGrid.Attributes;

namespace TeachBench.ImageProcessors.Core.ViewModels
{
	/// <summary>
	/// Exported to MEF both as a point cloud processor and under the literal contract name
	/// "PointCloudCropper"; NonShared gives each import its own instance, so each pipeline step
	/// keeps its own bounds.
	/// </summary>
	[Export(typeof(IProcessor<PointCloud, PointCloudFormat>)), Export("PointCloudCropper", typeof(IProcessor<PointCloud, PointCloudFormat>)), PartCreationPolicy(CreationPolicy.NonShared)]
	[DataContract(Namespace = "ImageProcessors.Core"), Editor(typeof(PointCloudCropperView), typeof(System.Windows.Controls.UserControl))]
	public class PointCloudCropper : CorePreviewableProcessor<PointCloudCropper, PointCloud, PointCloudFormat>
	{
        /// <summary>
        /// Returned as ID; it has the same text as the contract name written literally in the
        /// Export attribute.
        /// </summary>
        public const string ProcessorName = "PointCloudCropper";
        /// <summary>
        /// Bounding box of the parent's output, captured when ParentProcessor is set, and the limit
        /// every bound setter clamps against. It has no DataMember, so a loaded cropper has only a
        /// default Cuboid until a parent is assigned.
        /// </summary>
        Cuboid _inputBoundingBox;
        /// <summary>
        /// Made on first read of DisplayViewModel and not serialized; the bound setters write into
        /// it after every change.
        /// </summary>
        PointCloudCropperDisplayViewModel _displayVM;

        #region Core

        /// <summary>
        /// All six bounds are required, so DataContractSerializer rejects stored data that lacks
        /// any of them. They are kept unrounded; the public getters round to three decimals.
        /// </summary>
        [DataMember(IsRequired = true)]
        double _upperZCropBound;
        [DataMember(IsRequired = true)]
        double _lowerZCropBound;
        [DataMember(IsRequired = true)]
        double _upperXCropBound;
        [DataMember(IsRequired = true)]
        double _lowerXCropBound;
        [DataMember(IsRequired = true)]
        double _upperYCropBound;
        [DataMember(IsRequired = true)]
        double _lowerYCropBound;

        /// <summary>
        /// Runs once per type and fills the shared icon fields with the small and large crop
        /// bitmaps.
        /// </summary>
        static PointCloudCropper()
        {
            _smallIcon = Properties.Resources.Crop_16x16.ToBitmapSource();
            _largeIcon = Properties.Resources.Crop_32x32.ToBitmapSource();
        }

        /// <summary>
        /// Set by the constructor only: a new cropper takes its bounds from the cloud when its
        /// display is first made; a loaded or cloned one (made without the constructor) keeps its
        /// bounds and shows them.
        /// </summary>
        bool _takeBoundsFromCloud;

        public PointCloudCropper()
        {
            _takeBoundsFromCloud = true;
        }

        #endregion

        #region Description

        public override bool HasSettings
        {
            get { return true; }
        }


        public override string Description
        {
            get { return Localization.GetString("ImageProcessors_ImageCropper_Description"); }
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
            get { return Localization.GetString("ImageProcessors_ImageCropper_Name"); }
        }

        public override string SettingsDescription
        {
            get { return ""; }
        }

        #endregion

        /// <summary>
        /// Assigning a parent also computes the bounding box of its output here and only here, so
        /// the box reflects the parent's output at the moment of assignment.
        /// </summary>
        public override IProcessor<PointCloud, PointCloudFormat> ParentProcessor
        {
            set
            {
                base.ParentProcessor = value;
                // A null parent leaves a default Cuboid, and the setters then clamp against its
                // default ranges.
                if (value == null)
                {
                    _inputBoundingBox = new Cuboid();
                }
                else
                {
                    // Reads back through the getter, which returns the base value just set, so
                    // GetOutput runs on the new parent.
                    _inputBoundingBox = ParentProcessor.GetOutput().CalculateBoundingBox();
                }
            }

            get
            {
                return base.ParentProcessor;
            }
        }

        /// <summary>
        /// Returns the Image that was produced by the parent processor. This image is used
        /// as the parent ROI display background.
        /// </summary>
        public override PointCloud PreviewImage
        {
            // The first call with a parent caches its output in _parentOutputImageCache, and later
            // calls return that cache. Any exception from GetOutput is swallowed and yields null,
            // as does a missing parent with an empty cache.
            get
            {
                try
                {
                    if (ParentProcessor != null && _parentOutputImageCache == null)
                    {
                        _parentOutputImageCache = ParentProcessor.GetOutput();
                    }
                    if (_parentOutputImageCache != null)
                    {
                        return _parentOutputImageCache;
                    }
                }
                catch
                {
                }

                return null;
            }
        }

        #region Implement IProcessor

        /// <summary>
        /// Needs a parent, because the format is read straight from it.
        /// </summary>
        public override PointCloudFormat GetOutputFormat()
        {
            // Cropping keeps the parent's layout and planes.
            return ParentProcessor.GetOutputFormat();
        }

        /// <summary>
        /// Any non-null format passes; the cloud's layout is not checked here.
        /// </summary>
        public override bool IsAcceptableInput(PointCloudFormat check)
        {
            return check != null;
        }

        public override PointCloud Process(PointCloud data)
        {



            // Uses the public getters, so each limit is rounded to three decimals. For example, a
            // stored lower X of 1.23449 crops from 1.234.
            Cuboid cuboid = new Cuboid()
            {
                X = new ValueRange<double>(LowerXCropBound, UpperXCropBound),
                Y = new ValueRange<double>(LowerYCropBound, UpperYCropBound),
                Z = new ValueRange<double>(LowerZCropBound, UpperZCropBound),
            };

            // Crop on the input cloud returns the cropped cloud, and that cloud is the output of
            // this step.
            return data.Crop(cuboid);
        }

        #endregion

        /// <summary>
        /// Browsable(false) keeps this out of the property grid.
        /// </summary>
        [Browsable(false)]
        public PointCloudCropperDisplayViewModel DisplayViewModel
        {
            get
            {
                // Made on first access; this needs a parent processor.
                if (_displayVM == null)
                {
                    // Building the display reads the parent's output, so the first access needs a
                    // parent. Each bound setter reaches this path when it stores a change.
                    SetProperty(ref _displayVM, new PointCloudCropperDisplayViewModel(ParentProcessor.GetOutput()));
                    // For a new cropper, the display's starting bounds are copied straight into
                    // the fields, skipping the setters' clamping and notifications. Clearing the
                    // flag first makes this happen only once.
                    if (_takeBoundsFromCloud)
                    {
                        _takeBoundsFromCloud = false;
                        _lowerZCropBound = _displayVM.LowerZCropBound;
                        _upperZCropBound = _displayVM.UpperZCropBound;
                        _lowerXCropBound = _displayVM.LowerXCropBound;
                        _upperXCropBound = _displayVM.UpperXCropBound;
                        _lowerYCropBound = _displayVM.LowerYCropBound;
                        _upperYCropBound = _displayVM.UpperYCropBound;
                    }
                    else
                    {
                        // For a loaded cropper, the rounded stored bounds go to the display as
                        // float, so values finer than float precision are shown approximately.
                        _displayVM.LowerZCropBound = (float)LowerZCropBound;
                        _displayVM.UpperZCropBound = (float)UpperZCropBound;
                        _displayVM.LowerXCropBound = (float)LowerXCropBound;
                        _displayVM.UpperXCropBound = (float)UpperXCropBound;
                        _displayVM.LowerYCropBound = (float)LowerYCropBound;
                        _displayVM.UpperYCropBound = (float)UpperYCropBound;
                    }
                }
                return _displayVM;
            }
        }

        #region Properties

        [LocalizedCategory("Processors_Category_Settings"),
		LocalizedDisplayName("PointCloudProcessors_PointCloudCropper_UpperZCropBound_Title"),
		LocalizedDescription("PointCloudProcessors_PointCloudCropper_UpperZCropBound_Description")]
		public double UpperZCropBound
		{
			// Rounded to three decimals; Process and the opposite setter use this rounded value.
			get => Math.Round(_upperZCropBound, 3);
            set
			{
				// Clamps to the box top first, then to the current lower bound, so the result
				// never falls below the lower bound, even one above the box. Example: with box Z
				// max 10 and lower 2, setting 12 stores 10 and setting 1 stores 2.
				if (value > _inputBoundingBox.Z.Max)
				{
					value = _inputBoundingBox.Z.Max;
				}
				if (value < LowerZCropBound)
				{
					value = LowerZCropBound;
				}
                // The display and the property notification are updated only when SetProperty
                // reports a change; setting the same value again does nothing further.
                if (SetProperty(ref _upperZCropBound, value))
				{
					DisplayViewModel.UpperZCropBound = (float)UpperZCropBound; // manually push down the change
					OnPropertyChanged(() => UpperZCropBound);
				}
			}
		}

		[LocalizedCategory("Processors_Category_Settings"),
		LocalizedDisplayName("PointCloudProcessors_PointCloudCropper_LowerZCropBound_Title"),
		LocalizedDescription("PointCloudProcessors_PointCloudCropper_LowerZCropBound_Description")]
        public double LowerZCropBound
        {
            get => Math.Round(_lowerZCropBound, 3);
            set
            {
                // Clamps to the box bottom first, then to the current upper bound. Example: with
                // box Z min -5 and upper 3, setting -8 stores -5 and setting 4 stores 3.
                if (value < _inputBoundingBox.Z.Min)
                {
                    value = _inputBoundingBox.Z.Min;
                }
                if (value > UpperZCropBound)
                {
                    value = UpperZCropBound;
                }
                if (SetProperty(ref _lowerZCropBound, value))
                {
                    DisplayViewModel.LowerZCropBound = (float)LowerZCropBound;
                    OnPropertyChanged(() => LowerZCropBound);
                }
            }
        }


        [LocalizedCategory("Processors_Category_Settings"),
		LocalizedDisplayName("PointCloudProcessors_PointCloudCropper_UpperXCropBound_Title"),
		LocalizedDescription("PointCloudProcessors_PointCloudCropper_UpperXCropBound_Description")]
        public double UpperXCropBound
        {
            get => Math.Round(_upperXCropBound, 3);
            set
            {
                // Same clamp order as Z, using the X range of the input box.
                if (value > _inputBoundingBox.X.Max)
                {
                    value = _inputBoundingBox.X.Max;
                }
                if (value < LowerXCropBound)
                {
                    value = LowerXCropBound;
                }
                if (SetProperty(ref _upperXCropBound, value))
                {
                    DisplayViewModel.UpperXCropBound = (float)UpperXCropBound; // manually push down the change
                    OnPropertyChanged(() => UpperXCropBound);
                }
            }
        }

        [LocalizedCategory("Processors_Category_Settings"),
        LocalizedDisplayName("PointCloudProcessors_PointCloudCropper_LowerXCropBound_Title"),
        LocalizedDescription("PointCloudProcessors_PointCloudCropper_LowerXCropBound_Description")]
        public double LowerXCropBound
        {
            get => Math.Round(_lowerXCropBound, 3);
            set
            {
                // Same clamp order as the Z lower bound, using the box's X minimum and the upper X
                // bound.
                if (value < _inputBoundingBox.X.Min)
                {
                    value = _inputBoundingBox.X.Min;
                }
                if (value > UpperXCropBound)
                {
                    value = UpperXCropBound;
                }
                if (SetProperty(ref _lowerXCropBound, value))
                {
                    DisplayViewModel.LowerXCropBound = (float)LowerXCropBound;
                    OnPropertyChanged(() => LowerXCropBound);
                }
            }
        }

        [LocalizedCategory("Processors_Category_Settings"),
		LocalizedDisplayName("PointCloudProcessors_PointCloudCropper_UpperYCropBound_Title"),
		LocalizedDescription("PointCloudProcessors_PointCloudCropper_UpperYCropBound_Description")]
        public double UpperYCropBound
        {
            get => Math.Round(_upperYCropBound, 3);
            set
            {
                // Same clamp order as Z, using the Y range of the input box.
                if (value > _inputBoundingBox.Y.Max)
                {
                    value = _inputBoundingBox.Y.Max;
                }
                if (value < LowerYCropBound)
                {
                    value = LowerYCropBound;
                }
                if (SetProperty(ref _upperYCropBound, value))
                {
                    DisplayViewModel.UpperYCropBound = (float)UpperYCropBound; // manually push down the change
                    OnPropertyChanged(() => UpperYCropBound);
                }
            }
        }

        [LocalizedCategory("Processors_Category_Settings"),
		LocalizedDisplayName("PointCloudProcessors_PointCloudCropper_LowerYCropBound_Title"),
		LocalizedDescription("PointCloudProcessors_PointCloudCropper_LowerYCropBound_Description")]
        public double LowerYCropBound
        {
            get => Math.Round(_lowerYCropBound, 3);
            set
            {
                // Same clamp order as the Z lower bound, using the box's Y minimum and the upper Y
                // bound.
                if (value < _inputBoundingBox.Y.Min)
                {
                    value = _inputBoundingBox.Y.Min;
                }
                if (value > UpperYCropBound)
                {
                    value = UpperYCropBound;
                }
                if (SetProperty(ref _lowerYCropBound, value))
                {
                    DisplayViewModel.LowerYCropBound = (float)LowerYCropBound;
                    OnPropertyChanged(() => LowerYCropBound);
                }
            }
        }

        #endregion
    }
}
