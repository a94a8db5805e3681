using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;


namespace TeachBench.Base
{
  /// <summary>
  /// Provides a static utility class to access the localized resources
  /// of the application</summary>
  /// <remarks>
  /// This helper class is useful to register toolbox-specific language dictionaries</remarks>
  public static class Localization
  {


    /// <summary>
    /// Needs Application.Current to implement ITeachBenchApp, otherwise a NullReferenceException is
    /// thrown.
    /// </summary>
    public static void RegisterDefaultLanguageDictionary(ResourceDictionary dict)
    {
      (Application.Current as ITeachBenchApp).RegisterDefaultLanguageDictionary(dict);
    }

    /// <summary>
    /// Binds a dependency property to an application resource</summary>
    /// <param name="obj">
    /// The object to set the binding on</param>
    /// <param name="property">
    /// The target dependency property</param>
    /// <param name="stringKey">
    /// The key of the resource to be bound</param>
    /// <exception cref="ArgumentNullException">
    /// <paramref name="obj"/> is <see langword="null"/>.
    /// - or -
    /// <paramref name="property"/> is <see langword="null"/>.
    /// - or -
    /// <paramref name="stringKey"/> is <see langword="null"/>.</exception>
    public static void SetResourceBinding(DependencyObject obj, 
      DependencyProperty property, string stringKey)
    {
      // The resource is read once and the binding source is that value, so a later dictionary swap
      // does not update the target.
      var newBind = new Binding { Source = Application.Current.FindResource(stringKey) };
      BindingOperations.SetBinding(obj, property, newBind);
    }

    public static string GetString(string key)
    {
      // FindResource throws if the key is missing; a value that is not a string makes the cast
      // throw.
      return (string)Application.Current.FindResource(key);
    }

    public static bool TryGetString(string key, out string value)
    {
      // Never throws for a missing key; a value that is not a string also gives false.
      value = Application.Current.TryFindResource(key) as string;
      return value != null;
    }
  } // class Localization
} // namespace TeachBench.Base
