using Microsoft.Practices.Prism.Mvvm;
using Microsoft.Practices.Prism.ViewModel;
using Stemmer.Cvb;
using System;
using System.ComponentModel;
using System.Configuration;
using System.Linq.Expressions;
using System.Reflection;



namespace TeachBench.Base
{
  /// <summary>
  /// Base class for property singletons</summary>
  public abstract class SettingsContainerBase : BindableBase, ISettingsContainer, INotifyDataErrorInfo
  {
    #region Construction and Destruction
    /// <summary>
    /// Initializes <see cref="SettingsContainerBase"/> instance</summary>
    /// <param name="settings">
    /// The object that stores and provides application settings 
    /// to this property container</param>
    /// <param name="name">
    /// The name of this settings container</param>
    /// <exception cref="NullReferenceException">
    /// <paramref name="settings"/> is <see langword="null"/>.</exception>
    protected SettingsContainerBase(
      ApplicationSettingsBase settings,
      string name)
    {
      Name = name;
      ReferredSettings = settings;
      // Each error change raises ErrorsChanged with the name of the affected property.
      ErrorsContainer = new ErrorsContainer<string>(propertyName =>
        ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(propertyName)));
      // The subscription is never removed, so the settings object keeps this container alive.
      settings.PropertyChanged += Settings_PropertyChanged;
    }
    #endregion

    #region Properties

    /// <summary>
    /// Property that yields access to the application settings 
    /// object this singleton refers to</summary>
    [Browsable(false)]
    public ApplicationSettingsBase ReferredSettings { get; private set; }
    #endregion

    #region Methods
    /// <summary>
    /// Sets up handling of property changes when the <see cref="ReferredSettings"/>
    /// have been changed</summary>
    /// <param name="sender">
    /// The sender of the message</param>
    /// <param name="e">
    /// The event arguments</param>
    protected virtual void Settings_PropertyChanged(object sender, 
      PropertyChangedEventArgs e)
    {
      // Set while SetBindableProperty is running, so a write this class makes itself does not
      // raise a second notification.
      if (_suppressPropertyChangedEvent)
        return;

      // Only public properties whose name matches the settings key and that are not marked
      // Browsable(false) are forwarded.
      foreach (var prop in GetType().GetProperties())
        if (prop.Name == e.PropertyName && IsBrowsableProperty(prop))
        {
          // Only the notification matters here, and it is raised even when the new value equals a
          // type's default (e.g. after Reset or Reload).
          OnPropertyChanged(e.PropertyName);
        }
    }

    private static bool IsBrowsableProperty(PropertyInfo p)
    {
      // A property without a Browsable attribute counts as browsable.
      var res = true;
      var attr = Attribute.GetCustomAttribute(p, typeof(BrowsableAttribute));
      if (attr == null)
        return res;
      return ((BrowsableAttribute)attr).Browsable;
    }

    /// <summary>
    /// Sets the property value using <see cref="BindableBase.SetProperty"/></summary>
    protected void SetBindableProperty<TObj, T>(TObj obj, Expression<Func<TObj, T>> ex, T val)
    {
      // The scope sets the flag and puts back the previous value when it ends.
      using (new ScopedState<bool>(
        new Ref<bool>(() => _suppressPropertyChangedEvent,
                      v => _suppressPropertyChangedEvent = v), true))
      {
        var prop = (PropertyInfo)((MemberExpression)ex.Body).Member;
        var tmp = prop.GetValue(obj);
        // Values that are already equal return early, with no write and no notification.
        if (object.Equals(tmp, val))
          return;
        prop.SetValue(obj, val);
        // Throws InvalidCastException if the current value is null and T is a value type.
        var bckup = (T)tmp;
        SetProperty(ref bckup, val, prop.Name);
      }
    }

    /// <summary>
    /// Method to retrieve the value of a certain property by its name</summary>
    /// <param name="propertyName">
    /// The name of the property</param>
    /// <returns>
    /// The value of that property</returns>
    public object GetValue(string propertyName)
    {
      var type = GetType();
      try
      {
        // Any failure, such as an unknown name or a property with no getter, gives null instead of
        // an exception.
        return type.GetProperty(propertyName).GetAccessors(false)[0].Invoke(this, null);
      }
      catch
      { return null; }
    }

    /// <summary>
    /// Method to retrieve the value of a certain property by its name</summary>
    /// <typeparam name="T">
    /// The type of the property to set</typeparam>
    /// <param name="propertyName">
    /// The name of the property</param>
    /// <returns>
    /// The value of that property</returns>
    public T GetValue<T>(string propertyName)
    {
      // When the property is missing, null unboxed into a value type T throws here.
      return (T)GetValue(propertyName);
    }
    #endregion

    #region State
    private bool _suppressPropertyChangedEvent;
    #endregion

    #region Properties
    /// <summary>
    /// Retrieves the name of this setting instance. The name is not necessarily unique.</summary>
    [Browsable(false)]
    public string Name { get; private set; }
    #endregion

    #region Methods
    /// <summary>
    /// Saves the settings from this instance persistently.
    /// This calls through to <see cref="ApplicationSettingsBase.Save"/></summary>
    /// <seealso cref="Save"/>
    public void Save()
    {
      ReferredSettings.Save();
    }

    /// <summary>
    /// Reloads saved values</summary>
    /// <seealso cref="Reset"/>
    public void Reload()
    {
      ReferredSettings.Reload();
    }

    /// <summary>
    /// Resets the setting to its defaults</summary>
    /// <seealso cref="Reload"/>
    public void Reset()
    {
      ReferredSettings.Reset();
    }

    /// <summary>
    /// Clears the error container</summary>
    public void ClearErrors()
    {
      // The container is replaced, not cleared, so the errors stored before are dropped.
      ErrorsContainer = new ErrorsContainer<string>(propertyName =>
        ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(propertyName)));
      // An empty property name signals that the errors of every property may have changed.
      ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(string.Empty));
    }
    #endregion

    #region Protected Properties
    /// <summary>
    /// Retrieves the dynamic errors container</summary>
    protected ErrorsContainer<string> ErrorsContainer { get; private set; }
    #endregion

    #region INotifyDataErrorInfo
    /// <summary>
    /// <see cref="INotifyDataErrorInfo"/> implementation</summary>
    public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

    /// <summary>
    /// <see cref="INotifyDataErrorInfo"/> implementation</summary>
    public System.Collections.IEnumerable GetErrors(string propertyName)
    {
      return ErrorsContainer.GetErrors(propertyName);
    }

    /// <summary>
    /// <see cref="INotifyDataErrorInfo"/> implementation</summary>
    [Browsable(false)]
    public bool HasErrors
    {
      get { return ErrorsContainer.HasErrors; }
    }
    #endregion
  } // class SettingsContainerBase
} // namespace TeachBench.Base
