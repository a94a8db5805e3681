// Stand-in for the imaging SDK's object API: small helpers of the Stemmer.Cvb namespace that the
// WPF parts use (a property change with old and new value; a reference to a variable; a value set for
// the length of a scope).
using System;

namespace Stemmer.Cvb
{
  public class PropertyValueChangedEventArgs<T> : EventArgs
  {
    public PropertyValueChangedEventArgs(T oldValue, T newValue)
    {
      OldValue = oldValue;
      NewValue = newValue;
    }

    public T OldValue { get; }
    public T NewValue { get; }
  }

  /// <summary>Reads and writes a variable through a getter and a setter.</summary>
  public class Ref<T>
  {
    private readonly Func<T> _get;
    private readonly Action<T> _set;

    public Ref(Func<T> getter, Action<T> setter)
    {
      _get = getter ?? throw new ArgumentNullException(nameof(getter));
      _set = setter ?? throw new ArgumentNullException(nameof(setter));
    }

    public T Value
    {
      get => _get();
      set => _set(value);
    }
  }

  /// <summary>Sets a variable to a value and puts the previous value back when disposed.</summary>
  public sealed class ScopedState<T> : IDisposable
  {
    private readonly Ref<T> _target;
    private readonly T _previous;
    private bool _disposed;

    public ScopedState(Ref<T> target, T value)
    {
      _target = target ?? throw new ArgumentNullException(nameof(target));
      _previous = target.Value;
      target.Value = value;
    }

    public void Dispose()
    {
      if (_disposed)
        return;
      _disposed = true;
      _target.Value = _previous;
    }
  }
}
