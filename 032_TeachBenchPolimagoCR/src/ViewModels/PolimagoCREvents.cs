using System;
using System.Collections.Generic;
using Stemmer.Cvb;
using Stemmer.Cvb.SampleDatabase;
using TeachBench.Base;

namespace TeachBench.PolimagoCR.ViewModels
{
  /// <summary>
  /// Arguments for relabelClass command
  /// </summary>
  public class RelabelClassCommandArgs
  {
    /// <summary>
    /// Relabelling a classification label: Value stays null, so a handler can tell from Label which
    /// kind of relabel is meant.
    /// </summary>
    public RelabelClassCommandArgs(int index, string label)
    {
      Index = index;
      Label = label;
      Value = null;
    }

    /// <summary>
    /// Relabelling a regression label with a new vector: Label stays null, the opposite of the
    /// string overload.
    /// </summary>
    public RelabelClassCommandArgs(int index, float[] value)
    {
      Index = index;
      Value = value;
      Label = null;
    }

    public string Label { get; private set; }
    public float[] Value { get; private set; }
    public int Index { get; private set; }
  }

  /// <summary>
  /// Actual arguments for MoveToClassCommand / MoveToClass
  /// </summary>
  public class MoveToClassCommandArgs
  {
    /// <summary>
    /// Creates a new instance of MoveToClassCommandArgs
    /// </summary>
    /// <param name="source">Source class (without selected images)</param>
    /// <param name="destination">Destination class (with new images)</param>
    /// <param name="images">The moved images</param>
    public MoveToClassCommandArgs(SilLabelInfo source, SilLabelInfo destination, IEnumerable<Image> images)
    {
      // Per the summary, Source is the class as it is after the images have been taken out, and
      // Destination is the class after they have been put in.
      Source = source;
      Destination = destination;
      // The sequence is kept as passed and not copied, so a lazily evaluated query is enumerated
      // only when a handler reads it.
      Images = images;
    }

    /// <summary>
    /// Gets the source class (without images)
    /// </summary>
    public SilLabelInfo Source { get; private set; }

    /// <summary>
    /// Gets the destination class (with images)
    /// </summary>
    public SilLabelInfo Destination { get; private set; }

    /// <summary>
    /// Gets the new images
    /// </summary>
    public IEnumerable<Image> Images { get; private set; }
  }
  /// <summary>
  /// Actual arguments for AddToExistingClassCommand.
  /// </summary>
  public class AddToExistingClassCommandArgs
  {
    /// <summary>
    /// Creates a new instance
    /// </summary>
    /// <param name="destination">Destination class (with new images)</param>
    /// <param name="images">The new images</param>
    public AddToExistingClassCommandArgs(SilLabelInfo destination, IEnumerable<Image> images)
    {
      // Destination describes the class after the new images have been added to it.
      Destination = destination;
      Images = images;
    }

    /// <summary>
    /// Gets the destination class (with changes)
    /// </summary>
    public SilLabelInfo Destination { get; private set; }

    /// <summary>
    /// Gets the new images
    /// </summary>
    public IEnumerable<Image> Images { get; private set; }
  }
  /// <summary>
  /// Actual arguments for RemoveSamplesCommand (and RequestRemoveSamples).
  /// </summary>
  public class RemoveSamplesCommandArgs
  {
    /// <summary>
    /// Creates a new instance of RemoveSamplesCommandArgs
    /// </summary>
    /// <param name="cls">The class to remove samples from</param>
    /// <param name="images">The removed images</param>
    /// <param name="doUpdates">Refresh internal caches</param>
    public RemoveSamplesCommandArgs(SilLabelInfo cls, IEnumerable<Image> images, bool doUpdates)
    {
      Class = cls;
      Images = images;
      // Passing false leaves the internal caches unrefreshed, so several removals can run in a row
      // before one final refresh.
      DoUpdates = doUpdates;
    }

    /// <summary>
    /// Convenience constructor with doUpdates = true (refresh internal caches)
    /// </summary>
    /// <param name="cls">The class to remove samples from</param>
    /// <param name="images">The removed images</param>
    public RemoveSamplesCommandArgs(SilLabelInfo cls, IEnumerable<Image> images) : this(cls, images, true)
    { }

    /// <summary>
    /// Gets the class to remove samples from
    /// </summary>
    public SilLabelInfo Class { get; private set; }

    /// <summary>
    /// Gets the removed images
    /// </summary>
    public IEnumerable<Image> Images { get; private set; }

    /// <summary>
    /// Gets whether to refresh internal caches
    /// </summary>
    public bool DoUpdates { get; private set; }

  }
}
