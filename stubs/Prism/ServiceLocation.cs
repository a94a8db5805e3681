// Stand-in for Microsoft.Practices.ServiceLocation (the common service locator), written from its
// callers in the tree.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Practices.ServiceLocation
{
    /// <summary>Resolves registered services by type and optional key.</summary>
    public interface IServiceLocator : IServiceProvider
    {
        object GetInstance(Type serviceType);
        object GetInstance(Type serviceType, string key);
        IEnumerable<object> GetAllInstances(Type serviceType);
        TService GetInstance<TService>();
        TService GetInstance<TService>(string key);
        IEnumerable<TService> GetAllInstances<TService>();
    }

    public delegate IServiceLocator ServiceLocatorProvider();

    /// <summary>Holds the application's service locator.</summary>
    public static class ServiceLocator
    {
        private static ServiceLocatorProvider _provider;

        public static IServiceLocator Current
        {
            get
            {
                if (_provider == null)
                    throw new InvalidOperationException("ServiceLocationProvider must be set.");
                return _provider();
            }
        }

        public static void SetLocatorProvider(ServiceLocatorProvider newProvider)
        {
            _provider = newProvider;
        }
    }

    /// <summary>Raised when a service cannot be resolved.</summary>
    [Serializable]
    public class ActivationException : Exception
    {
        public ActivationException() { }
        public ActivationException(string message) : base(message) { }
        public ActivationException(string message, Exception innerException) : base(message, innerException) { }
    }

    /// <summary>Implements the generic members over the three type-based ones.</summary>
    public abstract class ServiceLocatorImplBase : IServiceLocator
    {
        /// <summary>
        /// Unlike the library's ServiceLocatorImplBase, where these public members are virtual,
        /// none of them can be overridden in this stub.
        /// </summary>
        public object GetService(Type serviceType) => GetInstance(serviceType, null);

        public object GetInstance(Type serviceType) => GetInstance(serviceType, null);

        public object GetInstance(Type serviceType, string key)
        {
            try
            {
                return DoGetInstance(serviceType, key);
            }
            catch (ActivationException)
            {
                // An ActivationException from DoGetInstance is rethrown unchanged in this stub,
                // while the library wraps every exception, this kind included, in a new
                // ActivationException.
                throw;
            }
            catch (Exception ex)
            {
                throw new ActivationException(
                    "Activation error occurred while trying to get instance of type " + serviceType.Name + ", key \"" + key + "\"", ex);
            }
        }

        public IEnumerable<object> GetAllInstances(Type serviceType)
        {
            try
            {
                return DoGetAllInstances(serviceType);
            }
            catch (Exception ex)
            {
                throw new ActivationException("Activation error occurred while trying to get all instances of type " + serviceType.Name, ex);
            }
        }

        public TService GetInstance<TService>() => (TService)GetInstance(typeof(TService), null);

        public TService GetInstance<TService>(string key) => (TService)GetInstance(typeof(TService), key);

        public IEnumerable<TService> GetAllInstances<TService>() => GetAllInstances(typeof(TService)).Cast<TService>();

        protected abstract object DoGetInstance(Type serviceType, string key);

        protected abstract IEnumerable<object> DoGetAllInstances(Type serviceType);
    }
}
