// Localization is the base library's string lookup, not System.Windows.Localization, in every file
// of the Foundation processors.
global using Localization = TeachBench.Base.Localization;
