/*
 * Provides two pipeline processors without settings that rescale an image by one Gaussian pyramid
 * step, one doubling and one halving width and height. Both accept only formats whose planes are
 * all 32-bit float or 8-bit unsigned. Both drop planes beyond the third before calling
 * GaussianPyramid, and both report an output format built from the parent's size and its first
 * three plane types. Each copies the parent's output size into a read-only InputSize whenever
 * ParentProcessor is assigned.
 */
using System.ComponentModel.Composition;
using System.Linq;
using System.Runtime.Serialization;
using Stemmer.Cvb;
using Stemmer.Cvb.Foundation;
using Stemmer.Cvb.Wpf;
using TeachBench.Base;
using TeachBench.Base.Attributes;
using TeachBench.Base.ViewModels;
using TeachBench.ImageProcessors.Foundation.Properties;

namespace TeachBench.ImageProcessors.Foundation.ViewModels
{
    /// <summary>
    /// Provides the ability to compute an upsampled version of an image.
    /// </summary>
    [Export(typeof(IProcessor<Image, ImageFormat>))]
    [Export("IamgeTransformationPyramidUp", typeof(IProcessor<Image, ImageFormat>))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [DataContract(Namespace = "ImageProcessors.Foundation")]
    public class ImageTransformationPyramidUp : FoundationImageProcessor<ImageTransformationPyramidUp, Image, ImageFormat>
    {
        /// <summary>
        /// Returned by ID and repeated literally in the second Export attribute.
        /// </summary>
        public const string ProcessorName = "IamgeTransformationPyramidUp";
        #region Fields

        #endregion

        #region Constructors

        /// <summary>
        /// Runs once before the type is first used and turns the embedded icon resources into WPF
        /// bitmap sources.
        /// </summary>
        static ImageTransformationPyramidUp()
        {
            _smallIcon = Resources.UpSample_16x16.ToBitmapSource();
            _largeIcon = Resources.UpSample_32x32.ToBitmapSource();
        }
        #endregion

        #region Properties

        public override bool HasSettings
        {
            get { return false; }
        }

        public override string Description
        {
            get { return Localization.GetString("ImageProcessors_IamgeTransformationPyramidUp_Description"); }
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
            get { return Localization.GetString("ImageProcessors_IamgeTransformationPyramidUp_Name"); }
        }

        public override IProcessor<Image, ImageFormat> ParentProcessor
        {
            get { return base.ParentProcessor; }
            set
            {
                // The base value is stored before the parent is read back through the getter; a
                // null parent resets InputSize to 0 x 0.
                base.ParentProcessor = value;
                if (value == null)
                    InputSize = new System.Windows.Size();
                else
                    InputSize = ParentProcessor.GetOutputFormat().Size;
            }
        }

        [LocalizedCategory("ImageProcessors_Category_Input")]
        [LocalizedDisplayName("ImageProcessors_IamgeTransformationPyramidUp_InputSize_Title")]
        [LocalizedDescription("ImageProcessors_IamgeTransformationPyramidUp_InputSize_Description")]
        [System.ComponentModel.Editor(typeof(TeachBench.Base.PropertyEditors.DisabledEditor), typeof(TeachBench.Base.PropertyEditors.DisabledEditor))]
        public System.Windows.Size InputSize
        {
            get; private set;
        }

        #endregion

        #region Overridden methods

        /// <summary>
        /// Doubles both dimensions and keeps the first three plane types, for example 320 x 240
        /// gives 640 x 480.
        /// </summary>
        public override ImageFormat GetOutputFormat()
        {
            var baseFormat = ParentProcessor.GetOutputFormat();
            return new ImageFormat(
                new System.Windows.Size(baseFormat.Size.Width * 2.0, baseFormat.Size.Height * 2), baseFormat.Planes.Take(3).ToArray());
        }

        public override bool IsAcceptableInput(ImageFormat check)
        {
            if (check.Equals(ImageFormat.None))
                return false;
            // Every plane must be 32-bit float or 8-bit unsigned, so 16-bit unsigned planes are
            // refused; an empty plane list passes because All is true for no elements.
            return check.Planes.All(dt => (dt.IsFloat && dt.BitsPerPixel == 32) || (dt.IsUnsignedInteger && dt.BitsPerPixel == 8));
        }

        public override Image Process(Image image)
        {
            // A fourth or later plane is removed by mapping planes 0 to 2, so the image agrees
            // with the three plane types GetOutputFormat reports.
            if (image.Planes.Count > 3)
                image = image.Planes.Map(new[] {0, 1, 2});
            // The output size reported by GetOutputFormat is twice the input in each dimension.
            return GaussianPyramid.Up(image);
        }

        #endregion
    }

    /// <summary>
    /// Provides the ability to compute a Gaussian-downsampled version of an image.
    /// </summary>
    [Export(typeof(IProcessor<Image, ImageFormat>))]
    [Export("IamgeTransformationPyramidDown", typeof(IProcessor<Image, ImageFormat>))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [DataContract(Namespace = "ImageProcessors.Foundation")]
    public class ImageTransformationPyramidDown : FoundationImageProcessor<ImageTransformationPyramidDown, Image, ImageFormat>
    {
        /// <summary>
        /// Returned by ID and repeated literally in the second Export attribute.
        /// </summary>
        public const string ProcessorName = "IamgeTransformationPyramidDown";
        #region Fields

        #endregion

        #region Constructors


        static ImageTransformationPyramidDown()
        {
            _smallIcon = Resources.DownSample_16x16.ToBitmapSource();
            _largeIcon = Resources.DownSample_32x32.ToBitmapSource();
        }
        #endregion

        #region Properties

        public override bool HasSettings
        {
            get { return false; }
        }

        public override string Description
        {
            get { return Localization.GetString("ImageProcessors_IamgeTransformationPyramidDown_Description"); }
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
            get { return Localization.GetString("ImageProcessors_IamgeTransformationPyramidDown_Name"); }
        }

        public override IProcessor<Image, ImageFormat> ParentProcessor
        {
            get { return base.ParentProcessor; }
            set
            {
                // Same ordering as the upsampling processor: the base is stored before the
                // parent's format is read, and a null parent resets InputSize to 0 x 0.
                base.ParentProcessor = value;
                if (value == null)
                    InputSize = new System.Windows.Size();
                else
                    InputSize = ParentProcessor.GetOutputFormat().Size;
            }
        }

        [LocalizedCategory("ImageProcessors_Category_Input")]
        [LocalizedDisplayName("ImageProcessors_IamgeTransformationPyramidDown_InputSize_Title")]
        [LocalizedDescription("ImageProcessors_IamgeTransformationPyramidDown_InputSize_Description")]
        [System.ComponentModel.Editor(typeof(TeachBench.Base.PropertyEditors.DisabledEditor), typeof(TeachBench.Base.PropertyEditors.DisabledEditor))]
        public System.Windows.Size InputSize
        {
            get; private set;
        }

        #endregion

        #region Overridden methods

        /// <summary>
        /// Halves each side and rounds .5 away from zero; Size values are doubles, so 321 x 241
        /// becomes 160.5 x 120.5 and is reported as 161 x 121.
        /// </summary>
        public override ImageFormat GetOutputFormat()
        {
            var baseFormat = ParentProcessor.GetOutputFormat();
            return new ImageFormat(
                new System.Windows.Size(System.Math.Round(baseFormat.Size.Width/2, System.MidpointRounding.AwayFromZero), 
                                        System.Math.Round(baseFormat.Size.Height/2, System.MidpointRounding.AwayFromZero)),
                baseFormat.Planes.Take(3).ToArray());
        }

        public override bool IsAcceptableInput(ImageFormat check)
        {
            if (check.Equals(ImageFormat.None))
                return false;
            // Same plane-type rule as the upsampling processor: 32-bit float or 8-bit unsigned
            // only.
            return check.Planes.All(dt => (dt.IsFloat && dt.BitsPerPixel == 32) || (dt.IsUnsignedInteger && dt.BitsPerPixel == 8));
        }

        public override Image Process(Image image)
        {
            // Planes beyond the third are dropped before downsampling, as in the upsampling
            // processor, so the result matches the reported three plane types.
            if (image.Planes.Count > 3)
                image = image.Planes.Map(new[] { 0, 1, 2 });
            return GaussianPyramid.Down(image);
        }

        #endregion
    }
}
