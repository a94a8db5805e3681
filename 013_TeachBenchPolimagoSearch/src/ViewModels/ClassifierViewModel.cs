/*
 * Presents a Polimago search predictor as read-only properties for a property grid. Every getter
 * reads straight from the wrapped predictor each time it is called, so the values follow the
 * predictor's current state and nothing is cached. Localized attributes give each property its
 * category, display name and description. The range properties are wrapped in adaptors that show
 * NaN for both ends when the predictor's invariance type does not use that range.
 */
using Attr = TeachBench.Base.Attributes;
using TeachBench.Base.PropertyAdaptors;
using Xceed.Wpf.Toolkit.PropertyGrid.Attributes;
using Microsoft.Practices.Prism.Mvvm;
using CMinos = Stemmer.Cvb.Minos;
using PM = Stemmer.Cvb.Polimago;
using System.ComponentModel;

namespace TeachBench.PolimagoSearch.ViewModels {
    /// <summary>
    /// The class derives from BindableBase but never raises a change notification itself. None of
    /// its properties has a setter.
    /// </summary>
    public class ClassifierViewModel : BindableBase {
        /// <summary>
        /// The predictor is stored without a null check. Every getter except Classifier
        /// dereferences it, so a null predictor fails on the first property read.
        /// </summary>
        public ClassifierViewModel(PM.SearchPredictor clf) {
            Classifier = clf;
        }

        /// <summary>
        /// Browsable(false) keeps the raw predictor out of the property grid while code can still
        /// reach it.
        /// </summary>
        [Browsable(false)]
        public PM.SearchPredictor Classifier { get; private set; }

        [Attr.LocalizedCategory("PolimagoSearchClf_Description")]
        [Attr.LocalizedDisplayName("PolimagoSearchClf_FileName")]
        [Attr.LocalizedDescription("PolimagoSearchClf_FileNameDescription")]        
        public string FileName {
            // Returns the predictor's file name as reported, without any formatting.
            get { return Classifier.FileName; }
        }

        [Attr.LocalizedCategory("PolimagoSearchClf_Props_Category_Dimensions")]
        [Attr.LocalizedDisplayName("PolimagoSearchClf_Extent")]
        [Attr.LocalizedDescription("PolimagoSearchClf_ExtentDescription")]
        [ExpandableObject]
        public RectReadOnlyAdaptor Extent {
            // Each read builds a fresh adaptor around the feature window extent. ExpandableObject
            // lets the grid unfold its fields.
            get { return new RectReadOnlyAdaptor(Classifier.FeatureWindowExtent); }
        }

        [Attr.LocalizedCategory("PolimagoSearchClf_Props_Category_Dimensions")]
        [Attr.LocalizedDisplayName("PolimagoSearch_ClfProps_ImagePlanes")]
        [Attr.LocalizedDescription("PolimagoSearch_ClfProps_ImagePlanes_Desc")]
        public int ImagePlanes {
            get { return Classifier.ImagePlanes; }
        }

        [Attr.LocalizedCategory("PolimagoSearchSettingsCategory_Learning")]
        [Attr.LocalizedDisplayName("PolimagoSearch_ClfProps_Preprocessing")]
        [Attr.LocalizedDescription("PolimagoSearch_ClfProps_Preprocessing_Desc")]
        public string Preprocessing {
            get { return Classifier.Preprocessing; }
        }

        [Attr.LocalizedCategory("PolimagoSearchSettingsCategory_Learning")]
        [Attr.LocalizedDisplayName("PolimagoSearch_ClfProps_Lambda")]
        [Attr.LocalizedDescription("PolimagoSearch_ClfProps_Lambda_Desc")]
        public double Lambda {
            get { return Classifier.Lambda; }
        }

        [Attr.LocalizedCategory("PolimagoSearchSettingsCategory_Learning")]
        [Attr.LocalizedDisplayName("PolimagoSearch_ClfProps_Interpolation")]
        [Attr.LocalizedDescription("PolimagoSearch_ClfProps_Interpolation_Desc")]
        public PM.InterpolationType Interpolation {
            get { return Classifier.Interpolation; }
        }

        [Attr.LocalizedCategory("PolimagoSearchSettingsCategory_Learning")]
        [Attr.LocalizedDisplayName("PolimagoSearchSettingsName_NumClassificationSteps")]
        [Attr.LocalizedDescription("PolimagoSearchSettingsDescription_NumClassificationSteps")]
        public int NumClassificationSteps {
            get { return Classifier.NumClassificationSteps; }
        }

        [Attr.LocalizedCategory("PolimagoSearchSettingsCategory_Learning")]
        [Attr.LocalizedDisplayName("PolimagoSearchSettingsName_FeatureResolution12")]
        [Attr.LocalizedDescription("PolimagoSearchSettingsDescription_FeatureResolution")]
        public int FeatureResolutionStep1And2 {
            get { return Classifier.FeatureResolutionStep1And2; }
        }

        [Attr.LocalizedCategory("PolimagoSearchSettingsCategory_Learning")]
        [Attr.LocalizedDisplayName("PolimagoSearchSettingsName_FeatureResolutionRest")]
        [Attr.LocalizedDescription("PolimagoSearchSettingsDescription_FeatureResolution")]
        public int FeatureResolutionRest {
            get { return Classifier.FeatureResolutionRest; }
        }

        [Attr.LocalizedCategory("PolimagoSearchSettingsCategory_Learning")]
        [Attr.LocalizedDisplayName("PolimagoSearchSettingsName_SampleSize")]
        [Attr.LocalizedDescription("PolimagoSearchSettingsDescription_SampleSize")]
        public int SampleSize {
            get { return Classifier.SampleSize; }
        }

        [Attr.LocalizedCategory("PolimagoSearchSettingsCategory_Learning")]
        [Attr.LocalizedDisplayName("PolimagoSearchSettingsName_Invariances")]
        [Attr.LocalizedDescription("PolimagoSearchSettingsDescription_Invariances")]
        public PM.InvarianceType Invariances {
            get { return Classifier.Invariances; }
        }

        [Attr.LocalizedCategory("PolimagoSearchSettingsCategory_Learning")]
        [Attr.LocalizedDisplayName("PolimagoSearchSettingsName_RotationRange")]
        [Attr.LocalizedDescription("PolimagoSearchSettingsDescription_RotationRange")]
        [ExpandableObject]
        public ValueRangeReadOnlyAdaptor RotationRange {
            get {
                // Both ends are read in degrees before the invariance check decides whether to
                // show them.
                double min = Classifier.RotationRange.Min.Deg;
                double max = Classifier.RotationRange.Max.Deg;

                // Only RotationScale and Affine keep the numbers; every other invariance type
                // turns both ends into NaN. "F1" shows one decimal, so a range of -30 to 30
                // degrees displays as -30.0 and 30.0.
                switch (Classifier.Invariances) {
                    case PM.InvarianceType.RotationScale:
                    case PM.InvarianceType.Affine:
                        break;
                    default:
                        min = max = double.NaN;
                        break;
                }

                return new ValueRangeReadOnlyAdaptor(min, max, "F1");
            }
        }

        [Attr.LocalizedCategory("PolimagoSearchSettingsCategory_Learning")]
        [Attr.LocalizedDisplayName("PolimagoSearchSettingsName_ScaleRange")]
        [Attr.LocalizedDescription("PolimagoSearchSettingsDescription_ScaleRange")]
        [ExpandableObject]
        public ValueRangeReadOnlyAdaptor ScaleRange {
            get {
                double min = Classifier.ScaleRange.Min;
                double max = Classifier.ScaleRange.Max;

                // The scale range is shown only for RotationScale. With Affine or any other
                // invariance type, both ends become NaN.
                if (Classifier.Invariances != PM.InvarianceType.RotationScale) {
                    min = max = double.NaN;
                }

                return new ValueRangeReadOnlyAdaptor(min, max, "F3");
            }
        }

        [Attr.LocalizedCategory("PolimagoSearchSettingsCategory_Learning")]
        [Attr.LocalizedDisplayName("PolimagoSearchSettingsName_SingularValueRange")]
        [Attr.LocalizedDescription("PolimagoSearchSettingsDescription_SingularValueRange")]
        [ExpandableObject]
        public ValueRangeReadOnlyAdaptor SingularValueRange {
            get {
                double min = Classifier.ScaleRange.Min;
                double max = Classifier.ScaleRange.Max;

                // This range is shown only for Affine. RotationScale therefore fills ScaleRange
                // and leaves this one NaN, Affine does the reverse, and every other type leaves
                // both NaN.
                if (Classifier.Invariances != PM.InvarianceType.Affine) {
                    min = max = double.NaN;
                }

                return new ValueRangeReadOnlyAdaptor(min, max, "F3");
            }
        }

        [Attr.LocalizedCategory("PolimagoSearchSettingsCategory_Learning")]
        [Attr.LocalizedDisplayName("PolimagoSearchSettingsName_ExtractionRadius")]
        [Attr.LocalizedDescription("PolimagoSearchSettingsDescription_ExtractionRadius")]
        public double ExtractionRadius {
            // The extraction radius is passed through unchanged.
            get { return Classifier.ExtractionRadius; }
        }
    }
}
