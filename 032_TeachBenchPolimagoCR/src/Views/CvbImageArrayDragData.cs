/*
 * Carries a drag-and-drop payload: the label the images are dragged from and the dragged images,
 * both set once at construction.
 */
using System.Collections.Generic;
using Stemmer.Cvb;
using TeachBench.PolimagoCR.ViewModels;

namespace TeachBench.PolimagoCR.Views
{
    public class CvbImageArrayDragData
    {
        public CvbImageArrayDragData(SilLabelInfo source, IEnumerable<Image> images)
        {
            Source = source;
            Images = images;
        }

        public IEnumerable<Image> Images { get; private set; }

        public SilLabelInfo Source { get; private set; }
    }
}
