/*
 * Exposes the Minos settings as one editable object; the class declares no fields, and each
 * property reads and writes Properties.Settings.Default directly. Most numeric setters clamp the
 * incoming value into a fixed range or up to a companion maximum kept in the same settings. They
 * write only when the clamped value differs from the stored one, and then raise a change
 * notification. The four learning setters also mark the currently open project dirty through the
 * service locator. The confirmation flags, the three display frame colors and the search result
 * color pass values straight through, with no clamping and no notification.
 */
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq.Expressions;
using System.Windows.Media;
using Microsoft.Practices.ServiceLocation;
using TeachBench.Base;
using TeachBench.Base.Attributes;
using TeachBench.Base.PropertyEditors;

namespace TeachBench.Minos
{
  /// <summary>
  /// Exported both without a contract name and under "Teach.Minos"; with the Shared policy a
  /// container hands out one instance for both contracts, so every importer edits the same object.
  /// </summary>
  [Export(typeof(ISettingsContainer))]
  [Export("Teach.Minos", typeof(ISettingsContainer))]
  [PartCreationPolicy(CreationPolicy.Shared)]
  public class SettingsContainer : SettingsContainerBase
  {
    /// <summary>
    /// Hands the base class the default settings object and the SettingsName resource string; every
    /// property below reads and writes that same settings object.
    /// </summary>
    public SettingsContainer()
      : base(Properties.Settings.Default, Properties.Resources.SettingsName)
    {
    }

    /// <summary>
    /// Reads and writes go straight to the stored flag; unlike the clamped numeric properties, this
    /// setter accepts any value and raises no change notification.
    /// </summary>
    [LocalizedCategory("MinosSettingsCategory_Confirmations")]
    [LocalizedDisplayName("MinosSettingsName_ConfirmRemoveImages")]
    [LocalizedDescription("MinosSettingsDescription_ConfirmRemoveImages")]
    public bool ConfirmRemoveTrainingSetImage
    {
      get => Properties.Settings.Default.ConfirmRemoveTrainingSetImage;
      set => Properties.Settings.Default.ConfirmRemoveTrainingSetImage = value;
    }

    /// <summary>
    /// Same pass-through pattern as the other confirmation flags: no range check and no
    /// notification.
    /// </summary>
    [LocalizedCategory("MinosSettingsCategory_Confirmations")]
    [LocalizedDisplayName("MinosSettingsName_ConfirmRemoveModels")]
    [LocalizedDescription("MinosSettingsDescription_ConfirmRemoveModels")]
    public bool ConfirmRemoveModel
    {
      get => Properties.Settings.Default.ConfirmRemoveModel;
      set => Properties.Settings.Default.ConfirmRemoveModel = value;
    }

    [LocalizedCategory("MinosSettingsCategory_Confirmations")]
    [LocalizedDisplayName("MinosSettingsName_ConfirmRemoveInstances")]
    [LocalizedDescription("MinosSettingsDescription_ConfirmRemoveInstances")]
    public bool ConfirmRemoveInstance
    {
      get => Properties.Settings.Default.ConfirmRemoveInstance;
      set => Properties.Settings.Default.ConfirmRemoveInstance = value;
    }

    /// <summary>
    /// Pass-through flag with no notification; the setting is written on every assignment, even
    /// when the value is unchanged.
    /// </summary>
    [LocalizedCategory("MinosSettingsCategory_Confirmations")]
    [LocalizedDisplayName("MinosSettingsName_ConfirmSetGlobalAdvanceVector")]
    [LocalizedDescription("MinosSettingsDescription_ConfirmSetGlobalAdvanceVector")]
    public bool ConfirmSetGlobalAdvanceVector
    {
      get => Properties.Settings.Default.ConfirmSetGlobalAdvanceVector;
      set => Properties.Settings.Default.ConfirmSetGlobalAdvanceVector = value;
    }

    /// <summary>
    /// Clamped to the closed interval 0 to 1 before storing, so 1.4 becomes 1.0 and -0.2 becomes
    /// 0.0; the clamped result is what gets compared and stored.
    /// </summary>
    [LocalizedCategory("MinosSettingsCategory_ConsistencyCheck")]
    [LocalizedDisplayName("MinosSettingsName_ConsistencyCheckMinQuality")]
    [LocalizedDescription("MinosSettingsDescription_ConsistencyCheckMinQuality")]
    [Editor(typeof(DoubleDecimalEditor), typeof(DoubleDecimalEditor))]
    public double ConsistencyCheckMinCorrelation
    {
      get => Properties.Settings.Default.ConsistencyCheckMinCorrelation;
      set
      {
        if (value < 0.0) value = 0.0;
        if (value > 1.0) value = 1.0;
        // Exact equality guard: assigning the stored value again, or an out-of-range value that
        // clamps to it, writes nothing and notifies nothing. With 1.0 stored, assigning 3.0 clamps
        // to 1.0 and does nothing.
        if (Properties.Settings.Default.ConsistencyCheckMinCorrelation != value)
        {
          Properties.Settings.Default.ConsistencyCheckMinCorrelation = value;
          OnPropertyChanged(() => ConsistencyCheckMinCorrelation);
        }
      }
    }

    /// <summary>
    /// Same 0 to 1 clamp and change guard as the minimum correlation; this property leaves the
    /// project dirty flag alone.
    /// </summary>
    [LocalizedCategory("MinosSettingsCategory_ConsistencyCheck")]
    [LocalizedDisplayName("MinosSettingsName_ConsistencyCheckDensity")]
    [LocalizedDescription("MinosSettingsDescription_ConsistencyCheckMinQuality")]
    [Editor(typeof(DoubleDecimalEditor), typeof(DoubleDecimalEditor))]
    public double ConsistencyCheckDensity
    {
      get => Properties.Settings.Default.ConsistencyCheckDensity;
      set
      {
        if (value < 0.0) value = 0.0;
        if (value > 1.0) value = 1.0;
        if (Properties.Settings.Default.ConsistencyCheckDensity != value)
        {
          Properties.Settings.Default.ConsistencyCheckDensity = value;
          OnPropertyChanged(() => ConsistencyCheckDensity);
        }
      }
    }

    /// <summary>
    /// The lower bound is 0 rather than 1, and the upper bound is read from
    /// ConsistencyCheckAbsMaxResultsOnDisplay on each assignment, so changing that setting changes
    /// the accepted range.
    /// </summary>
    [LocalizedCategory("MinosSettingsCategory_ConsistencyCheck")]
    [LocalizedDisplayName("MinosSettingsName_ConsistencyMaxResultsOnDisplay")]
    [LocalizedDescription("MinosSettingsDescription_ConsistencyMaxResultsOnDisplay")]
    public int ConsistencyCheckMaxResultsOnDisplay
    {
      get => Properties.Settings.Default.ConsistencyCheckMaxResultsOnDisplay;
      set
      {
        if (value < 0) value = 0;
        // With the absolute maximum at 50, assigning 80 stores 50 and assigning -5 stores 0.
        // Because this clamp runs second, a negative maximum would override the lower bound of 0.
        if (value > Properties.Settings.Default.ConsistencyCheckAbsMaxResultsOnDisplay)
          value = Properties.Settings.Default.ConsistencyCheckAbsMaxResultsOnDisplay;
        if (Properties.Settings.Default.ConsistencyCheckMaxResultsOnDisplay != value)
        {
          Properties.Settings.Default.ConsistencyCheckMaxResultsOnDisplay = value;
          OnPropertyChanged(() => ConsistencyCheckMaxResultsOnDisplay);
        }
      }
    }

    /// <summary>
    /// Delegates to the base SetBindableProperty helper, passing the settings object and a selector
    /// for the target property. It skips the explicit clamp, compare and notify steps used
    /// elsewhere, and no range applies.
    /// </summary>
    [LocalizedCategory("MinosSettingsCategory_ConsistencyCheck")]
    [LocalizedDisplayName("MinosSettingsName_ConsistencyShowCandidates")]
    [LocalizedDescription("MinosSettingsDescription_ConsistencyShowCandidates")]
    public bool ConsistencyCheckShowCandidates
    {
      get => Properties.Settings.Default.ConsistencyCheckShowCandidates;
      set => SetBindableProperty<Properties.Settings, bool>(Properties.Settings.Default, x => x.ConsistencyCheckShowCandidates, value);
    }

    /// <summary>
    /// Learning settings differ from the search and consistency ones: whenever the stored value
    /// actually changes, they also mark the open project as modified.
    /// </summary>
    [LocalizedCategory("MinosSettingsCategory_Learning")]
    [LocalizedDisplayName("MinosSettingsName_LearningIndifferenceRadius")]
    [LocalizedDescription("MinosSettingsDescription_LearningIndifferenceRadius")]
    public int LearningIndifferenceRadius
    {
      get => Properties.Settings.Default.LearningIndifferenceRadius;
      set
      {
        // The lower clamp runs first, so the upper clamp decides last. With a maximum of 10, input
        // 0 gives 1 and input 25 gives 10; if LearningIndifferenceRadiusMax were 0, any input
        // would be stored as 0.
        if (value < 1) value = 1;
        if (value > Properties.Settings.Default.LearningIndifferenceRadiusMax)
          value = Properties.Settings.Default.LearningIndifferenceRadiusMax;
        if (Properties.Settings.Default.LearningIndifferenceRadius != value)
        {
          Properties.Settings.Default.LearningIndifferenceRadius = value;
          OnPropertyChanged(() => LearningIndifferenceRadius);
          // If GetInstance returns null or no project is current, the dirty-flag step is skipped;
          // the stored value and the notification still apply.
          ServiceLocator.Current.GetInstance<IProjectManager>()?.Current?.SetDirtyFlag();
        }
      }
    }

    /// <summary>
    /// Clamped to 0 to 1 like the other density values. Like the other learning settings, it flags
    /// the current project dirty after a real change.
    /// </summary>
    [LocalizedCategory("MinosSettingsCategory_Learning")]
    [LocalizedDisplayName("MinosSettingsName_LearningNegativesDensity")]
    [LocalizedDescription("MinosSettingsDescription_LearningNegativesDensity")]
    [Editor(typeof(DoubleDecimalEditor), typeof(DoubleDecimalEditor))]
    public double LearningNegativesDensity
    {
      get => Properties.Settings.Default.LearningNegativesDensity;
      set
      {
        if (value < 0.0) value = 0.0;
        if (value > 1.0) value = 1.0;
        if (Properties.Settings.Default.LearningNegativesDensity != value)
        {
          Properties.Settings.Default.LearningNegativesDensity = value;
          OnPropertyChanged(() => LearningNegativesDensity);
          ServiceLocator.Current.GetInstance<IProjectManager>()?.Current?.SetDirtyFlag();
        }
      }
    }

    /// <summary>
    /// The range is fixed at 1 to 255 rather than taken from a companion setting: 0 becomes 1, 300
    /// becomes 255, and 128 is kept.
    /// </summary>
    [LocalizedCategory("MinosSettingsCategory_Learning")]
    [LocalizedDisplayName("MinosSettingsName_LearningMinQuality")]
    [LocalizedDescription("MinosSettingsDescription_LearningMinQuality")]
    public int LearningMinQuality
    {
      get => Properties.Settings.Default.LearningMinQuality;
      set
      {
        if (value < 1) value = 1;
        if (value > 255) value = 255;
        if (Properties.Settings.Default.LearningMinQuality != value)
        {
          Properties.Settings.Default.LearningMinQuality = value;
          OnPropertyChanged(() => LearningMinQuality);
          ServiceLocator.Current.GetInstance<IProjectManager>()?.Current?.SetDirtyFlag();
        }
      }
    }

    /// <summary>
    /// Bounded by 1 and by the LearningMinPairFeaturesMax setting; as with the indifference radius,
    /// a maximum below 1 would override the lower bound.
    /// </summary>
    [LocalizedCategory("MinosSettingsCategory_Learning")]
    [LocalizedDisplayName("MinosSettingsName_LearningMinPairFeatures")]
    [LocalizedDescription("MinosSettingsDescription_LearningMinPairFeatures")]
    public int LearningMinPairFeatures
    {
      get => Properties.Settings.Default.LearningMinPairFeatures;
      set
      {
        if (value < 1) value = 1;
        if (value > Properties.Settings.Default.LearningMinPairFeaturesMax) value = Properties.Settings.Default.LearningMinPairFeaturesMax;
        if (Properties.Settings.Default.LearningMinPairFeatures != value)
        {
          Properties.Settings.Default.LearningMinPairFeatures = value;
          OnPropertyChanged(() => LearningMinPairFeatures);
          ServiceLocator.Current.GetInstance<IProjectManager>()?.Current?.SetDirtyFlag();
        }
      }
    }

    /// <summary>
    /// The color is written directly on every assignment, without an equality check or
    /// notification, in contrast to SearchAoiColor.
    /// </summary>
    [LocalizedCategory("MinosSettingsCategory_Appearance")]
    [LocalizedDisplayName("MinosSettingsName_DisplayInstanceFrameColor")]
    [LocalizedDescription("MinosSettingsDescription_DisplayInstanceFrameColor")]
    public Color DisplayInstanceFrameColor
    {
      get => Properties.Settings.Default.DisplayInstanceFrameColor;
      set => Properties.Settings.Default.DisplayInstanceFrameColor = value;
    }

    [LocalizedCategory("MinosSettingsCategory_Appearance")]
    [LocalizedDisplayName("MinosSettingsName_DisplaySelectedInstanceFrameColor")]
    [LocalizedDescription("MinosSettingsDescription_DisplaySelectedInstanceFrameColor")]
    public Color DisplaySelectedInstanceFrameColor
    {
      get => Properties.Settings.Default.DisplaySelectedInstanceFrameColor;
      set => Properties.Settings.Default.DisplaySelectedInstanceFrameColor = value;
    }

    /// <summary>
    /// Pass-through color; any Color value is accepted.
    /// </summary>
    [LocalizedCategory("MinosSettingsCategory_Appearance")]
    [LocalizedDisplayName("MinosSettingsName_DisplayCandidateFrameColor")]
    [LocalizedDescription("MinosSettingsDescription_DisplayCandidateFrameColor")]
    public Color DisplayCandidateFrameColor
    {
      get => Properties.Settings.Default.DisplayCandidateFrameColor;
      set => Properties.Settings.Default.DisplayCandidateFrameColor = value;
    }

    /// <summary>
    /// Pass-through color; unlike SearchAoiColor in the same category, it raises no change
    /// notification.
    /// </summary>
    [LocalizedCategory("MinosSettingsCategory_Search")]
    [LocalizedDisplayName("MinosSettingsName_SearchResultColor")]
    [LocalizedDescription("MinosSettingsDescription_SearchResultColor")]
    public Color SearchResultColor
    {
      get => Properties.Settings.Default.SearchResultColor;
      set => Properties.Settings.Default.SearchResultColor = value;
    }

    /// <summary>
    /// Clamped to 0 to 1 and notified on change; the search settings do not touch the project dirty
    /// flag.
    /// </summary>
    [LocalizedCategory("MinosSettingsCategory_Search")]
    [LocalizedDisplayName("MinosSettingsName_SearchDensity")]
    [LocalizedDescription("MinosSettingsDescription_SearchDensity")]
    [Editor(typeof(DoubleDecimalEditor), typeof(DoubleDecimalEditor))]
    public double SearchDensity
    {
      get => Properties.Settings.Default.SearchDensity;
      set
      {
        if (value < 0.0) value = 0.0;
        if (value > 1.0) value = 1.0;
        if (Properties.Settings.Default.SearchDensity != value)
        {
          Properties.Settings.Default.SearchDensity = value;
          OnPropertyChanged(() => SearchDensity);
        }
      }
    }

    /// <summary>
    /// Same 0 to 1 clamp and exact-equality guard: assigning 0.75 twice in a row raises at most one
    /// notification.
    /// </summary>
    [LocalizedCategory("MinosSettingsCategory_Search")]
    [LocalizedDisplayName("MinosSettingsName_SearchThreshold")]
    [LocalizedDescription("MinosSettingsDescription_SearchThreshold")]
    [Editor(typeof(DoubleDecimalEditor), typeof(DoubleDecimalEditor))]
    public double SearchThreshold
    {
      get => Properties.Settings.Default.SearchThreshold;
      set
      {
        if (value < 0.0) value = 0.0;
        if (value > 1.0) value = 1.0;
        if (Properties.Settings.Default.SearchThreshold != value)
        {
          Properties.Settings.Default.SearchThreshold = value;
          OnPropertyChanged(() => SearchThreshold);
        }
      }
    }

    /// <summary>
    /// Bounded by 1 and by SearchOcrRadiusMax, which is read fresh on each assignment; with a
    /// maximum of 8, input 12 stores 8.
    /// </summary>
    [LocalizedCategory("MinosSettingsCategory_Search")]
    [LocalizedDisplayName("MinosSettingsName_SearchOCRRadius")]
    [LocalizedDescription("MinosSettingsDescription_SearchOCRRadius")]
    public int SearchOcrRadius
    {
      get => Properties.Settings.Default.SearchOcrRadius;
      set
      {
        if (value < 1) value = 1;
        if (value > Properties.Settings.Default.SearchOcrRadiusMax) value = Properties.Settings.Default.SearchOcrRadiusMax;
        if (Properties.Settings.Default.SearchOcrRadius != value)
        {
          Properties.Settings.Default.SearchOcrRadius = value;
          OnPropertyChanged(() => SearchOcrRadius);
        }
      }
    }

    /// <summary>
    /// Bounded by 1 and then by SearchLocalityMax, so the maximum prevails if it is ever below 1.
    /// </summary>
    [LocalizedCategory("MinosSettingsCategory_Search")]
    [LocalizedDisplayName("MinosSettingsName_SearchLocality")]
    [LocalizedDescription("MinosSettingsDescription_SearchLocality")]
    public int SearchLocality
    {
      get => Properties.Settings.Default.SearchLocality;
      set
      {
        if (value < 1) value = 1;
        if (value > Properties.Settings.Default.SearchLocalityMax) value = Properties.Settings.Default.SearchLocalityMax;
        if (Properties.Settings.Default.SearchLocality != value)
        {
          Properties.Settings.Default.SearchLocality = value;
          OnPropertyChanged(() => SearchLocality);
        }
      }
    }

    /// <summary>
    /// The only color property with a change guard and a notification; assigning the stored color
    /// again does nothing.
    /// </summary>
    [LocalizedCategory("MinosSettingsCategory_Search")]
    [LocalizedDisplayName("MinosSettingsName_SearchAoiColor")]
    [LocalizedDescription("MinosSettingsDescription_SearchAoiColor")]
    public Color SearchAoiColor
    {
      get => Properties.Settings.Default.SearchAoiColor;
      set
      {
        if (Properties.Settings.Default.SearchAoiColor != value)
        {
          Properties.Settings.Default.SearchAoiColor = value;
          OnPropertyChanged(() => SearchAoiColor);
        }
      }
    }
  }
}
