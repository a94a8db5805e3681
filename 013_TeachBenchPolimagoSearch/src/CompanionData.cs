/*
 * Captures the Polimago search settings from the shared settings container into a
 * DataContract-serializable object and writes them back later. The constructor copies each setting
 * into a data member; Apply copies every member back into the same container. Several members are
 * stored under different names from their settings, such as Lambda as RegularizationParameter and
 * FeatureResolutionRest as FeatureResolutionStep3AndHigher, so both methods must be changed
 * together when a setting is added.
 */
using System.Runtime.Serialization;
using TeachBench.Base;
using Stemmer.Cvb.Polimago;
using Microsoft.Practices.ServiceLocation;

namespace TeachBench.PolimagoSearch
{
    /// <summary>
    /// Implement the <see cref="ICompanionData"/>-interface used to transfer
    /// project data.
    /// </summary>
    [System.Serializable]
    [DataContract(Namespace = "CompanionData")]
    public class CompanionData : ICompanionData
    {
        #region construction

        /// <summary>
        /// Creates a new instance of the <see cref="CompanionData"/> class without setting the ImageData
        /// </summary>
        internal CompanionData()
        {
            // The lookup key is the same string as PolimagoSearchModule.Name and the key used in
            // Apply, so both methods read and write one container.
            var settings = ServiceLocator.Current.GetInstance<ISettingsContainer>("Teach.PolimagoSearch") as SettingsContainer;

            ExtractionRadius = settings.ExtractionRadius;
            FeatureResolutionStep1And2 = settings.FeatureResolutionStep1And2;
            FeatureResolutionStep3AndHigher = settings.FeatureResolutionRest;
            Invariances = settings.Invariances;
            NumClassifiers = settings.NumClassificationSteps;
            Preprocessing = settings.PreprocessingCode;
            RegularizationParameter = settings.Lambda;
            SampleSize = settings.SampleSize;
            RotationMin = settings.MinAngle;
            RotationMax = settings.MaxAngle;
            ScaleFactorMin = settings.MinScale;
            ScaleFactorMax = settings.MaxScale;
            SingularValueMin = settings.MinSv;
            SingularValueMax = settings.MaxSv;
        }

        #endregion construction

        /// <summary>
        /// Writes the captured values back into the container, for example after the object has
        /// been deserialized from a project.
        /// </summary>
        public void Apply()
        {
            var settings = ServiceLocator.Current.GetInstance<ISettingsContainer>("Teach.PolimagoSearch") as SettingsContainer;

            // Without a container, nothing is written and the call returns without an error.
            if (settings == null) return;

            settings.ExtractionRadius = ExtractionRadius;
            settings.FeatureResolutionStep1And2 = FeatureResolutionStep1And2;
            settings.FeatureResolutionRest = FeatureResolutionStep3AndHigher;
            settings.Invariances = Invariances;
            settings.NumClassificationSteps = NumClassifiers;
            settings.PreprocessingCode = Preprocessing;
            settings.Lambda = RegularizationParameter;
            settings.SampleSize = SampleSize;
            // Each minimum is set again after its maximum: the setters keep Min <= Max, so a range
            // above the current one would otherwise keep the old maximum as its minimum.
            settings.MinAngle = RotationMin;
            settings.MaxAngle = RotationMax;
            settings.MinAngle = RotationMin;
            settings.MinScale = ScaleFactorMin;
            settings.MaxScale = ScaleFactorMax;
            settings.MinScale = ScaleFactorMin;
            settings.MinSv = SingularValueMin;
            settings.MaxSv = SingularValueMax;
            settings.MinSv = SingularValueMin;
        }


        #region DataMemberProperties

        /// <summary>
        /// Every member has IsRequired set, so the DataContract serializer rejects data missing any
        /// of them; the Name values fix the stored element names, so a property can be renamed
        /// without breaking existing data.
        /// </summary>
        [DataMember(IsRequired = true, Name = "ExtractionRadius")]
        public double ExtractionRadius { get; private set; }

        [DataMember(IsRequired = true, Name = "FeatureResolutionStep1And2")]
        public int FeatureResolutionStep1And2 { get; private set; }
        
        /// <summary>
        /// Read from and written to the container's FeatureResolutionRest setting.
        /// </summary>
        [DataMember(IsRequired = true, Name = "FeatureResolutionStep3AndHigher")]
        public int FeatureResolutionStep3AndHigher { get; private set; }
        
        [DataMember(IsRequired = true, Name = "Invariances")]
        public InvarianceType Invariances { get; private set; }
        
        /// <summary>
        /// Read from and written to NumClassificationSteps.
        /// </summary>
        [DataMember(IsRequired = true, Name = "NumClassifiers")]
        public int NumClassifiers { get; private set; }
        
        [DataMember(IsRequired = true, Name = "Preprocessing")]
        public string Preprocessing { get; private set; }
        
        /// <summary>
        /// Read from and written to the container's Lambda setting.
        /// </summary>
        [DataMember(IsRequired = true, Name = "RegularizationParameter")]
        public double RegularizationParameter { get; private set; }

        /// <summary>
        /// The rotation, scale and singular-value ranges are restored by Apply in the min, max, min
        /// order shown there.
        /// </summary>
        [DataMember(IsRequired = true, Name = "RotationMin")]
        public double RotationMin { get; private set; }

        [DataMember(IsRequired = true, Name = "RotationMax")]
        public double RotationMax { get; private set; }

        [DataMember(IsRequired = true, Name = "SampleSize")]
        public int SampleSize { get; private set; }

        [DataMember(IsRequired = true, Name = "ScaleFactorMin")]
        public double ScaleFactorMin { get; private set; }

        [DataMember(IsRequired = true, Name = "ScaleFactorMax")]
        public double ScaleFactorMax { get; private set; }

        [DataMember(IsRequired = true, Name = "SingularValueMin")]
        public double SingularValueMin { get; private set; }

        [DataMember(IsRequired = true, Name = "SingularValueMax")]
        public double SingularValueMax { get; private set; }
        #endregion DateMemberProperties
    }
}
