using Microsoft.Practices.Prism.Mvvm;
using Stemmer.Cvb.Polimago.Testing;
using TeachBench.Base.Attributes;
using TeachBench.Base.PropertyEditors;
using TeachBench.ImageProcessors.Core.Views;

namespace TeachBench.PolimagoCR.ViewModels
{
    /// <summary>
    /// ViewModel of TestResultBase; used in PropertyPads only.
    /// </summary>
    public abstract class TestResultPropertiesViewModelBase : PolimagoObjectViewModelBase
    {
        #region constructor
        /// <summary>
        /// Constructor.
        /// </summary>
        protected TestResultPropertiesViewModelBase(TestResultBase tr, bool wasLoaded) : base(tr)
        {
            // Both references point at the same object; the derived view models keep a second,
            // typed reference to it for their own members.
            TestResult = tr;
            // This flag is only carried through for the property pad; this class never reads it.
            WasLoaded = wasLoaded;
        }
        #endregion

        #region factories
        /// <summary>
        /// Static ctor.
        /// </summary>
        public static TestResultPropertiesViewModelBase FromTestResult(TestResultBase tr, bool wasLoaded)
        {
            // Classification is checked first; a type that is neither classification nor
            // regression yields null rather than an exception.
            if (tr is ClassificationTestResult)
                return new ClassificationTestResultPropertiesViewModel(tr as ClassificationTestResult, wasLoaded);
            
            // The regression view model gets the same flag, so both kinds show the same base
            // properties.
            if (tr is RegressionTestResult)
                return new RegressionTestResultPropertiesViewModel(tr as RegressionTestResult, wasLoaded);

            // Callers receive null for any other test result type, and null input also ends here.
            return null;
        }
        #endregion

        #region public property
        /// <summary>
        /// Get reference to wrapped object.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public TestResultBase TestResult { get; private set; }
        /// <summary>
        /// Get an indication wether the user is able to load the test result (i.e. does it have a file on the hard disk)
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public bool WasLoaded { get; private set; }
        /// <summary>
        /// Number of examples in the test sample.
        /// </summary>
        [LocalizedCategory("PolimagoCR_PropsCategory_TestResults")]
        [LocalizedDisplayName("PolimagoCR_PropsName_NumExamples")]
        [LocalizedDescription("PolimagoCR_PropsDesc_NumExamples")]
        public int NumExamples { get { return TestResult.NumExamples; } }
        /// <summary>
        /// Mean square error as sum over all dimensions.
        /// </summary>
        [LocalizedCategory("PolimagoCR_PropsCategory_TestResults")]
        [LocalizedDisplayName("PolimagoCR_PropsName_TotalMeanSqError")]
        [LocalizedDescription("PolimagoCR_PropsDesc_TotalMeanSqError")]
        public double TotalMeanSquareError { get { return TestResult.TotalMeanSquareError; } }
        /// <summary>
        /// Test Feature Resolution
        /// </summary>
        [LocalizedCategory("PolimagoCR_ClfProps_Category_LearnParams")]
        [LocalizedDisplayName("PolimagoCR_ClfProps_FeatureResolution")]
        [LocalizedDescription("PolimagoCR_ClfProps_FeatureResolution_Desc")]
        public int FeatureResolution { get { return TestResult.FeatureResolution; } }
        #endregion
    }
}
