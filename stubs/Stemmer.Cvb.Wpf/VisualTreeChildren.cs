// Stand-in for the imaging SDK's WPF assembly: the descendants of an element in the visual tree.
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace Stemmer.Cvb.Wpf
{
  public static class VisualTreeChildrenExtensions
  {
    /// <summary>Every descendant of type T, depth first in child order.</summary>
    public static IEnumerable<T> FindChildren<T>(this DependencyObject parent) where T : DependencyObject
    {
      if (parent == null)
        yield break;
      for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
      {
        var child = VisualTreeHelper.GetChild(parent, i);
        if (child is T found)
          yield return found;
        foreach (var descendant in FindChildren<T>(child))
          yield return descendant;
      }
    }
  }
}
