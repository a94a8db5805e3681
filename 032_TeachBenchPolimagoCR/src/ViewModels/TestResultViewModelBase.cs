using Microsoft.Practices.Prism.Mvvm;
using Stemmer.Cvb.Collections.Generic;
using Stemmer.Cvb.Polimago.Testing;

namespace TeachBench.PolimagoCR.ViewModels
{
    /// <summary>
    /// ViewModelBase of TestResultViewModelBase.
    /// </summary>
    public abstract class TestResultViewModelBase : BindableBase
    {
        #region private members
        /// <summary>
        /// The backing field is needed so that SetProperty can raise change notification for
        /// TestResultProperties.
        /// </summary>
        private TestResultPropertiesViewModelBase _trProps;
        #endregion

        #region constructor
        /// <summary>
        /// Constructor.
        /// </summary>
        protected TestResultViewModelBase(SilViewModel svm)
        {
            Parent = svm;
            // The property view model may be null when the parent's test result is of neither
            // supported type.
            TestResultProperties = TestResultPropertiesViewModelBase.FromTestResult(svm.TestResult, svm.TestResultWasLoaded);
        }
        #endregion

        #region factories
        /// <summary>
        /// Static ctor.
        /// </summary>
        public static TestResultViewModelBase FromSilViewModel(SilViewModel svm)
        {
            // Dispatch goes by the runtime type of the parent's result; the constructors used
            // below assume a matching type.
            if (svm.TestResult is ClassificationTestResult)
                return new ClassificationTestResultViewModel(svm); 
            if (svm.TestResult is RegressionTestResult)
                return new RegressionTestResultViewModel(svm);

            // Null means there is no screen for this kind of result, and callers have to handle
            // that.
            return null;
        }
        #endregion

        #region public properties
        /// <summary>
        /// Get reference to the parent.
        /// </summary>
        /// <remarks>
        /// Contains all the rest (ViewModels) needed.
        /// </remarks>
        public SilViewModel Parent { get; private set; }
        /// <summary>
        /// Provides access to the "TestResult" properties (for use in PropertyPads).
        /// </summary>
        public TestResultPropertiesViewModelBase TestResultProperties {
            get { return _trProps; }
            // The setter is private, so the properties object is only replaced from inside this
            // class.
            private set { SetProperty(ref _trProps, value); }
        }
        #endregion
    }
}
