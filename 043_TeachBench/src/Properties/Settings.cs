/*
 * Exposes the shell's persisted settings as typed properties over ApplicationSettingsBase, read
 * and written through the base class's string-keyed store under each property's own name. Default
 * texts become typed values on first read: numbers and booleans are parsed, "00:00:05" becomes a
 * TimeSpan and the XML blocks are deserialized into string collections. User-scoped values have
 * setters and persist once Save is called; application-scoped ones are get-only. Code reaches them
 * through the shared Default instance.
 */
namespace TeachBench.Properties
{
    using System;
    using System.Collections.Specialized;
    using System.Configuration;
    using Stemmer.Cvb;

    /// <summary>
    /// The shell's user settings, saved per user by the .NET settings provider.
    /// </summary>
    public sealed partial class Settings : ApplicationSettingsBase
    {
        /// <summary>
        /// One shared instance, wrapped by Synchronized so that concurrent reads and writes through
        /// it are serialized.
        /// </summary>
        private static Settings defaultInstance = ((Settings)(Synchronized(new Settings())));

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        /// <summary>The file of the recently used files list; environment variables are expanded.</summary>
        [UserScopedSetting]
        [DefaultSettingValue(@"%APPDATA%\TeachBench\RecentlyUsedFiles.xml")]
        public string RecentlyUsedFiles
        {
            // Hands back the stored text as it is, so with the default it still contains
            // %APPDATA%; expanding it is left to the caller.
            get { return ((string)(this["RecentlyUsedFiles"])); }
            set { this["RecentlyUsedFiles"] = value; }
        }

        /// <summary>
        /// Defaults to 10 entries; RecentlyUsedFilesLimit below is 15, and nothing in this class
        /// keeps this value at or under it.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("10")]
        public int RecentlyUsedFilesMaxCount
        {
            get { return ((int)(this["RecentlyUsedFilesMaxCount"])); }
            set { this["RecentlyUsedFilesMaxCount"] = value; }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue("15")]
        public int RecentlyUsedFilesLimit
        {
            get { return ((int)(this["RecentlyUsedFilesLimit"])); }
        }

        /// <summary>
        /// Defaults to 0.9, parsed as a double; no range is enforced here.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("0.9")]
        public double LossyFormatSaveQuality
        {
            get { return ((double)(this["LossyFormatSaveQuality"])); }
            set { this["LossyFormatSaveQuality"] = value; }
        }

        /// <summary>
        /// Defaults to 4; like the other user values, it is not checked against its Max counterpart
        /// (100) when set.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("4")]
        public int MinimumDragActionDelta
        {
            get { return ((int)(this["MinimumDragActionDelta"])); }
            set { this["MinimumDragActionDelta"] = value; }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue("100")]
        public int MinimumDragActionDeltaMax
        {
            get { return ((int)(this["MinimumDragActionDeltaMax"])); }
        }

        [UserScopedSetting]
        [DefaultSettingValue("15")]
        public double StatusMessageCharactersPerSecond
        {
            get { return ((double)(this["StatusMessageCharactersPerSecond"])); }
            set { this["StatusMessageCharactersPerSecond"] = value; }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue("100")]
        public double StatusMessageCharactersPerSecondMax
        {
            get { return ((double)(this["StatusMessageCharactersPerSecondMax"])); }
        }

        /// <summary>Seconds between two checks of the status message queue.</summary>
        [ApplicationScopedSetting]
        [DefaultSettingValue("0.5")]
        public double StatusMessageDisplayTimer
        {
            // The 0.5 default means two checks per second.
            get { return ((double)(this["StatusMessageDisplayTimer"])); }
        }

        [UserScopedSetting]
        [DefaultSettingValue("00:00:05")]
        public TimeSpan ImagePoolAcquisitionTimeout
        {
            // The default text 00:00:05 is parsed as hours:minutes:seconds, giving a TimeSpan of
            // five seconds.
            get { return ((TimeSpan)(this["ImagePoolAcquisitionTimeout"])); }
            set { this["ImagePoolAcquisitionTimeout"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("25")]
        public double ImageAcquisitionMaximumFrameRate
        {
            get { return ((double)(this["ImageAcquisitionMaximumFrameRate"])); }
            set { this["ImageAcquisitionMaximumFrameRate"] = value; }
        }

        /// <summary>
        /// The default Scale is converted to the HighBitScaleMode member of that name; the cast
        /// names the enum type, which the property shares its name with.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("Scale")]
        public HighBitScaleMode HighBitScaleMode
        {
            get { return ((HighBitScaleMode)(this["HighBitScaleMode"])); }
            set { this["HighBitScaleMode"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool UseCompanionFiles
        {
            get { return ((bool)(this["UseCompanionFiles"])); }
            set { this["UseCompanionFiles"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool ShowMaskImageSelectedWarning
        {
            get { return ((bool)(this["ShowMaskImageSelectedWarning"])); }
            set { this["ShowMaskImageSelectedWarning"] = value; }
        }

        /// <summary>Extensions (with the dot) of driver files, opened as devices.</summary>
        [ApplicationScopedSetting]
        [DefaultSettingValue("<?xml version=\"1.0\" encoding=\"utf-16\"?><ArrayOfString xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\"><string>.vin</string><string>.emu</string></ArrayOfString>")]
        public StringCollection FileExtensionDriver
        {
            // The default is an XML-serialized string array, read into a StringCollection of two
            // entries; being application-scoped, it has no setter.
            get { return ((StringCollection)(this["FileExtensionDriver"])); }
        }

        /// <summary>Extensions (with the dot) of video files besides .avi.</summary>
        [ApplicationScopedSetting]
        [DefaultSettingValue("<?xml version=\"1.0\" encoding=\"utf-16\"?><ArrayOfString xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\"><string>.mpg</string><string>.mpeg</string></ArrayOfString>")]
        public StringCollection FileExtensionVideoMpeg
        {
            // Read the same way as FileExtensionDriver, giving two extensions.
            get { return ((StringCollection)(this["FileExtensionVideoMpeg"])); }
        }
    }
}
