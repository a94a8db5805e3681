// Localization is the base library's string lookup, not System.Windows.Localization, in every file
// of the shell.
global using Localization = TeachBench.Base.Localization;
