// The base library's Localization, not System.Windows.Localization.
global using Localization = TeachBench.Base.Localization;
