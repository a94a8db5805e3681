/*
 * Captures the current find parameters as a serializable snapshot and can push them back later.
 * The constructor reads twelve values from the FindParametersViewModel obtained through the
 * service locator. Apply builds a SearchParameters from the same twelve values and hands it to
 * UpdateParametersSilent. Project returns a fresh instance from GetGetcompanionData, so each call
 * snapshots the view model as it is at that moment.
 */
using System;
using System.Runtime.Serialization;
using TeachBench.Base;
using TeachBench.DNC.ViewModels;
using Microsoft.Practices.ServiceLocation;
using Stemmer.Cvb.Dnc.Search;

namespace TeachBench.DNC
{
    /// <summary>
    /// DataContractSerializer does not run constructors, so a deserialized instance gets its values
    /// only from the stored members and never from the view model.
    /// </summary>
    [DataContract( Namespace = "CompanionData")]
    [Serializable]
    class CompanionData : ICompanionData
    {
        /// <summary>
        /// Every stored property is copied into the new SearchParameters, so a property added here
        /// must also be added to this initializer and to the constructor.
        /// </summary>
        public void Apply()
        {
            var viewModel = ServiceLocator.Current.GetInstance<FindParametersViewModel>();
            viewModel.UpdateParametersSilent(new SearchParameters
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
                MinScore = MinScore,
            });
        }

        internal CompanionData()
        {
            var viewModel = ServiceLocator.Current.GetInstance<FindParametersViewModel>();
            var parameters = viewModel.GetFindParameters();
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
        /// IsRequired on each member makes deserialization fail when any of the twelve values is
        /// missing from the stored data.
        /// </summary>
        [DataMember( IsRequired = true )]
        public double HypothesesThreshold { get; set; }

        [DataMember( IsRequired = true )]
        public int DerivativePatchSize { get; set; }

        [DataMember( IsRequired = true )]
        public double IndifferentRadius { get; set; }

        [DataMember( IsRequired = true )]
        public int PartsToFind { get; set; }

        [DataMember( IsRequired = true )]
        public bool RawResultsOnly { get; set; }

        [DataMember( IsRequired = true )]
        public int ICPShrink { get; set; }

        [DataMember( IsRequired = true )]
        public int ICPMaxIterations { get; set; }

        [DataMember( IsRequired = true )]
        public double PrecisionThreshold { get; set; }

        [DataMember( IsRequired = true )]
        public double MinCoverage { get; set; }

        [DataMember( IsRequired = true )]
        public double MaxOcclusion { get; set; }

        [DataMember( IsRequired = true )]
        public double MaxInconsistency { get; set; }

        [DataMember( IsRequired = true )]
        public double MinScore { get; set; }
    }
}
