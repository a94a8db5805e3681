/*
 * Holds four learning settings of the "Teach.Minos" settings container in a serializable data
 * contract. The constructor copies the container's current values in, and Apply resolves the
 * container again to write the stored values back.
 */
namespace TeachBench.Minos {
    using System;
    using System.Runtime.Serialization;

    using Microsoft.Practices.ServiceLocation;

    using TeachBench.Base;

    [Serializable]
    [DataContract(Namespace = "CompanionData")]
    public class CompanionData : ICompanionData {
        internal CompanionData() {
            var s = ServiceLocator.Current.GetInstance<ISettingsContainer>("Teach.Minos") as SettingsContainer;
            this.IndifferenceRadius = s.LearningIndifferenceRadius;
            this.MinimumFeatureCount = s.LearningMinPairFeatures;
            this.MinimumFeatureQuality = s.LearningMinQuality;
            this.NegativesDensity = s.LearningNegativesDensity;
        }

        /// <summary>
        /// IsRequired makes deserialization fail when this member is missing from the data, and the
        /// other three members work the same way.
        /// </summary>
        [DataMember(Name = "IndifferenceRadius", IsRequired = true)]
        public int IndifferenceRadius { get; private set; }

        [DataMember(Name = "MinimumFeatureCount", IsRequired = true)]
        public int MinimumFeatureCount { get; private set; }

        [DataMember(Name = "MinimumFeatureQuality", IsRequired = true)]
        public int MinimumFeatureQuality { get; private set; }

        [DataMember(Name = "NegativesDensity", IsRequired = true)]
        public double NegativesDensity { get; private set; }

        /// <summary>
        /// Looks the container up again instead of keeping a reference, so the values go to
        /// whatever instance the locator returns now. If that is not a SettingsContainer, nothing
        /// changes.
        /// </summary>
        public void Apply() {
            var s = ServiceLocator.Current.GetInstance<ISettingsContainer>("Teach.Minos") as SettingsContainer;
            if (s == null)
                return;

            s.LearningIndifferenceRadius = this.IndifferenceRadius;
            s.LearningMinPairFeatures = this.MinimumFeatureCount;
            s.LearningMinQuality = this.MinimumFeatureQuality;
            s.LearningNegativesDensity = this.NegativesDensity;
        }
    }
}
