/*
 * User-scoped settings persisted through ApplicationSettingsBase: the last folders per input kind,
 * the output compressor, folder, file name and frame time, the window background colour and two
 * update counters. Each property reads and writes the settings store under a key equal to its own
 * name, so renaming a property means renaming its key string too.
 */
using System.Configuration;
using System.Drawing;

namespace MovieInteractive2.Properties
{
    /// <summary>
    /// The user's settings: the last directories, the output and its frame time, the window colour and
    /// how often the display and the rate are updated.
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized wraps the one instance so it can be used from more than one thread, and
        /// Default always hands out that instance.
        /// </summary>
        private static readonly Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        /// <summary>
        /// An empty default means no folder has been remembered yet.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("")]
        public string DefaultDirectoryVIN
        {
            get { return (string)this["DefaultDirectoryVIN"]; }
            set { this["DefaultDirectoryVIN"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("")]
        public string DefaultDirectoryAVI
        {
            get { return (string)this["DefaultDirectoryAVI"]; }
            set { this["DefaultDirectoryAVI"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("")]
        public string DefaultDirectoryEMU
        {
            get { return (string)this["DefaultDirectoryEMU"]; }
            set { this["DefaultDirectoryEMU"] = value; }
        }

        /// <summary>
        /// Same default as the compressor of a new output tile.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("No Compression")]
        public string DefaultCompressor
        {
            get { return (string)this["DefaultCompressor"]; }
            set { this["DefaultCompressor"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("")]
        public string DefaultOutputDirectory
        {
            get { return (string)this["DefaultOutputDirectory"]; }
            set { this["DefaultOutputDirectory"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("")]
        public string DefaultOutputFilename
        {
            get { return (string)this["DefaultOutputFilename"]; }
            set { this["DefaultOutputFilename"] = value; }
        }

        /// <summary>
        /// The default of 40 ms between frames gives 1000 / 40 = 25 frames per second.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("40")]
        public uint DefaultFrameTime
        {
            get { return (uint)this["DefaultFrameTime"]; }
            set { this["DefaultFrameTime"] = value; }
        }

        /// <summary>
        /// The default string is converted to a Color by its name.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("Black")]
        public Color DefaultBackcolor
        {
            get { return (Color)this["DefaultBackcolor"]; }
            set { this["DefaultBackcolor"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("25")]
        public int DefaultRecordingUpdateCounter
        {
            get { return (int)this["DefaultRecordingUpdateCounter"]; }
            set { this["DefaultRecordingUpdateCounter"] = value; }
        }

        /// <summary>
        /// Unsigned like the frame time, so a negative value cannot be stored.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("100")]
        public uint DefaultDataRateCounter
        {
            get { return (uint)this["DefaultDataRateCounter"]; }
            set { this["DefaultDataRateCounter"] = value; }
        }
    }
}
