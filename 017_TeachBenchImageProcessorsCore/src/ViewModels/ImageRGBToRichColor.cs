/*
 * Offers a settings-free step that turns a three-plane colour image into the planes returned by
 * ToRichColorFeatures. GetOutputFormat declares nine planes, and IsAcceptableInput admits exactly
 * three input planes. Process checks the plane count again at run time, throwing
 * ArgumentNullException for a null image and ArgumentException for a wrong count.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using Stemmer.Cvb;
using Stemmer.Cvb.Wpf;
using TeachBench.Base;
using TeachBench.Base.ViewModels;
using TeachBench.ImageProcessors.Core.Models;

using System.ComponentModel.Composition;

namespace TeachBench.ImageProcessors.Core.ViewModels
{
    [Export(typeof(IProcessor<Image, ImageFormat>))]
    [Export("ImageRGBToRichColors", typeof(IProcessor<Image, ImageFormat>))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [DataContract(Namespace = "ImageProcessors.Core")]
    public class ImageRGBToRichColor : CoreProcessor<ImageRGBToRichColor, Image, ImageFormat>
    {
        public const string ProcessorName = "ImageRGBToRichColors";

        static ImageRGBToRichColor()
        {
            _smallIcon = ImageExtensions.ToBitmapSource(Properties.Resources.RGBtoRichColour_16x16);
            _largeIcon = ImageExtensions.ToBitmapSource(Properties.Resources.RGBtoRichColour_32x32);
        }

        public override bool HasSettings
        {
            get { return false; }
        }

        public override string Description
        {
            get
            {
                return Localization.GetString("ImageProcessors_ImageRGBToRichColor_Description");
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
                return Localization.GetString("ImageProcessors_ImageRGBToRichColor_Name");
            }
        }

        public override ImageFormat GetOutputFormat()
        {
            ImageFormat parentOutput = ParentProcessor.GetOutputFormat();
            // The parent's first plane format is repeated nine times; e.g. a three-plane 640 x 480
            // input is described as nine 640 x 480 planes. The count is fixed here rather than
            // read from a result.
            return new ImageFormat(parentOutput.Size, Enumerable.Repeat(parentOutput.Planes[0], 9).ToArray());
        }

        public override bool IsAcceptableInput(ImageFormat check)
        {
            // Unlike the mono conversion, this step does not accept a fourth plane.
            return !check.Equals(ImageFormat.None)
                && check.Planes.Length == 3;
        }

        public override Image Process(Image image)
        {
            if (image == null)
            {
                throw new ArgumentNullException("image");
            }
            // Both localized messages are formatted with the image's plane count first and the
            // required 3 second; e.g. a four-plane image yields the arguments 4 and 3.
            if (image.Planes.Count < 3)
            {
                throw new ArgumentException(string.Format(Localization.GetString("ImageProcessors_TooFewPlanes"), image.Planes.Count, 3));
            }
            if (image.Planes.Count > 3)
            {
                throw new ArgumentException(string.Format(Localization.GetString("ImageProcessors_TooManyPlanes"), image.Planes.Count, 3));
            }

            return image.ToRichColorFeatures();
        }
    }
}
