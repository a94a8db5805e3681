/*
 * Crops a point cloud with the same six clamped axis bounds as the box cropper, but hands them
 * with two angles, theta and phi, to FrustumCrop. A parent sets the bounding box used for
 * clamping. A lazily made display view model receives every bound and angle change. Bounds and
 * angles are serialized. On first display access, a new instance takes only its bounds from the
 * display, while a loaded one pushes bounds and angles into it. The angles have no clamping and
 * are negated in degrees before cropping.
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
	/// Exported to MEF as a point cloud processor and under the literal contract name
	/// "PointCloudFrustumCropper"; NonShared gives each import its own instance.
	/// </summary>
	[Export(typeof(IProcessor<PointCloud, PointCloudFormat>)), Export("PointCloudFrustumCropper", typeof(IProcessor<PointCloud, PointCloudFormat>)), PartCreationPolicy(CreationPolicy.NonShared)]
	[DataContract(Namespace = "ImageProcessors.Core"), Editor(typeof(PointCloudCropperView), typeof(System.Windows.Controls.UserControl))]
	public class PointCloudFrustumCropper : CorePreviewableProcessor<PointCloudCropper, PointCloud, PointCloudFormat>
	{
        /// <summary>
        /// Returned as ID; it has the same text as the literal contract name in the Export
        /// attribute.
        /// </summary>
        public const string ProcessorName = "PointCloudFrustumCropper";
        /// <summary>
        /// Bounding box of the parent's output, set along with ParentProcessor and used by the
        /// bound setters for clamping; it is not serialized.
        /// </summary>
        Cuboid _inputBoundingBox;
        /// <summary>
        /// Display view model made on first read of DisplayViewModel; the setters push bounds and
        /// angles into it.
        /// </summary>
        PointCloudCropperDisplayViewModel _displayVM;

        #region Core

        /// <summary>
        /// All six bounds are required in serialized data, stored unrounded; the getters round to
        /// three decimals.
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
        /// The two angles are also required in serialized data. They are stored as Angle values,
        /// while Theta and Phi expose them in degrees.
        /// </summary>
        [DataMember(IsRequired = true)]
        Angle _theta;
        [DataMember(IsRequired = true)]
        Angle _phi;

        /// <summary>
        /// Fills the shared icon fields with the same crop bitmaps the box cropper uses.
        /// </summary>
        static PointCloudFrustumCropper()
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

        public PointCloudFrustumCropper()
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
            get { return Localization.GetString("PointCloudProcessors_PointCloudFrustumCropper_Description"); }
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
            get { return Localization.GetString("PointCloudProcessors_PointCloudFrustumCropper_Name"); }
        }

        public override string SettingsDescription
        {
            get { return ""; }
        }

        #endregion

        /// <summary>
        /// Assigning a parent computes the bounding box of its output at that moment; a null parent
        /// leaves a default Cuboid.
        /// </summary>
        public override IProcessor<PointCloud, PointCloudFormat> ParentProcessor
        {
            set
            {
                base.ParentProcessor = value;
                if (value == null)
                {
                    _inputBoundingBox = new Cuboid();
                }
                else
                {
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
            // Caches the parent's output on first call and returns the cache afterwards. An
            // exception from GetOutput is swallowed and gives null.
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
        /// Reads the parent's format directly, so a parent must be set.
        /// </summary>
        public override PointCloudFormat GetOutputFormat()
        {
            // Cropping keeps the parent's layout and planes.
            return ParentProcessor.GetOutputFormat();
        }

        /// <summary>
        /// Any non-null format is accepted.
        /// </summary>
        public override bool IsAcceptableInput(PointCloudFormat check)
        {
            return check != null;
        }

        public override PointCloud Process(PointCloud data)
        {



            // Built from the rounded getters, so the limits carry at most three decimals.
            Cuboid cuboid = new Cuboid()
            {
                X = new ValueRange<double>(LowerXCropBound, UpperXCropBound),
                Y = new ValueRange<double>(LowerYCropBound, UpperYCropBound),
                Z = new ValueRange<double>(LowerZCropBound, UpperZCropBound),
            };

            // Both angles are negated in degrees before the call, so Theta 15 and Phi -10 become
            // -15 and 10. Unlike the bounds, the unrounded stored degrees are used.
            return data.FrustumCrop(cuboid, Angle.FromDegrees(-_theta.Deg), Angle.FromDegrees(-_phi.Deg));
        }

        #endregion

        [Browsable(false)]
        public PointCloudCropperDisplayViewModel DisplayViewModel
        {
            get
            {
                if (_displayVM == null)
                {
                    // Building the display reads the parent's output, so the first access,
                    // including one from any setter, needs a parent.
                    SetProperty(ref _displayVM, new PointCloudCropperDisplayViewModel(ParentProcessor.GetOutput()));
                    // For a new cropper, only the six bounds are copied from the display without
                    // clamping; theta and phi are neither read from nor written to the display on
                    // this path.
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
                        // For a loaded cropper, the rounded bounds go to the display as float, and
                        // the stored angles are passed over as whole Angle values.
                        _displayVM.LowerZCropBound = (float)LowerZCropBound;
                        _displayVM.UpperZCropBound = (float)UpperZCropBound;
                        _displayVM.LowerXCropBound = (float)LowerXCropBound;
                        _displayVM.UpperXCropBound = (float)UpperXCropBound;
                        _displayVM.LowerYCropBound = (float)LowerYCropBound;
                        _displayVM.UpperYCropBound = (float)UpperYCropBound;
                        _displayVM.Theta = _theta;
                        _displayVM.Phi = _phi;
                    }
                }
                return _displayVM;
            }
        }

        #region Properties

        /// <summary>
        /// PropertyOrder sets the grid order: X pair 0, Y pair 1, Z pair 2, Theta 3, Phi 4.
        /// </summary>
        [LocalizedCategory("ImageProcessors_Category_Settings"),
		LocalizedDisplayName("PointCloudProcessors_PointCloudCropper_UpperZCropBound_Title"),
		LocalizedDescription("PointCloudProcessors_PointCloudCropper_UpperZCropBound_Description"),
		PropertyOrder(2)]
		public double UpperZCropBound
		{
			get => Math.Round(_upperZCropBound, 3);
            set
			{
				// Clamps to the box top first, then to the current lower bound. Example: with box
				// Z max 10 and lower 2, setting 12 stores 10 and setting 1 stores 2.
				if (value > _inputBoundingBox.Z.Max)
				{
					value = _inputBoundingBox.Z.Max;
				}
				if (value < LowerZCropBound)
				{
					value = LowerZCropBound;
				}
                // Only when SetProperty reports a change is the display updated and the
                // notification raised again.
                if (SetProperty(ref _upperZCropBound, value))
				{
					DisplayViewModel.UpperZCropBound = (float)UpperZCropBound; // manually push down the change
					OnPropertyChanged(() => UpperZCropBound);
				}
			}
		}

		[LocalizedCategory("ImageProcessors_Category_Settings"),
		LocalizedDisplayName("PointCloudProcessors_PointCloudCropper_LowerZCropBound_Title"),
		LocalizedDescription("PointCloudProcessors_PointCloudCropper_LowerZCropBound_Description"),
		PropertyOrder(2)]
        public double LowerZCropBound
        {
            get => Math.Round(_lowerZCropBound, 3);
            set
            {
                // Clamps to the box bottom first, then to the upper bound. Example: with box min
                // -5 and upper 3, setting -8 stores -5 and setting 4 stores 3.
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


        [LocalizedCategory("ImageProcessors_Category_Settings"),
		LocalizedDisplayName("PointCloudProcessors_PointCloudCropper_UpperXCropBound_Title"),
		LocalizedDescription("PointCloudProcessors_PointCloudCropper_UpperXCropBound_Description"),
		PropertyOrder(0)]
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

        [LocalizedCategory("ImageProcessors_Category_Settings"),
        LocalizedDisplayName("PointCloudProcessors_PointCloudCropper_LowerXCropBound_Title"),
        LocalizedDescription("PointCloudProcessors_PointCloudCropper_LowerXCropBound_Description"),
        PropertyOrder(0)]
        public double LowerXCropBound
        {
            get => Math.Round(_lowerXCropBound, 3);
            set
            {
                // Box X minimum first, then the upper X bound.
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

        [LocalizedCategory("ImageProcessors_Category_Settings"),
		LocalizedDisplayName("PointCloudProcessors_PointCloudCropper_UpperYCropBound_Title"),
		LocalizedDescription("PointCloudProcessors_PointCloudCropper_UpperYCropBound_Description"),
		PropertyOrder(1)]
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

        [LocalizedCategory("ImageProcessors_Category_Settings"),
		LocalizedDisplayName("PointCloudProcessors_PointCloudCropper_LowerYCropBound_Title"),
		LocalizedDescription("PointCloudProcessors_PointCloudCropper_LowerYCropBound_Description"),
		PropertyOrder(1)]
        public double LowerYCropBound
        {
            get => Math.Round(_lowerYCropBound, 3);
            set
            {
                // Box Y minimum first, then the upper Y bound.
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


        [LocalizedCategory("ImageProcessors_Category_Settings"),
        LocalizedDisplayName("PointCloudProcessors_PointCloudCropper_Theta_Title"),
        LocalizedDescription("PointCloudProcessors_PointCloudCropper_Theta_Description"),
        PropertyOrder(3)]
        public double Theta
        {
            // Shown rounded to three decimals, but the setter compares against the unrounded
            // stored degrees. So writing back the shown 12.346 for a stored 12.34567 counts as a
            // change.
            get => Math.Round(_theta.Deg, 3);
            set
            {
                // The angle has no range check or clamping, so any degree value is stored,
                // including values beyond a full turn.
                if (_theta.Deg != value)
                {
                    _theta.Deg = value;
                    // The whole Angle is handed to the display after its degrees are updated in
                    // place.
                    DisplayViewModel.Theta = _theta;
                    OnPropertyChanged(() => Theta);
                }
            }
        }


        [LocalizedCategory("ImageProcessors_Category_Settings"),
        LocalizedDisplayName("PointCloudProcessors_PointCloudCropper_Phi_Title"),
        LocalizedDescription("PointCloudProcessors_PointCloudCropper_Phi_Description"),
        PropertyOrder(4)]
        public double Phi
        {
            get => Math.Round(_phi.Deg, 3);
            set
            {
                // Same rule as Theta: no clamping, and the comparison is against the unrounded
                // stored degrees.
                if (_phi.Deg != value)
                {
                    _phi.Deg = value;
                    // The display receives the whole Angle after its degrees change.
                    DisplayViewModel.Phi = _phi;
                    OnPropertyChanged(() => Phi);
                }
            }
        }

        #endregion
    }
}
