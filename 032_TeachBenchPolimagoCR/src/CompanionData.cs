/*
 * Holds a serializable snapshot of the Polimago character recognition settings. The constructor
 * copies them out of the settings container registered as "Teach.PolimagoCR", and Apply writes the
 * same five values back into that container. The two methods map the same fields in both
 * directions, so a property added on one side must also be added on the other and get its own
 * required data member.
 */
using Microsoft.Practices.ServiceLocation;
using System;
using System.Runtime.Serialization;
using TeachBench.Base;

namespace TeachBench.PolimagoCR
{
	[Serializable]
	[DataContract(Namespace="CompanionData")]
	public class CompanionData: ICompanionData
	{
		#region Constructor + Public interface
		internal CompanionData()
		{
			SettingsContainer container = ServiceLocator.Current.GetInstance<ISettingsContainer>("Teach.PolimagoCR") as SettingsContainer;

			ClassifierUsage = container.ClassifierUsage;
			FeatureResolution = container.FeatureResolution;
			Interpolate = container.Interpolate;
			Preprocessing = container.PreprocessingCode;
			RegularizationParameter = container.Lambda;
		}

		public void Apply()
		{
			// The lookup uses "as", so if the registered container is not a SettingsContainer the
			// result is null and Apply quietly does nothing.
			SettingsContainer container = ServiceLocator.Current.GetInstance<ISettingsContainer>("Teach.PolimagoCR") as SettingsContainer;

			if (container == null)
				return;

			container.ClassifierUsage = ClassifierUsage;
			container.FeatureResolution = FeatureResolution;
			container.Interpolate = Interpolate;
			container.PreprocessingCode = Preprocessing;
			container.Lambda = RegularizationParameter;
		}
		#endregion

		#region Properties
		/// <summary>
		/// Every member is marked IsRequired, so data missing any of these names fails to
		/// deserialize instead of falling back to a default value.
		/// </summary>
		[DataMember(IsRequired=true, Name="ClassifierUsage")]
		public SettableClassifierUsage ClassifierUsage
		{
			get;
			private set;
		}

		[DataMember(IsRequired=true, Name="FeatureResolution")]
		public int FeatureResolution
		{
			get;
			private set;
		}

		[DataMember(IsRequired=true, Name="Interpolate")]
		public bool Interpolate
		{
			get;
			private set;
		}

		[DataMember(IsRequired=true, Name="Preprocessing")]
		public string Preprocessing
		{
			get;
			private set;
		}

		/// <summary>
		/// Written back to the container's Lambda property.
		/// </summary>
		[DataMember(IsRequired=true, Name="RegularizationParameter")]
		public double RegularizationParameter
		{
			get;
			private set;
		}
		#endregion
	}
}
