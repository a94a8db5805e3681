// Stand-in for Prism's Microsoft.Practices.Prism.Mvvm (BindableBase, PropertySupport).
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Microsoft.Practices.Prism.Mvvm
{
    /// <summary>Base class that raises PropertyChanged for its properties.</summary>
    public abstract class BindableBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual bool SetProperty<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
        {
            if (Equals(storage, value))
                return false;
            storage = value;
            OnPropertyChanged(propertyName);
            return true;
        }

        /// <summary>
        /// This is not virtual here, unlike Prism's BindableBase, so subclasses cannot override it.
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected void OnPropertyChanged<T>(Expression<Func<T>> propertyExpression)
        {
            OnPropertyChanged(PropertySupport.ExtractPropertyName(propertyExpression));
        }
    }

    /// <summary>Reads a property name from a lambda such as <c>() => Name</c>.</summary>
    public static class PropertySupport
    {
        public static string ExtractPropertyName<T>(Expression<Func<T>> propertyExpression)
        {
            if (propertyExpression == null)
                throw new ArgumentNullException(nameof(propertyExpression));
            if (!(propertyExpression.Body is MemberExpression member))
                throw new ArgumentException("The expression is not a member access expression.", nameof(propertyExpression));
            if (!(member.Member is PropertyInfo property))
                throw new ArgumentException("The member access expression does not access a property.", nameof(propertyExpression));
            if (property.GetGetMethod(true).IsStatic)
                throw new ArgumentException("The referenced property is a static property.", nameof(propertyExpression));
            return member.Member.Name;
        }
    }
}
