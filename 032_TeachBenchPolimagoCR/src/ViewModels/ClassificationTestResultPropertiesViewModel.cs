using Microsoft.Practices.Prism.Mvvm;
using Stemmer.Cvb.Polimago.Testing;
using System.Collections.Generic;
using System.Linq;
using TeachBench.Base.Attributes;
using TeachBench.Base.PropertyEditors;
using TeachBench.ImageProcessors.Core.Views;

namespace TeachBench.PolimagoCR.ViewModels
{
    /// <summary>
    /// ViewModel of the ClassificationTestResult class; used in PropertyPads only.
    /// </summary>
    public class ClassificationTestResultPropertiesViewModel : TestResultPropertiesViewModelBase
    {
        #region public properties
        /// <summary>
        /// Get reference to wrapped object.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public ClassificationTestResult TestResultEx { get; private set; }
        /// <summary>
        /// Sum of all false classifications, expressed as error rate in percent.
        /// </summary>
        [LocalizedCategory("PolimagoCR_PropsCategory_TestResults")]
        [LocalizedDisplayName("PolimagoCR_PropsName_ErrorRate")]
        [LocalizedDescription("PolimagoCR_PropsDesc_ErrorRate")]
        public double ErrorRate { get { return TestResultEx.ErrorRate; } }
        /// <summary>
        /// Sum of all false classifications as absolute number.
        /// </summary>
        [LocalizedCategory("PolimagoCR_PropsCategory_TestResults")]
        [LocalizedDisplayName("PolimagoCR_PropsName_NumErrors")]
        [LocalizedDescription("PolimagoCR_PropsDesc_NumErrors")]
        public int NumErrors { get { return TestResultEx.NumErrors; } }
        /// <summary>
        /// The list o classification classes.
        /// </summary>
        [LocalizedCategory("PolimagoCR_ClfProps_Category_Classes")]
        [LocalizedDisplayName("PolimagoCR_TestResultProps_Classes")]
        [LocalizedDescription("PolimagoCR_TestResultProps_Classes_Desc")]
        [System.ComponentModel.Editor(typeof(ReadOnlyEnumerationEditor<ModelPropertyView>), typeof(ReadOnlyEnumerationEditor<ModelPropertyView>))]
        public IEnumerable<ClassificationClassifierViewModel.ModelInfo> Classes {
            get {
                // A new ModelInfo wrapper is built on each get, so the editor never keeps state
                // between reads.
                return TestResultEx.Classes.Select(s => new ClassificationClassifierViewModel.ModelInfo(s));
            }
            // The empty setter exists only so the enumeration editor can attach to the property;
            // any assigned value is dropped.
            set { } // just for using the editor, .Net requires this to be accessible..
        }
        #endregion

        #region constructor
        /// <summary>
        /// Constructor.
        /// </summary>
        public ClassificationTestResultPropertiesViewModel(ClassificationTestResult tr, bool wasLoaded) : base(tr, wasLoaded)
        {
            // The typed reference lets the classification-only properties avoid casting on every
            // read.
            TestResultEx = tr;
        }
        #endregion
    }
}
