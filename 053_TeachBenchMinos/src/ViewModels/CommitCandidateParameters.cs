using System;

using Stemmer.Cvb;
using static Stemmer.Cvb.Minos.TrainingSet;
using Stemmer.Cvb.Minos;

using TeachBench.Base;

namespace TeachBench.Minos.ViewModels
{
    /// <summary>
    /// Parameters for adding/commiting a search candidate as an instance
    /// into the training set.
    /// </summary>
    public class CommitCandidateParameters : DiscardCandidateParameters
    {
        /// <summary>
        /// Gets the policy how to report potential issues.
        /// </summary>
        public ReportingPolicy ReportingPolicy { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="CommitCandidateParameters"/> class.
        /// </summary>
        /// <param name="img">image.</param>
        /// <param name="res">search result.</param>
        public CommitCandidateParameters(ImageInfo img, SearchResult res)
            : this(img, res, ReportingPolicy.Default)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CommitCandidateParameters"/> class.
        /// </summary>
        /// <param name="img">image.</param>
        /// <param name="res">search result.</param>
        /// <param name="reportingPolicy">reporting policy.</param>
        public CommitCandidateParameters(ImageInfo img, SearchResult res, ReportingPolicy reportingPolicy)
            : base(img, res)
        {
            // The policy is kept here so that the conversion below can hand it on unchanged; the
            // two-argument constructor always passes ReportingPolicy.Default.
            ReportingPolicy = reportingPolicy;
        }

        /// <summary>
        /// Convert to an instance of <see cref="AddInstanceParameters"/>
        /// </summary>
        /// <returns>Parameters for an AddInstance command</returns>
        public AddInstanceParameters ToAddInstanceParameters()
        {
            // Image and candidate come from the base class, and the candidate's name and position
            // become the new instance's class name and location. The result carries no reference
            // back to this object, so later changes here do not reach it.
            AddInstanceParameters param = new AddInstanceParameters(Image, Candidate.Name, Candidate.Position, ReportingPolicy);
            return param;
        }
    }
}
