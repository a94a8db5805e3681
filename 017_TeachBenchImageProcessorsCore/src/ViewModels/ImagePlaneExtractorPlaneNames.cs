/*
 * Supplies the property grid with the selectable plane indices and localized labels for
 * ImagePlaneExtractor.SelectedIndex, based on a plane count kept in a static field. That count is
 * shared by every instance and is set when an extractor is given a parent. GetValues maps the
 * count onto fixed index-to-label pairs.
 */
namespace TeachBench.ImageProcessors.Core.ViewModels
{
    using TeachBench.Base;
    using Xceed.Wpf.Toolkit.PropertyGrid.Attributes;

    /// <summary>
    /// String Collection
    /// </summary>
    public class ImagePlaneExtractorPlaneNames : IItemsSource
    {
        /// <summary>
        /// Image Planes.
        /// </summary>
        public static int ImagePlanes = 0;

        /// <summary>
        /// Getter for the item collection.
        /// </summary>
        /// <returns>Item collection.</returns>
        public ItemCollection GetValues()
        {
            // A new collection is built on each call, so it follows the latest value of
            // ImagePlanes.
            ItemCollection collection = new ItemCollection();
            string itemVal;
            // A single plane is labelled as mono at index 0. A count of 0 or 2 matches no branch
            // and yields an empty collection.
            if (ImagePlanes == 1)
            {
                Localization.TryGetString("ImageProcessors_ImagePlaneExtractor_Processor_Mono_Name", out itemVal);
                collection.Add(0, itemVal);
            }

            // Three or more planes get red, green and blue at indices 0 to 2. Counts of 5 to 8
            // stop here.
            if (ImagePlanes >= 3)
            {
                Localization.TryGetString("ImageProcessors_ImagePlaneExtractor_Processor_Red_Name", out itemVal);
                collection.Add(0, itemVal);

                Localization.TryGetString("ImageProcessors_ImagePlaneExtractor_Processor_Green_Name", out itemVal);
                collection.Add(1, itemVal);

                Localization.TryGetString("ImageProcessors_ImagePlaneExtractor_Processor_Blue_Name", out itemVal);
                collection.Add(2, itemVal);
            }

            // Example: ImagePlanes = 4 yields 0 Red, 1 Green, 2 Blue, 3 Alpha.
            if (ImagePlanes == 4)
            {
                Localization.TryGetString("ImageProcessors_ImagePlaneExtractor_Processor_Alpha_Name", out itemVal);
                collection.Add(3, itemVal);
            }

            // Nine planes keep indices 0 to 2 from above and add six two-colour labels at 3 to 8.
            if (ImagePlanes == 9)
            {
                Localization.TryGetString("ImageProcessors_ImagePlaneExtractor_Processor_RedGreen_Name", out itemVal);
                collection.Add(3, itemVal);

                Localization.TryGetString("ImageProcessors_ImagePlaneExtractor_Processor_BlueRed_Name", out itemVal);
                collection.Add(4, itemVal);

                Localization.TryGetString("ImageProcessors_ImagePlaneExtractor_Processor_GreenBlue_Name", out itemVal);
                collection.Add(5, itemVal);

                Localization.TryGetString("ImageProcessors_ImagePlaneExtractor_Processor_RedRed_Name", out itemVal);
                collection.Add(6, itemVal);

                Localization.TryGetString("ImageProcessors_ImagePlaneExtractor_Processor_GreenGreen_Name", out itemVal);
                collection.Add(7, itemVal);

                Localization.TryGetString("ImageProcessors_ImagePlaneExtractor_Processor_BlueBlue_Name", out itemVal);
                collection.Add(8, itemVal);
            }

            // Each index has one label, and no index is offered at or beyond ImagePlanes.
            return collection;
        }
    }
}
