// Stand-in for the imaging SDK's WPF feature overlays: a label above the rectangle, the feature point
// FeatureX/Y in image pixels with the feature extents relative to it; a feature overlay places itself on
// its display's overlay canvas (whose units are image pixels) from these.
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Stemmer.Cvb.Wpf.Overlays
{
  /// <summary>How an overlay's size follows the zoom of its display.</summary>
  public enum CoordinateMode
  {
    /// <summary>Placed and sized in image pixels.</summary>
    Image,
    /// <summary>Placed in image pixels, sized in screen pixels.</summary>
    ImageScale,
    /// <summary>Sized in screen pixels.</summary>
    Display,
  }

  /// <summary>A rectangle overlay with a text above it.</summary>
  public partial class LabeledRectOverlay : Control
  {
    public static readonly DependencyProperty TextProperty = DependencyProperty.Register(
      "Text", typeof(string), typeof(LabeledRectOverlay), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));
    public static readonly DependencyProperty CoordinatesProperty = DependencyProperty.Register(
      "Coordinates", typeof(CoordinateMode), typeof(LabeledRectOverlay), new FrameworkPropertyMetadata(CoordinateMode.Image));
    public static readonly DependencyProperty StrokeThicknessProperty = DependencyProperty.Register(
      "StrokeThickness", typeof(double), typeof(LabeledRectOverlay), new FrameworkPropertyMetadata(1.0, FrameworkPropertyMetadataOptions.AffectsRender));

    public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
    public CoordinateMode Coordinates { get => (CoordinateMode)GetValue(CoordinatesProperty); set => SetValue(CoordinatesProperty, value); }
    public double StrokeThickness { get => (double)GetValue(StrokeThicknessProperty); set => SetValue(StrokeThicknessProperty, value); }

    protected override void OnRender(DrawingContext dc)
    {
      base.OnRender(dc);
      if (string.IsNullOrEmpty(Text))
        return;
      var label = new FormattedText(Text, CultureInfo.CurrentCulture, FlowDirection.LeftToRight,
        new Typeface(FontFamily, FontStyle, FontWeight, FontStretch), FontSize, Foreground ?? Brushes.Black, 1.0);
      dc.DrawText(label, new Point(0, -label.Height));
    }
  }

  public partial class FeatureOverlay
  {
    public static readonly DependencyProperty FeatureXProperty = DependencyProperty.Register(
      "FeatureX", typeof(double), typeof(FeatureOverlay), new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
    public static readonly DependencyProperty FeatureYProperty = DependencyProperty.Register(
      "FeatureY", typeof(double), typeof(FeatureOverlay), new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

    /// <summary>The feature point in image pixels.</summary>
    public double FeatureX { get => (double)GetValue(FeatureXProperty); set => SetValue(FeatureXProperty, value); }
    public double FeatureY { get => (double)GetValue(FeatureYProperty); set => SetValue(FeatureYProperty, value); }

    /// <summary>Places the overlay on its canvas: the pixels of the feature extent around the feature point.</summary>
    protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
    {
      base.OnPropertyChanged(e);
      if (e.Property != FeatureXProperty && e.Property != FeatureYProperty && e.Property != FeatureExtentLeftProperty
          && e.Property != FeatureExtentTopProperty && e.Property != FeatureExtentRightProperty && e.Property != FeatureExtentBottomProperty)
        return;
      if (double.IsNaN(FeatureExtentLeft) || double.IsNaN(FeatureExtentTop) || double.IsNaN(FeatureExtentRight) || double.IsNaN(FeatureExtentBottom))
        return;
      ActualZoomFactor = 1;
      RelativeFeatureX = -FeatureExtentLeft;
      RelativeFeatureY = -FeatureExtentTop;
      Canvas.SetLeft(this, FeatureX + FeatureExtentLeft);
      Canvas.SetTop(this, FeatureY + FeatureExtentTop);
      Width = Math.Max(0, FeatureExtentRight - FeatureExtentLeft + 1);
      Height = Math.Max(0, FeatureExtentBottom - FeatureExtentTop + 1);
    }
  }
}
