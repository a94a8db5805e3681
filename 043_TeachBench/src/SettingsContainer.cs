/*
 * Exposes the shell's user settings as properties for a settings editor, with localized names,
 * descriptions and categories supplied by attributes. Each getter reads
 * Properties.Settings.Default and each setter writes back through SetBindableProperty. The
 * recently-used-file count and the lossy save quality reject out-of-range values: they record a
 * localized error in ErrorsContainer and throw, leaving the stored value unchanged. The other
 * numeric and timeout setters clamp into a range and then raise PropertyChanged themselves. The
 * class is exported as a shared part, both without a contract name and under "Shell".
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq.Expressions;
using System.Text;
using Stemmer.Cvb;
using Stemmer.Cvb.Driver;
using TeachBench.Base;
using System.Windows;
using TeachBench.Base.PropertyEditors;
using TeachBench.Base.Attributes;

namespace TeachBench
{
    [Export(typeof(ISettingsContainer))]
    [Export("Shell", typeof(ISettingsContainer))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class SettingsContainer : SettingsContainerBase
    {
        /// <summary>
        /// Private, so no other code can construct it; the base receives the settings object and a
        /// resource name.
        /// </summary>
        private SettingsContainer()
            : base(global::TeachBench.Properties.Settings.Default, global::TeachBench.Properties.Resources.SettingsName)
        {
        }

        /// <summary>
        /// Valid values are 0 through RecentlyUsedFilesLimit inclusive.
        /// </summary>
        [LocalizedDescription("ShellSettingsDescription_MRUFiles")]
        [LocalizedDisplayName("ShellSettingsName_MRUFiles")]
        [LocalizedCategory("ShellSettingsCategory_Miscellaneous")]
        public int RecentlyUsedFilesMaxCount
        {
            get { return Properties.Settings.Default.RecentlyUsedFilesMaxCount; }
            set
            {
                if (value < 0)
                {
                    var error = Localization.GetString("ShellSettingsError_ValueMustBePositive");
                    // The error is recorded before throwing so a validating binding can show the
                    // message next to the field.
                    this.ErrorsContainer.SetErrors(() => this.RecentlyUsedFilesMaxCount, new[] { error });
                    throw new ArgumentOutOfRangeException();
                }

                // The upper bound is read from the setting RecentlyUsedFilesLimit on each
                // assignment, not from a constant.
                if (value > Properties.Settings.Default.RecentlyUsedFilesLimit)
                {
                    var error = Localization.GetString("ShellSettingsError_ValueMustNotExceed15");
                    this.ErrorsContainer.SetErrors(() => this.RecentlyUsedFilesMaxCount, new[] { error });
                    throw new ArgumentOutOfRangeException();
                }

                // A valid value clears any error left by an earlier rejected value.
                this.ErrorsContainer.ClearErrors(() => this.RecentlyUsedFilesMaxCount);
                this.SetBindableProperty(Properties.Settings.Default, x => x.RecentlyUsedFilesMaxCount, value);
            }
        }

        /// <summary>
        /// Valid range is 0 through 1 inclusive, for example 0.85. Values below 0 throw
        /// ArgumentOutOfRangeException and values above 1 throw ArgumentException, each after
        /// recording its error.
        /// </summary>
        [LocalizedDescription("ShellSettingsDescription_JPGQuality")]
        [LocalizedDisplayName("ShellSettingsName_JPGQuality")]
        [LocalizedCategory("ShellSettingsCategory_Miscellaneous")]
        [Editor(typeof(DoubleDecimalEditor), typeof(DoubleDecimalEditor))]
        public double LossyFormatSaveQuality
        {
            get { return Properties.Settings.Default.LossyFormatSaveQuality; }
            set
            {
                if (value < 0)
                {
                    var error = Localization.GetString("ShellSettingsError_ValueMustBePositive");
                    this.ErrorsContainer.SetErrors(() => this.LossyFormatSaveQuality, new[] { error });
                    throw new ArgumentOutOfRangeException();
                }

                if (value > 1)
                {
                    var error = Localization.GetString("ShellSettingsError_ValueMustNotExceed1");
                    this.ErrorsContainer.SetErrors(() => this.LossyFormatSaveQuality, new[] { error });
                    throw new ArgumentException();
                }

                this.ErrorsContainer.ClearErrors(() => this.LossyFormatSaveQuality);
                this.SetBindableProperty(Properties.Settings.Default, x => x.LossyFormatSaveQuality, value);
            }
        }

        /// <summary>
        /// Clamps instead of rejecting: -5 is stored as 0, and any value above
        /// MinimumDragActionDeltaMax is stored as that maximum.
        /// </summary>
        [LocalizedDescription("ShellSettingsDescription_MinimumDragActionDelta")]
        [LocalizedDisplayName("ShellSettingsName_MinimumDragActionDelta")]
        [LocalizedCategory("ShellSettingsCategory_Miscellaneous")]
        public int MinimumDragActionDelta
        {
            get { return global::TeachBench.Properties.Settings.Default.MinimumDragActionDelta; }
            set 
            {
                if (value < 0)
                {
                    value = 0;
                }

                if (value > global::TeachBench.Properties.Settings.Default.MinimumDragActionDeltaMax)
                {
                    value = global::TeachBench.Properties.Settings.Default.MinimumDragActionDeltaMax;
                }

                this.SetBindableProperty(global::TeachBench.Properties.Settings.Default, x => x.MinimumDragActionDelta, value);
                // Raising the notification after storing lets bound views re-read the getter and
                // show the clamped value rather than what was entered.
                this.OnPropertyChanged(() => this.MinimumDragActionDelta);
            }
        }

        /// <summary>
        /// Clamped the same way between 0.0 and StatusMessageCharactersPerSecondMax; for example
        /// -1.5 is stored as 0.0.
        /// </summary>
        [LocalizedDescription("ShellSettingsDescription_StatusMessageCharactersPerSecond")]
        [LocalizedDisplayName("ShellSettingsName_StatusMessageCharactersPerSecond")]
        [LocalizedCategory("ShellSettingsCategory_Miscellaneous")]
        [Editor(typeof(DoubleDecimalEditor), typeof(DoubleDecimalEditor))]
        public double StatusMessageCharactersPerSecond
        {
            get { return global::TeachBench.Properties.Settings.Default.StatusMessageCharactersPerSecond; }
            set 
            {
                if (value < 0)
                {
                    value = 0.0;
                }

                if (value > global::TeachBench.Properties.Settings.Default.StatusMessageCharactersPerSecondMax)
                {
                    value = global::TeachBench.Properties.Settings.Default.StatusMessageCharactersPerSecondMax;
                }

                this.SetBindableProperty(global::TeachBench.Properties.Settings.Default, x => x.StatusMessageCharactersPerSecond, value);
                this.OnPropertyChanged(() => this.StatusMessageCharactersPerSecond);
            }
        }

        /// <summary>
        /// Automatic and Forever durations have no TimeSpan, so they become zero, as do negative
        /// spans; spans longer than Stream.MaxTimeoutValue are cut to that maximum.
        /// </summary>
        [LocalizedDescription("ShellSettingsDescription_AcqTimeout")]
        [LocalizedDisplayName("ShellSettingsName_AcqTimeout")]
        [LocalizedCategory("ShellSettingsCategory_Acquisition")]
        public Duration ImagePoolAcquisitionTimeout
        {
            get { return Properties.Settings.Default.ImagePoolAcquisitionTimeout; }
            set
            {                
                // Kind of arbitrary but workable; prevent maximum-infinity or negative timeouts
                if ((!value.HasTimeSpan) || (value.TimeSpan.Ticks < 0))
                {
                    value = new Duration(TimeSpan.Zero);
                }
                else
                {                    
                    // Compared in milliseconds; a value exactly equal to the maximum is kept as it
                    // is.
                    var ts = value.TimeSpan.TotalMilliseconds;
                    if (ts > Stream.MaxTimeoutValue.TotalMilliseconds)
                    {
                        value = new Duration(Stream.MaxTimeoutValue);
                    }
                }

                // Only the TimeSpan is stored. After the clamping above, value always has one, so
                // reading TimeSpan here does not throw.
                this.SetBindableProperty(Properties.Settings.Default, x => x.ImagePoolAcquisitionTimeout, value.TimeSpan);
                this.OnPropertyChanged(() => this.ImagePoolAcquisitionTimeout);
            }
        }

        /// <summary>
        /// Zero or negative rates become 1; there is no upper bound, and a fractional rate such as
        /// 0.5 is kept.
        /// </summary>
        [LocalizedDescription("ShellSettingsDescription_AcqFrameRate")]
        [LocalizedDisplayName("ShellSettingsName_AcqFrameRate")]
        [LocalizedCategory("ShellSettingsCategory_Acquisition")]
        public double ImageAcquisitionMaximumFrameRate
        {
            get { return Properties.Settings.Default.ImageAcquisitionMaximumFrameRate; }
            set
            {
                if (value <= 0)
                {
                    value = 1;
                }
                this.SetBindableProperty(Properties.Settings.Default, x => x.ImageAcquisitionMaximumFrameRate, value);
                this.OnPropertyChanged(() => this.ImageAcquisitionMaximumFrameRate);
            }
        }

        /// <summary>
        /// Any enum value is accepted without a check.
        /// </summary>
        [LocalizedDescription("ShellSettingsDescription_HighBitScaleMode")]
        [LocalizedDisplayName("ShellSettingsName_HighBitScaleMode")]
        [LocalizedCategory("ShellSettingsCategory_Miscellaneous")]
        public HighBitScaleMode HighBitScaleMode
        {
            get { return Properties.Settings.Default.HighBitScaleMode; }
            set
            {
                this.SetBindableProperty(Properties.Settings.Default, x => x.HighBitScaleMode, value);
                this.OnPropertyChanged(() => this.HighBitScaleMode);
            }
        }

        /// <summary>
        /// Accepted without a check; the notification follows the store, as in the other setters.
        /// </summary>
        [LocalizedDescription("ShellSettingsDescription_UseCompanionFiles")]
        [LocalizedDisplayName("ShellSettingsName_UseCompanionFiles")]
        [LocalizedCategory("ShellSettingsCategory_Miscellaneous")]
        public bool UseCompanionFiles
        {
            get { return Properties.Settings.Default.UseCompanionFiles; }
            set
            {
                this.SetBindableProperty(Properties.Settings.Default, x => x.UseCompanionFiles, value);
                this.OnPropertyChanged(() => this.UseCompanionFiles);                
            }
        }

        /// <summary>
        /// Only writes when the value differs, so assigning the current value raises no
        /// notification.
        /// </summary>
        [LocalizedDescription("ShellSettingsDescription_ShowMaskImageSelectedWarning")]
        [LocalizedDisplayName("ShellSettingsName_ShowMaskImageSelectedWarning")]
        [LocalizedCategory("ShellSettingsCategory_Confirmations")]
        public bool ShowMaskImageSelectedWarning
        {
            get { return Properties.Settings.Default.ShowMaskImageSelectedWarning; }
            set
            {
                if (this.ShowMaskImageSelectedWarning != value)
                {
                    this.SetBindableProperty(Properties.Settings.Default, x => x.ShowMaskImageSelectedWarning, value);
                    this.OnPropertyChanged(() => this.ShowMaskImageSelectedWarning);
                }
            }
        }        

    }
}
