/*
 * Two PropertyGrid item sources feed the resizer's drop-downs. One lists the licensed processors
 * and the other the calculator names, both in the static order ImageResizer built. Each entry's
 * value is the plain name that SelectedProcessorName or SelectedCalculatorName accepts, and its
 * label is a localized name when one exists.
 */
using Stemmer.Cvb;
using Stemmer.Cvb.Wpf;
using System.ComponentModel.Composition;
using TeachBench.Base.Attributes;
using TeachBench.ImageProcessors.Core.Models;
using Xceed.Wpf.Toolkit.PropertyGrid.Attributes;
using TeachBench.Base.PropertyEditors;
using Microsoft.Practices.Prism.ViewModel;
using TeachBench.Base;
using TeachBench.ImageProcessors.Core.Views;
using System.Windows.Controls;
using TeachBench.ImageProcessors.Core.Properties;

namespace TeachBench.ImageProcessors.Core.ViewModels
{
    public class ProcessorItemsSource : IItemsSource
    {

        public Xceed.Wpf.Toolkit.PropertyGrid.Attributes.ItemCollection GetValues()
        {
            Xceed.Wpf.Toolkit.PropertyGrid.Attributes.ItemCollection itemSource = new Xceed.Wpf.Toolkit.PropertyGrid.Attributes.ItemCollection();
            foreach (IImageResizerProcessor processor in ImageResizer.Processors)
            {
                string name;
                // The lookup key is built from the processor name; without a matching resource,
                // the raw name is used as the label.
                if (TeachBench.Base.Localization.TryGetString("ImageProcessors_ImageResizer_Processor_" + processor.Name + "_Name", out name))
                    itemSource.Add(processor.Name, name);
                else
                    itemSource.Add(processor.Name);
            }

            return itemSource;
        }
    }

    public class CalculatorItemsSource : IItemsSource
    {

        public Xceed.Wpf.Toolkit.PropertyGrid.Attributes.ItemCollection GetValues()
        {
            Xceed.Wpf.Toolkit.PropertyGrid.Attributes.ItemCollection itemSource = new Xceed.Wpf.Toolkit.PropertyGrid.Attributes.ItemCollection();
            foreach (string calculatorName in ImageResizer.CalculatorNames)
            {
                string name;
                // Same fallback as for processors, using the calculator-specific key pattern.
                if (TeachBench.Base.Localization.TryGetString("ImageProcessors_ImageResizer_Calculator_" + calculatorName + "_Name", out name))
                    itemSource.Add(calculatorName, name);
                else
                    itemSource.Add(calculatorName);
            }

            return itemSource;
        }
    }


}
