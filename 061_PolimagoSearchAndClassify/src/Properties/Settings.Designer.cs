namespace PolimagoSearchAndClassify.Properties
{
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "16.10.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        public static Settings Default
        {
            get
            {
                return defaultInstance;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0.5")]
        public double GridStepSize
        {
            get
            {
                return ((double)(this["GridStepSize"]));
            }
            set
            {
                this["GridStepSize"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0.7")]
        public double Threshold
        {
            get
            {
                return ((double)(this["Threshold"]));
            }
            set
            {
                this["Threshold"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0.5")]
        public double Locality
        {
            get
            {
                return ((double)(this["Locality"]));
            }
            set
            {
                this["Locality"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("2")]
        public double LocalityMax
        {
            get
            {
                return ((double)(this["LocalityMax"]));
            }
            set
            {
                this["LocalityMax"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("2")]
        public double GridStepSizeMax
        {
            get
            {
                return ((double)(this["GridStepSizeMax"]));
            }
            set
            {
                this["GridStepSizeMax"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("50")]
        public int AutoAdvanceDelay
        {
            get
            {
                return ((int)(this["AutoAdvanceDelay"]));
            }
            set
            {
                this["AutoAdvanceDelay"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("200")]
        public int AutoAdvanceDelayMax
        {
            get
            {
                return ((int)(this["AutoAdvanceDelayMax"]));
            }
            set
            {
                this["AutoAdvanceDelayMax"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("10")]
        public int AutoAdvanceDelayMin
        {
            get
            {
                return ((int)(this["AutoAdvanceDelayMin"]));
            }
            set
            {
                this["AutoAdvanceDelayMin"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0.01")]
        public double GridStepSizeMin
        {
            get
            {
                return ((double)(this["GridStepSizeMin"]));
            }
            set
            {
                this["GridStepSizeMin"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public double ThresholdMax
        {
            get
            {
                return ((double)(this["ThresholdMax"]));
            }
            set
            {
                this["ThresholdMax"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public double ThresholdMin
        {
            get
            {
                return ((double)(this["ThresholdMin"]));
            }
            set
            {
                this["ThresholdMin"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0.01")]
        public double LocalityMin
        {
            get
            {
                return ((double)(this["LocalityMin"]));
            }
            set
            {
                this["LocalityMin"] = value;
            }
        }
    }
}
