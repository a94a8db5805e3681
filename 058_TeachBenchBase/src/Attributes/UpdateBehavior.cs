using System.Windows;
using Microsoft.Practices.Prism.Mvvm;
using Stemmer.Cvb.Wpf;

namespace TeachBench.Base.Attributes {
    /// <summary>
    /// Chooses what an update request does to a displayed item; None is the default value, so
    /// update is a no-op unless Reload is set.
    /// </summary>
    public enum UpdateBehavior {
        /// <summary>
        /// No update behaviour, update does nothing.
        /// </summary>
        None,

        /// <summary>
        /// Update loads the displayed item with the original linked buffer.
        /// </summary>
        Reload,

        // The other spellings the callers use: each reloads the grid after the change.
        PropertyValue = Reload,
        AlwaysUpdate = Reload,
        UpdateGridAfterChange = Reload
    }
}
