/*
 * Carries the sample a view asks to remove. Null is rejected, so handlers always receive a sample.
 */
using System;
using TeachBench.DNC.Models;

namespace TeachBench.DNC.ViewModels {
  public class RemoveSampleEventArgs : EventArgs {
    public Sample SampleToRemove { get; }

    public RemoveSampleEventArgs(Sample sample) {
      SampleToRemove = sample ?? throw new ArgumentNullException(nameof(sample));
    }
  }
}
