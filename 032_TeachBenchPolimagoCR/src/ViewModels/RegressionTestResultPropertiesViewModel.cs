using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using Microsoft.Practices.Prism.Mvvm;
using Stemmer.Cvb;
using Stemmer.Cvb.Polimago;
using Stemmer.Cvb.Polimago.Training;
using Stemmer.Cvb.Polimago.Testing;
using Stemmer.Cvb.Runtime.Methods;
using TeachBench.Base.Attributes;

namespace TeachBench.PolimagoCR.ViewModels
{
    /// <summary>
    /// ViewModel of the RegressionTestResult class; used in PropertyPads only.
    /// </summary>
    public class RegressionTestResultPropertiesViewModel : TestResultPropertiesViewModelBase
    {
        #region public properties
        /// <summary>
        /// Get reference to wrapped object.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public RegressionTestResult TestResultEx { get; private set; }
        #endregion

        #region constructor
        /// <summary>
        /// Constructor.
        /// </summary>
        public RegressionTestResultPropertiesViewModel(RegressionTestResult tr, bool wasLoaded) : base(tr, wasLoaded)
        {
            // This view model adds no visible properties of its own; the base ones describe the
            // regression result.
            TestResultEx = tr;
        }
        #endregion
    }
}
