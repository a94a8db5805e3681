using System;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using Microsoft.Practices.Prism.Mvvm;

namespace TeachBench.Base.ViewModels
{
    /// <summary>
    /// Helpers to ask an INotifyDataErrorInfo source whether one property has errors.
    /// </summary>
    public static class NotifyDataErrorInfoExtensions
    {
        /// <summary>
        /// Determines if the given INotifyDataErrorInfo instance has errors for the specified property.
        /// </summary>
        /// <param name="errorInfo">The related INotifyDataErrorInfo instance.</param>
        /// <param name="propertyName">The name of the Property to check for Errors.</param>
        /// <returns>Returns TRUE if the object has Errors in the specified property.</returns>
        public static bool HasPropertyErrors(this INotifyDataErrorInfo errorInfo, string propertyName)
        {
            // Cast to string throws if the source reports errors that are not strings.
            return errorInfo.GetErrors(propertyName).Cast<string>().Any();
        }

        /// <summary>
        /// Determines if the given INotifyDataErrorInfo instance has errors for the specified property.
        /// </summary>
        /// <typeparam name="T">The type of the given Property.</typeparam>
        /// <param name="errorInfo">The related INotifyDataErrorInfo instance.</param>
        /// <param name="propertyExpression">The property expression to check for.</param>
        /// <returns>Returns TRUE if the object has Errors in the specified property.</returns>
        public static bool HasPropertyErrors<T>(this INotifyDataErrorInfo errorInfo, Expression<Func<T>> propertyExpression)
        {
            // The expression must name a property, e.g. () => Width gives "Width".
            return errorInfo.HasPropertyErrors(PropertySupport.ExtractPropertyName(propertyExpression));
        }
    }
}
