// Stand-in for Prism's Microsoft.Practices.Prism.ViewModel (ErrorsContainer).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Microsoft.Practices.Prism.Mvvm;

namespace Microsoft.Practices.Prism.ViewModel
{
    /// <summary>Keeps validation errors per property and reports each change through a callback.</summary>
    public class ErrorsContainer<T>
    {
        private static readonly T[] NoErrors = new T[0];
        private readonly Action<string> _raiseErrorsChanged;
        private readonly Dictionary<string, List<T>> _validationResults = new Dictionary<string, List<T>>();

        public ErrorsContainer(Action<string> raiseErrorsChanged)
        {
            _raiseErrorsChanged = raiseErrorsChanged ?? throw new ArgumentNullException(nameof(raiseErrorsChanged));
        }

        public bool HasErrors => _validationResults.Count != 0;

        public IEnumerable<T> GetErrors(string propertyName)
        {
            string key = propertyName ?? string.Empty;
            return _validationResults.TryGetValue(key, out var errors) ? errors : (IEnumerable<T>)NoErrors;
        }

        public void ClearErrors<TProperty>(Expression<Func<TProperty>> propertyExpression)
        {
            ClearErrors(PropertySupport.ExtractPropertyName(propertyExpression));
        }

        public void ClearErrors(string propertyName)
        {
            SetErrors(propertyName, new List<T>());
        }

        public void SetErrors<TProperty>(Expression<Func<TProperty>> propertyExpression, IEnumerable<T> propertyErrors)
        {
            SetErrors(PropertySupport.ExtractPropertyName(propertyExpression), propertyErrors);
        }

        public void SetErrors(string propertyName, IEnumerable<T> newValidationResults)
        {
            string key = propertyName ?? string.Empty;
            bool hadErrors = _validationResults.ContainsKey(key);
            bool hasErrors = newValidationResults != null && newValidationResults.Any();
            if (hasErrors)
            {
                _validationResults[key] = new List<T>(newValidationResults);
                // In this stub a null property name reaches the callback as null, both here and on
                // removal below. Prism's container passes the key it stores under instead, which
                // is the empty string.
                _raiseErrorsChanged(propertyName);
            }
            else if (hadErrors)
            {
                _validationResults.Remove(key);
                _raiseErrorsChanged(propertyName);
            }
        }
    }
}
