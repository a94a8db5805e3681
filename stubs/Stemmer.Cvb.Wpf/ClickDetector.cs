// Stand-in for the imaging SDK's WPF click detection: a click is a press and a release of the same mouse
// button on an element with the mouse moved by less than the system's drag distance in between.
using System;
using System.Windows;
using System.Windows.Input;

namespace Stemmer.Cvb.Wpf
{
  /// <summary>Which clicks a detector reports.</summary>
  public enum MouseEventFilter
  {
    /// <summary>Clicks of the left button.</summary>
    Left,
    /// <summary>Clicks of the left button.</summary>
    LeftButton = Left,
    /// <summary>Clicks of the left button, the button that performs actions.</summary>
    PerformAction = Left,
    /// <summary>Clicks of any button.</summary>
    Any,
  }

  /// <summary>What happens to the mouse events of a reported click.</summary>
  public enum EventPolicy
  {
    /// <summary>The release goes on to the element's parents.</summary>
    Bubble,
    /// <summary>The release is marked handled: no other click detector above the element reports it.</summary>
    Manual,
    /// <summary>The release is marked handled: no other click detector above the element reports it.</summary>
    AllowSingleHandler = Manual,
  }

  public class MouseClickEventArgs : EventArgs
  {
    public MouseClickEventArgs(MouseButton button, Point position) { Button = button; Position = position; }

    public MouseButton Button { get; }

    /// <summary>Where the click was, relative to the element watched.</summary>
    public Point Position { get; }
  }

  /// <summary>Reports the clicks on an element (MouseClick's sender is the element).</summary>
  public class ClickDetector : IDisposable
  {
    private readonly UIElement _element;
    private MouseButton? _button;
    private Point _pressedAt;

    public ClickDetector(UIElement element)
    {
      _element = element ?? throw new ArgumentNullException(nameof(element));
      _element.MouseDown += Element_MouseDown;
      _element.MouseUp += Element_MouseUp;
    }

    public MouseEventFilter EventFilter { get; set; } = MouseEventFilter.Left;

    public EventPolicy Policy { get; set; } = EventPolicy.Bubble;

    public event EventHandler<MouseClickEventArgs> MouseClick;

    private bool Accepts(MouseButton button) => EventFilter == MouseEventFilter.Any || button == MouseButton.Left;

    private void Element_MouseDown(object sender, MouseButtonEventArgs e)
    {
      _button = Accepts(e.ChangedButton) ? e.ChangedButton : (MouseButton?)null;
      _pressedAt = e.GetPosition(_element);
    }

    private void Element_MouseUp(object sender, MouseButtonEventArgs e)
    {
      if (_button != e.ChangedButton)
        return;
      _button = null;
      var at = e.GetPosition(_element);
      if (Math.Abs(at.X - _pressedAt.X) >= SystemParameters.MinimumHorizontalDragDistance
          || Math.Abs(at.Y - _pressedAt.Y) >= SystemParameters.MinimumVerticalDragDistance)
        return;
      MouseClick?.Invoke(_element, new MouseClickEventArgs(e.ChangedButton, at));
      if (Policy != EventPolicy.Bubble)
        e.Handled = true;
    }

    public void Dispose()
    {
      _element.MouseDown -= Element_MouseDown;
      _element.MouseUp -= Element_MouseUp;
    }
  }
}

namespace Stemmer.Cvb.Wpf.Converters
{
  using System.Globalization;
  using System.Windows.Data;

  /// <summary>The third value when the first two are equal, else the fourth.</summary>
  public class TernaryEqualityCheckConverter : IMultiValueConverter
  {
    public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
      => Equals(values[0], values[1]) ? values[2] : values[3];

    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
    {
      throw new NotSupportedException();
    }
  }
}
