/*
 * Minimal property-change base marked for data contract serialization. It raises change notices by
 * name or by property expression and offers a SetProperty helper that assigns and notifies only
 * when the value differs.
 */
using Microsoft.Practices.Prism.Mvvm;
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

namespace TeachBench.Base.ViewModels
{
    [DataContract]
    public class SerializableNotificationObject : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected void OnPropertyChanged<T>(Expression<Func<T>> propertyExpression)
        {
            string propertyName = PropertySupport.ExtractPropertyName(propertyExpression);
            this.OnPropertyChanged(propertyName);
        }

        protected virtual bool SetProperty<T>(ref T storage, T value,
                    [CallerMemberName] String propertyName = null)
        {
            // object.Equals boxes value types and treats two nulls as equal; when nothing changes,
            // the method returns false without raising anything.
            if (object.Equals(storage, value))
                return false;

            storage = value;
            this.OnPropertyChanged(propertyName);
            return true;
        }
    }
}
