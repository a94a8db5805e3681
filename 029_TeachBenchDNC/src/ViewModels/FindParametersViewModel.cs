/*
 * Holds the twelve search settings as bindable properties, seeded from SearchParameters.Default at
 * construction and exported through MEF. Each setter raises PropertyChanged through SetProperty,
 * and then ParameterChanged, only when the value actually differs, so listeners can react to edits
 * made in the view. GetFindParameters packs the current values into a new SearchParameters for a
 * search run. UpdateParameters and UpdateParametersSilent load values the other way: the first
 * goes through the setters with all notifications, the second writes the fields with none.
 */
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Mvvm;
using Stemmer.Cvb.Dnc.Search;
using System;
using System.ComponentModel.Composition;
using System.Windows.Input;

namespace TeachBench.DNC.ViewModels
{
    /// <summary>
    /// The Shared policy means every import of this view model within the container receives the
    /// same instance, so parameter edits made in one place are seen by all importers.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class FindParametersViewModel : BindableBase
    {
        #region Properties
        private double _hypothesesThreshold;
        public double HypothesesThreshold
        {
            get => _hypothesesThreshold;
            set
            {
                // SetProperty returns true only when the new value differs from the stored one, so
                // ParameterChanged is skipped when a binding writes back an unchanged value.
                if (SetProperty(ref _hypothesesThreshold, value))
                {
                    ParameterChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        private int _derivativePatchSize;
        public int DerivativePatchSize
        {
            get => _derivativePatchSize;
            set
            {
                if (SetProperty(ref _derivativePatchSize, value))
                {
                    ParameterChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        private double _indifferentRadius;
        public double IndifferentRadius
        {
            get => _indifferentRadius;
            set
            {
                if (SetProperty(ref _indifferentRadius, value))
                {
                    ParameterChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        private int _partsToFind;
        public int PartsToFind
        {
            get => _partsToFind;
            set
            {
                if (SetProperty(ref _partsToFind, value))
                {
                    ParameterChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }
        private bool _rawResultsOnly;
        public bool RawResultsOnly
        {
            get => _rawResultsOnly;
            set
            {
                if (SetProperty(ref _rawResultsOnly, value))
                {
                    ParameterChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }
        private int _icpShrink;
        public int ICPShrink
        {
            get => _icpShrink;
            set
            {
                if (SetProperty(ref _icpShrink, value))
                {
                    ParameterChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }
        private int _icpMaxIterations;
        public int ICPMaxIterations
        {
            get => _icpMaxIterations;
            set
            {
                if (SetProperty(ref _icpMaxIterations, value))
                {
                    ParameterChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }
        private double _precisionThreshold;
        public double PrecisionThreshold
        {
            get => _precisionThreshold;
            set
            {
                if (SetProperty(ref _precisionThreshold, value))
                {
                    ParameterChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }
        private double _minCoverage;
        public double MinCoverage
        {
            get => _minCoverage;
            set
            {
                if (SetProperty(ref _minCoverage, value))
                {
                    ParameterChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }
        private double _maxOcclusion;
        public double MaxOcclusion
        {
            get => _maxOcclusion;
            set
            {
                if (SetProperty(ref _maxOcclusion, value))
                {
                    ParameterChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }
        private double _maxInconsistency;
        public double MaxInconsistency
        {
            get => _maxInconsistency;
            set
            {
                if (SetProperty(ref _maxInconsistency, value))
                {
                    ParameterChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }
        private double _minScore;
        public double MinScore
        {
            get => _minScore;
            set
            {
                if (SetProperty(ref _minScore, value))
                {
                    ParameterChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }
        #endregion

        /// <summary>
        /// Raised once per changed property, so a reset or UpdateParameters call that changes
        /// several values fires it several times in a row.
        /// </summary>
        public event EventHandler ParameterChanged;

        public ICommand ResetToDefaultCommand { get; }
        public FindParametersViewModel()
        {
            // The reset goes through UpdateParameters rather than the silent variant, so both the
            // bound view and ParameterChanged subscribers see the restored defaults.
            ResetToDefaultCommand = new DelegateCommand(() => ResetToDefault());
            // No handler can be attached yet during construction, so the ParameterChanged
            // invocations triggered here do nothing.
            UpdateParameters(SearchParameters.Default);
        }

        /// <summary>
        /// Builds a fresh object on each call, so later edits to this view model do not alter a
        /// SearchParameters already handed to a search.
        /// </summary>
        public SearchParameters GetFindParameters()
        {
            return new SearchParameters()
            {
                HypothesesThreshold = HypothesesThreshold,
                DerivativePatchSize = DerivativePatchSize,
                IndifferentRadius = IndifferentRadius,
                PartsToFind = PartsToFind,
                RawResultsOnly = RawResultsOnly,
                ICPShrink = ICPShrink,
                ICPMaxIterations = ICPMaxIterations,
                PrecisionThreshold = PrecisionThreshold,
                MinCoverage = MinCoverage,
                MaxOcclusion = MaxOcclusion,
                MaxInconsistency = MaxInconsistency,
                MinScore = MinScore
            };
        }

        private void ResetToDefault()
        {
            UpdateParameters(SearchParameters.Default);
        }

        /// <summary>
        /// Assigns through the public setters, so each differing value raises PropertyChanged and
        /// ParameterChanged, and equal values stay silent. For example, if only MinScore differs
        /// from the current state, ParameterChanged fires exactly once.
        /// </summary>
        private void UpdateParameters(SearchParameters parameters)
        {
            HypothesesThreshold = parameters.HypothesesThreshold;
            DerivativePatchSize = parameters.DerivativePatchSize;
            IndifferentRadius = parameters.IndifferentRadius;
            PartsToFind = parameters.PartsToFind;
            RawResultsOnly = parameters.RawResultsOnly;
            ICPShrink = parameters.ICPShrink;
            ICPMaxIterations = parameters.ICPMaxIterations;
            PrecisionThreshold = parameters.PrecisionThreshold;
            MinCoverage = parameters.MinCoverage;
            MaxOcclusion = parameters.MaxOcclusion;
            MaxInconsistency = parameters.MaxInconsistency;
            MinScore = parameters.MinScore;
        }

        /// <summary>
        /// Bypasses SetProperty by writing the backing fields directly. Neither PropertyChanged nor
        /// ParameterChanged is raised, so bindings are not told of the new values.
        /// </summary>
        internal void UpdateParametersSilent(SearchParameters parameters)
        {
            _hypothesesThreshold = parameters.HypothesesThreshold;
            _derivativePatchSize = parameters.DerivativePatchSize;
            _indifferentRadius = parameters.IndifferentRadius;
            _partsToFind = parameters.PartsToFind;
            _rawResultsOnly = parameters.RawResultsOnly;
            _icpShrink = parameters.ICPShrink;
            _icpMaxIterations = parameters.ICPMaxIterations;
            _precisionThreshold = parameters.PrecisionThreshold;
            _minCoverage = parameters.MinCoverage;
            _maxOcclusion = parameters.MaxOcclusion;
            _maxInconsistency = parameters.MaxInconsistency;
            _minScore = parameters.MinScore;
        }
    }
}
