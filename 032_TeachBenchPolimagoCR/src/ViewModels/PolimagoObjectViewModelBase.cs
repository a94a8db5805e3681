using Microsoft.Practices.Prism.Mvvm;
using Stemmer.Cvb;
using Stemmer.Cvb.Polimago;
using TeachBench.Base;
using TeachBench.Base.Attributes;
using TeachBench.Base.PropertyAdaptors;

namespace TeachBench.PolimagoCR.ViewModels
{
	///<summary>
	/// <c>ViewModel</c> zur Darstellung der gemeinsamen Eigenschaften von <see cref="PolimagoClassifier">Polimago-Klassifikatoren</see> und <see cref="PolimagoCombination">Polimago-Kombinationen</see>.
	///</summary>
	public abstract class PolimagoObjectViewModelBase : BindableBase
	{
		///<summary>
		///Gibt die zugrunde liegenden Polimago-Klassifikator- oder -Kombinationsdaten zurück.
		///</summary>
		protected PolimagoFactoryCreatedObject FactoryCreatedObject { get; private set; }

		///<summary>
		///Initialisiert eine neue Instanz von <see cref="PolimagoObjectViewModelBase"/>.
		///</summary>
		///<param name="obj">Zugrunde liegenden Polimago-Klassifikator- oder -Kombinationsdaten.</param>
		protected PolimagoObjectViewModelBase(PolimagoFactoryCreatedObject obj)
		{
			// Every property reads through this object on each access, so the grid always shows
			// the current values and none are cached here.
			this.FactoryCreatedObject = obj;
		}

		///<summary>
		///Gibt den Lambda-Wert des Polimago-Klassifikators oder der -Kombination zurück.
		///</summary>
		[LocalizedCategory("PolimagoCR_ClfProps_Category_LearnParams")]
		[LocalizedDisplayName("PolimagoCR_ClfProps_Lambda")]
		[LocalizedDescription("PolimagoCR_ClfProps_Lambda_Desc")]
		public double Lambda => this.FactoryCreatedObject.Lambda;

		///<summary>
		///Gibt die Vorverarbeitung des Polimago-Klassifikators oder der -Kombination zurück.
		///</summary>
		[LocalizedCategory("PolimagoCR_ClfProps_Category_LearnParams")]
		[LocalizedDisplayName("PolimagoCR_ClfProps_Preprocessing")]
		[LocalizedDescription("PolimagoCR_ClfProps_Preprocessing_Desc")]
		public string Preprocessing => this.FactoryCreatedObject.Preprocessing;

		///<summary>
		///Gibt die Interpolationsmethode des Polimago-Klassifikators oder der -Kombination zurück.
		///</summary>
		[LocalizedCategory("PolimagoCR_ClfProps_Category_LearnParams")]
		[LocalizedDisplayName("PolimagoCR_ClfProps_Interpolation")]
		[LocalizedDescription("PolimagoCR_ClfProps_Interpolation_Desc")]
		public InterpolationType Interpolation => this.FactoryCreatedObject.Interpolation;

		///<summary>
		///Gibt den Feature-Window-Bereich des Polimago-Klassifikators oder der -Kombination zurück.
		///</summary>
		[LocalizedCategory("PolimagoCR_ClfProps_Category_Dimensions")]
		[LocalizedDisplayName("PolimagoCR_ClfProps_FeatureWindowExtent")]
		[LocalizedDescription("PolimagoCR_ClfProps_FeatureWindowExtent_Desc")]
		[Xceed.Wpf.Toolkit.PropertyGrid.Attributes.ExpandableObject]
		public RectReadOnlyAdaptor FeatureWindow => new RectReadOnlyAdaptor(this.FactoryCreatedObject.FeatureWindowExtent);

		///<summary>
		///Gibt die Anzahl der Bildebenen des Polimago-Klassifikators oder der -Kombination zurück.
		///</summary>
		[LocalizedCategory("PolimagoCR_ClfProps_Category_Dimensions")]
		[LocalizedDisplayName("PolimagoCR_ClfProps_ImagePlanes")]
		[LocalizedDescription("PolimagoCR_ClfProps_ImagePlanes_Desc")]
		public int NumImagePlanes => this.FactoryCreatedObject.ImagePlanes;

		///<summary>
		///Gibt die Retinagröße des Polimago-Klassifikators oder der -Kombination zurück.
		///</summary>
		[LocalizedCategory("PolimagoCR_ClfProps_Category_Dimensions")]
		[LocalizedDisplayName("PolimagoCR_ClfProps_RetinaSize")]
		[LocalizedDescription("PolimagoCR_ClfProps_RetinaSize_Desc")]
		public Size2D RetinaSize => this.FactoryCreatedObject.RetinaSize;

		///<summary>
		///Gibt die Retina-Korrektur des Polimago-Klassifikators oder der -Kombination zurück.
		///</summary>
		[LocalizedCategory("PolimagoCR_ClfProps_Category_Dimensions")]
		[LocalizedDisplayName("PolimagoCR_ClfProps_RetinaFactor")]
		[LocalizedDescription("PolimagoCR_ClfProps_RetinaFactor_Desc")]
		public Point2Dd RetinaFactor => this.FactoryCreatedObject.Correction;
	}
}
