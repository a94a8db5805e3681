/*
 * Wraps Polimago predictors in view models whose properties a property grid can show under
 * localized category, name and description keys. FromClassifier picks the subclass from the
 * predictor's runtime type. Each subclass constructor keeps a typed reference for its own
 * properties and fills Usage with a localized string. FeatureResolution is shared by both
 * subclasses and is read through the base class's FactoryCreatedObject.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;
using Stemmer.Cvb;
using Stemmer.Cvb.Driver;
using Stemmer.Cvb.Polimago;
using Stemmer.Cvb.Wpf;
using TeachBench.Base;
using TeachBench.Base.Attributes;
using TeachBench.Base.PropertyEditors;
using TeachBench.Base.Views;
using TeachBench.ImageProcessors.Core.Models;
using TeachBench.ImageProcessors.Core.Views;
using TeachBench.ImageProcessors.Core.ViewModels;
using Microsoft.Win32;
using Stemmer.Cvb.SampleDatabase;
using System.Collections;


namespace TeachBench.PolimagoCR.ViewModels
{
    public class ClassifierViewModels : PolimagoObjectViewModelBase
    {
		protected ClassifierViewModels( PredictorBaseEx clf )
			: base(clf)
		{
			
		}

        /// <summary>
        /// ClassificationPredictor is tested before RegressionPredictor; a null argument or any
        /// other predictor type matches neither test and yields null.
        /// </summary>
        public static ClassifierViewModels FromClassifier( PredictorBaseEx clf )
        {
            if( clf is ClassificationPredictor )
            {
                return new ClassificationClassifierViewModel( clf as ClassificationPredictor );
            }
            if( clf is RegressionPredictor )
            {
                return new RegressionClassifierViewModel( clf as RegressionPredictor );
            }
            return null;
        }


        /// <summary>
        /// Set only by subclass constructors. It stays null when a classification type is not
        /// handled by the switch below.
        /// </summary>
        [LocalizedCategory( "PolimagoCR_ClfProps_Category_LearnParams" )]
        [LocalizedDisplayName( "PolimagoCR_ClfProps_Usage" )]
        [LocalizedDescription( "PolimagoCR_ClfProps_Usage_Desc" )]
        public string Usage { get; internal set; }

        [LocalizedCategory( "PolimagoCR_ClfProps_Category_LearnParams" )]
        [LocalizedDisplayName( "PolimagoCR_ClfProps_FeatureResolution" )]
        [LocalizedDescription( "PolimagoCR_ClfProps_FeatureResolution_Desc" )]
        public int FeatureResolution
        {
            get
            {
                // The value is read live on each get. The as-cast gives null, and the read throws,
                // if FactoryCreatedObject is not a PredictorBaseEx.
                return ( FactoryCreatedObject as Stemmer.Cvb.Polimago.PredictorBaseEx ).FeatureResolution;
            }
        }
    }

    public class ClassificationClassifierViewModel : ClassifierViewModels
    {
        [Browsable(false)]
        private ClassificationPredictor ClassifierEx { get; set; }

        internal ClassificationClassifierViewModel(ClassificationPredictor clf) : base(clf)
        {
            // Kept typed so that Classes and FileName can reach classification-only members
            // without casting.
            this.ClassifierEx = clf;
            // Any ClassificationType other than the two cases leaves Usage null.
            switch( this.ClassifierEx.Classification )
            {
            case ClassificationType.OneVersusAll:
                Usage = Localization.GetString( "PolimagoCR_Usage_OneVersusAll" );
                break;
            case ClassificationType.OneVersusOne:
                Usage = Localization.GetString("PolimagoCR_Usage_OneVersusOne" );
                break;
            }
        }

        [LocalizedCategory( "PolimagoCR_ClfProps_Category_Classes" )]
        [LocalizedDisplayName( "PolimagoCR_ClfProps_Classes" )]
        [LocalizedDescription( "PolimagoCR_ClfProps_Classes_Desc" )]
        [Editor( typeof( ReadOnlyEnumerationEditor<ModelPropertyView> ), typeof( ReadOnlyEnumerationEditor<ModelPropertyView> ) )]
        public IEnumerable<ModelInfo> Classes
        {
            get
            {
                // Projected lazily, so each read enumerates the predictor's class names again and
                // wraps each one in a new ModelInfo.
                return this.ClassifierEx.Classes.Select( s => new ModelInfo(s));
            }
            set
            {
            }
        }


        [LocalizedCategory( "PolimagoCR_ClfProps_Category_Description" )]
        [LocalizedDisplayName( "PolimagoCR_ClfProps_FileName" )]
        [LocalizedDescription( "PolimagoCR_ClfProps_FileName_Desc" )]
        public string FileName
        {
            get
            {
                return this.ClassifierEx.FileName;
            }
        }

        /// <summary>
        /// Carries one class name as an object with a Name property for the enumeration editor on
        /// Classes.
        /// </summary>
        public class ModelInfo
        {
            public ModelInfo(string name)
            {
                this.Name = name;
            }
            public string Name
            {
                get; set;
            }
        }
    }


    public class RegressionClassifierViewModel : ClassifierViewModels
    {
        [Browsable( false )]
        private Stemmer.Cvb.Polimago.RegressionPredictor ClassifierEx { get; set; }

        internal RegressionClassifierViewModel( Stemmer.Cvb.Polimago.RegressionPredictor clf ) : base(clf)
        {
            ClassifierEx = clf;
            // Regression predictors have a single usage, so the string does not depend on any
            // predictor setting.
            Usage = Localization.GetString( "PolimagoCR_Usage_Regression" );
        }


        [LocalizedCategory( "PolimagoCR_ClfProps_Category_Regression" )]
        [LocalizedDisplayName( "PolimagoCR_ClfProps_RegressionDimension" )]
        [LocalizedDescription( "PolimagoCR_ClfProps_RegressionDimension_Desc" )]
        public int RegressionDimension
        {
            get
            {
                // Read live from the predictor on every get.
                return this.ClassifierEx.RegressionDimension;
            }
        }
    }
}
