/*
 * Resizes images with one Foundation interpolation mode, fixed per subclass at construction. The
 * mode both names the resizer and picks the algorithm. License availability is reported without
 * throwing.
 */
using System.Windows;
using System.Windows.Media;
using Image = Stemmer.Cvb.Image;
using Stemmer.Cvb.Utilities;
using TeachBench.ImageProcessors.Core.Models;
using Stemmer.Cvb.Wpf;
using Stemmer.Cvb.Collections.Generic;
using Stemmer.Cvb;

namespace TeachBench.ImageProcessors.Foundation.Models
{
    using Foundation = Stemmer.Cvb.Foundation;

    public abstract class ImageResizerFoundation : IImageResizerProcessor
    {
        private Foundation.Interpolation _interpolation;

        protected ImageResizerFoundation(Foundation.Interpolation interpolation)
        {
            _interpolation = interpolation;
        }
        public bool HasLicense
        {
            get
            {
                try
                {
                    return SystemInfo.GetLicenseInfo().IsFoundationLicenseAvailable();
                }
                catch
                {
                    // Any failure while querying license information counts as no license, so
                    // callers get false rather than an exception.
                    return false;
                }
            }
        }

        public string Name
        {
            get
            {
                return _interpolation.ToString();
            }
        }

        public Image Transform(Image image, Size targetSize)
        {
            // Supersample goes through Image.Map to the target size; every other mode calls
            // Transform2D.Resize with the stored interpolation.
            if (_interpolation == Foundation.Interpolation.Supersample)
                return image.Map(targetSize.ToCvbSize());
            else
                return Foundation.Transform2D.Resize(image, targetSize.ToCvbSize(), _interpolation);
        }
    }
}
