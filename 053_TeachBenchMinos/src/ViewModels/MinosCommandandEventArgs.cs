using Stemmer.Cvb;
using Stemmer.Cvb.Minos;
using System;
using TeachBench.Base;

namespace TeachBench.Minos.ViewModels
{
    /// <summary>
    /// Event arguments for model update event.
    /// </summary>
    public class ModelUpdatedEventArgs : EventArgs
    {
        /// <summary>
        /// Standard constructor.
        /// </summary>
        /// <param name="mi">Handle of updated model.</param>
        public ModelUpdatedEventArgs(TrainingSet.ModelInfo mi)
        {
            Model = mi;
        }

        /// <summary>
        /// Gets handle of updated model.
        /// </summary>
        public TrainingSet.ModelInfo Model { get; private set; }
    }

    /// <summary>
    /// Event arguments for AddToTrainingSet command.
    /// </summary>
    public class AddToTrainingSetExecutedEventArgs : EventArgs
    {
        /// <summary>
        /// Standard constructor.
        /// </summary>
        /// <param name="img">Target training set image handle.</param>
        public AddToTrainingSetExecutedEventArgs(TrainingSet.ImageInfo img)
        {
            Image = img;
        }

        /// <summary>
        /// Gets the target training set image handle.
        /// </summary>
        public TrainingSet.ImageInfo Image { get; private set; }
    }

    /// <summary>
    /// Provides parameters for the DiscardCandidate command.
    /// </summary>
    public class DiscardCandidateParameters
    {
        /// <summary>
        /// Standard constructor.
        /// </summary>
        /// <param name="img">Training set image matching the candidate.</param>
        /// <param name="cand">Candidate match.</param>
        public DiscardCandidateParameters(TrainingSet.ImageInfo img, SearchResult cand)
        {
            Image = img;
            Candidate = cand;
        }

        /// <summary>
        /// Gets the training set image matching the candidate.
        /// </summary>
        public TrainingSet.ImageInfo Image { get; private set; }
        /// <summary>
        /// Gets the candidate.
        /// </summary>
        public SearchResult Candidate { get; private set; }
    }

    /// <summary>
    /// Provides parameters for the AddInstance command.
    /// </summary>
    public class AddInstanceParameters
    {
        /// <summary>
        /// Standard constructor using RP_EXCLUSIVE.
        /// </summary>
        /// <param name="img">Target image handle.</param>
        /// <param name="name">Model name.</param>
        /// <param name="position">Reference position.</param>
        public AddInstanceParameters(TrainingSet.ImageInfo img, string name, Point2Dd position)
            : this(img, name, position, ReportingPolicy.RP_Exclusive)
        {
        }

        /// <summary>
        /// Standard constructor.
        /// </summary>
        /// <param name="img">Target image handle.</param>
        /// <param name="name">Model name.</param>
        /// <param name="position">Reference position.</param>
        /// <param name="reportingPolicy">Instance creation reporting policy.</param>
        public AddInstanceParameters(TrainingSet.ImageInfo img, string name, Point2Dd position, ReportingPolicy reportingPolicy)
        {
            Image = img;
            ModelName = name;
            Position = position;
            ReportingPolicy = reportingPolicy;
        }

        /// <summary>
        /// Gets the image the instances is in.
        /// </summary>
        public TrainingSet.ImageInfo Image { get; private set; }
        /// <summary>
        /// Gets the name of the model of the instance.
        /// </summary>
        public string ModelName { get; private set; }
        /// <summary>
        /// Gets the position of the instance.
        /// </summary>
        public Point2Dd Position { get; private set; }
        /// <summary>
        /// Gets the reporting policy for the instance.
        /// </summary>
        public ReportingPolicy ReportingPolicy { get; private set; }
    }
}
