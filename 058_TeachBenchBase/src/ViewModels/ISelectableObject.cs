/*
 * Contract for objects that carry a selection flag and raise an event when it changes.
 */
using System;
namespace TeachBench.Base.ViewModels {
    public interface ISelectableObject {
        bool IsSelected { get; set; }
        event EventHandler IsSelectedChanged;
    }
}
