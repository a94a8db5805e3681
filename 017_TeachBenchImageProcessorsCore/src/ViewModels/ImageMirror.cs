/*
 * Flips an image about its horizontal and/or vertical axis, as a pipeline step fed by a parent
 * processor. Two serialized flags choose the direction, and each setter also announces
 * PreviewImage so previews are recomputed. Process turns the flags into sign factors for a CVB
 * linear transform. The reported output format is the parent's, passed on unchanged.
 */
using System;
using System.ComponentModel.Composition;
using System.Runtime.Serialization;
using Stemmer.Cvb;
using Stemmer.Cvb.Wpf;
using TeachBench.Base;
using TeachBench.Base.Attributes;

namespace TeachBench.ImageProcessors.Core.ViewModels
{
    #region Imports/Exports

    // Exported under the general processor contract and the ProcessorName contract. NonShared
    // gives every import its own instance.
    [Export(typeof(IProcessor<Image, ImageFormat>))]
    [Export(ProcessorName, typeof(IProcessor<Image, ImageFormat>))]
    [PartCreationPolicy(CreationPolicy.NonShared)]

    [DataContract(Namespace = "ImageProcessors.Core")]
    #endregion
    public class ImageMirror : CorePreviewableProcessor<ImageMirror, Image, ImageFormat>
    {
        #region Fields --------------------------------------------------------------------------
        
        /// <summary>
        /// The flags are serialized directly as fields under these names, without going through the
        /// setters.
        /// </summary>
        [DataMember(Name = "MirrorHorizontalAxis", IsRequired = true)]
        private bool _mirrorHorizontalAxis;

        [DataMember(Name = "MirrorVerticalAxis", IsRequired = true)]
        private bool _mirrorVerticalAxis;
        #endregion

        #region Properties --------------------------------------------------------------------------

        [LocalizedCategory("ImageProcessors_Category_Settings")]
        [LocalizedDisplayName("ImageProcessors_ImageMirror_MirrorHorizontalAxis_Title")]
        [LocalizedDescription("ImageProcessors_ImageMirror_MirrorHorizontalAxis_Description")]
        public bool MirrorHorizontalAxis
        {
            get
            {
                return _mirrorHorizontalAxis;
            }
            set
            {
                // Notifications fire only on a real change. PreviewImage is announced as well so
                // that bindings to it refresh.
                if (MirrorHorizontalAxis != value)
                {
                    _mirrorHorizontalAxis = value;
                    OnPropertyChanged(() => MirrorHorizontalAxis);
                    OnPropertyChanged(() => PreviewImage);
                }
            }
        }

        [LocalizedCategory("ImageProcessors_Category_Settings")]
        [LocalizedDisplayName("ImageProcessors_ImageMirror_MirrorVerticalAxis_Title")]
        [LocalizedDescription("ImageProcessors_ImageMirror_MirrorVerticalAxis_Description")]
        public bool MirrorVerticalAxis
        {
            get
            {
                return _mirrorVerticalAxis;
            }
            set
            {
                // Uses the same change-only notification as MirrorHorizontalAxis.
                if (MirrorVerticalAxis != value)
                {
                    _mirrorVerticalAxis = value;
                    OnPropertyChanged(() => MirrorVerticalAxis);
                    OnPropertyChanged(() => PreviewImage);
                }
            }
        }

        #endregion Properties

        #region Static Constructor ------------------------------------------------------------

        static ImageMirror()
        {
            _smallIcon = Properties.Resources.ImageMirror_16x16.ToBitmapSource();
            _largeIcon = Properties.Resources.ImageMirror_32x32.ToBitmapSource();

        }
        #endregion Static Constructor

        #region Constants ---------------------------------------------------------------------

        /// <summary>
        /// Serves as the processor ID and as the named MEF export contract.
        /// </summary>
        public const string ProcessorName = "ImageMirror";
        #endregion Constants

        #region IProcessor Members

        public override string Group => "Transformations";
        public override string ID => ProcessorName;
        public override string Name => Localization.GetString("ImageProcessors_ImageMirror_Name");
        public override string Description => Localization.GetString("ImageProcessors_ImageMirror_Description");
        public override bool HasSettings => true;
        /// <summary>
        /// Two localized "title: value" lines in which the booleans print as True or False.
        /// </summary>
        public override string SettingsDescription => 
            string.Format("{0}: {1}\r\n", Localization.GetString("ImageProcessors_ImageMirror_MirrorHorizontalAxis_Title"), MirrorHorizontalAxis) +
            string.Format("{0}: {1}", Localization.GetString("ImageProcessors_ImageMirror_MirrorVerticalAxis_Title"), MirrorVerticalAxis);

        /// <summary>
        /// Copies the image format from the upstream processor. Should not generate any exceptions.
        /// </summary>        
        public override ImageFormat GetOutputFormat()
        {
            // ParentProcessor is dereferenced without a null check, so a parent must be attached.
            return ParentProcessor.GetOutputFormat();
        }

        /// <summary>
        /// Method should return true for all possible image formats, except for <see cref="ImageFormat.None"/>. For this format, false should be returned.
        /// Should not generate any exceptions.
        /// </summary>        
        public override bool IsAcceptableInput(ImageFormat check)
        {
            return ! check.Equals(ImageFormat.None);
        }
        #endregion IProcessor Members

        #region IProcessor<Image,ImageFormat> Members

        /// <summary>
        /// Process the image and apply the filter. The image input is not modified.
        /// </summary>            
        public override Image Process(Image image)
        {
            // Each flag maps to -1 when set and to 1 otherwise. With only MirrorHorizontalAxis
            // set, xScale is -1 and yScale is 1.
            double xScale = MirrorHorizontalAxis ? -1 : 1;
            double yScale = MirrorVerticalAxis ? -1 : 1;

            // The vertical-axis factor is passed first and the horizontal-axis factor second.
            Matrix2D matrix = new Matrix2D(yScale, xScale);

            return Stemmer.Cvb.Process.LinearTransform(image, matrix);
        }
        #endregion IProcessor<Image,ImageFormat> Members
    }
}
