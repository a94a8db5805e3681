/*
 * Finds members by name from an object's runtime type up through its base types, public or not,
 * instance or static. Call invokes the first method with a matching name and argument count; Get
 * and Set read or write the first field or property found.
 */
using System;
using System.Reflection;

namespace Tests.Support
{
  /// <summary>Reaches the private fields and handlers of the programs' forms, as their events do.</summary>
  public static class Reflect
  {
    private const BindingFlags All = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

    public static object Call(object target, string method, params object[] args)
    {
      // A Type given as target means a static call: its methods are searched and null is passed as
      // the instance.
      var type = target as Type ?? target.GetType();
      // Overloads with equal argument counts are not told apart; the first one reflection lists
      // wins.
      for (var t = type; t != null; t = t.BaseType)
        foreach (var m in t.GetMethods(All))
          if (m.Name == method && m.GetParameters().Length == args.Length)
          {
            // Unwrapping rethrows the handler's own exception to the test.
            try { return m.Invoke(target is Type ? null : target, args); }
            catch (TargetInvocationException e) { throw e.InnerException; }
          }
      throw new MissingMethodException(type.Name, method);
    }

    public static T Get<T>(object target, string name)
    {
      for (var t = target.GetType(); t != null; t = t.BaseType)
      {
        // Fields are tried before properties at each level.
        var f = t.GetField(name, All);
        if (f != null) return (T)f.GetValue(target);
        var p = t.GetProperty(name, All);
        if (p != null) return (T)p.GetValue(target);
      }
      throw new MissingMemberException(target.GetType().Name, name);
    }

    public static void Set(object target, string name, object value)
    {
      for (var t = target.GetType(); t != null; t = t.BaseType)
      {
        var f = t.GetField(name, All);
        if (f != null) { f.SetValue(target, value); return; }
        var p = t.GetProperty(name, All);
        if (p != null) { p.SetValue(target, value); return; }
      }
      throw new MissingMemberException(target.GetType().Name, name);
    }
  }
}
