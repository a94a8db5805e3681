/*
 * First link of an image processing chain: it wraps a fixed source image, hands out a copy of it
 * as output and reports that image's format. Since it has no parent, it overrides GetOutput
 * instead of calling Process. Its identity, icon and Process members throw
 * InvalidOperationException because the root is not a processing step.
 */
using Stemmer.Cvb;
using System;

namespace TeachBench.Base.ViewModels
{
    public class RootImageProcessor : ProcessorNotificationObject<RootImageProcessor, Stemmer.Cvb.Image, ImageFormat>
    {
        readonly Image _image;

        /// <summary>
        /// A null image is rejected here, so GetOutput and GetOutputFormat always have a source to
        /// work from.
        /// </summary>
        public RootImageProcessor(Image image)
        {
            this._image = image ?? throw new ArgumentNullException("image");
        }

        public override string Group => throw new InvalidOperationException("This operation is not allowed on this object.");

        public override string ID => throw new InvalidOperationException("This operation is not allowed on this object.");

        public override System.Windows.Media.Imaging.BitmapSource LargeIcon => throw new InvalidOperationException("This operation is not allowed on this object.");

        public override System.Windows.Media.Imaging.BitmapSource SmallIcon => throw new InvalidOperationException("This operation is not allowed on this object.");

        public override string Name => throw new InvalidOperationException("This operation is not allowed on this object.");

        public override string Description => throw new InvalidOperationException("This operation is not allowed on this object.");

        public override Image Process(Image image)
        {
            throw new InvalidOperationException("This operation is not allowed on this object.");
        }

        public override bool HasLicense
        {
            get { return true; }
        }


        public override bool HasSettings
        {
            get { return false; }
        }


        public override string SettingsDescription { get { return null; } }

        public override ImageFormat GetOutputFormat()
        {
            return new ImageFormat(this._image);
        }

        public override Image GetOutput()
        {
            // Copy gives each caller its own image, so downstream steps can change theirs without
            // touching the source.
            return this._image.Copy();
        }


        public override bool IsAcceptableInput(ImageFormat check)
        {
            // Accepts any format except ImageFormat.None.
            return !check.Equals(ImageFormat.None);
        }
    }
}
