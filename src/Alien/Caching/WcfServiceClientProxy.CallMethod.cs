/*
 * Calls one method of an external WCF service through a generated proxy assembly loaded into the
 * separate _appDomain. CallMethod creates a ProxyInvoker there once and forwards every call to it.
 * For each call, the invoker loads the proxy, picks the contract by name and namespace, and builds
 * a basic HTTP client for _address. It then invokes the method by reflection and aborts the
 * client.
 */
using System;
using System.Linq;
using System.Reflection;
using System.ServiceModel;

namespace PritaNor.Blaise.Alien.Caching
{
    internal partial class WcfServiceClientProxy
    {
        /// <summary>
        /// Created on the first call and reused; derived from MarshalByRefObject, so calls reach it
        /// through a remoting proxy.
        /// </summary>
        private ProxyInvoker _invoker;

        #region IWcfServiceClientProxy Members

        /// <summary>
        /// The proxy assembly is loaded into this address's own AppDomain, so unloading the domain
        /// frees it again.
        /// </summary>
        public object CallMethod(string methodName, string contractName, string nameSpace, object[] arguments)
        {
            if (_invoker == null)
            {
                _invoker = (ProxyInvoker)_appDomain.CreateInstanceFromAndUnwrap(typeof(ProxyInvoker).Assembly.Location, typeof(ProxyInvoker).FullName);
            }
            return _invoker.Invoke(_proxyFileName, _address, methodName, contractName, nameSpace, arguments);
        }

        #endregion

        /// <summary>
        /// Runs inside the proxy's AppDomain: finds the generated client of the contract and calls
        /// the method on it over basic HTTP.
        /// </summary>
        internal class ProxyInvoker : MarshalByRefObject
        {
            public object Invoke(string proxyFileName, string address, string methodName, string contractName, string nameSpace, object[] arguments)
            {
                Assembly proxy = Assembly.LoadFrom(proxyFileName);
                // First throws InvalidOperationException when no interface matches.
                Type contract = proxy.GetTypes().First(t => t.IsInterface && IsContract(t, contractName, nameSpace));
                Type clientType = proxy.GetTypes().First(t => !t.IsAbstract && contract.IsAssignableFrom(t) && typeof(ICommunicationObject).IsAssignableFrom(t));
                // An https scheme, in any case, selects transport security; any other address gets
                // none.
                BasicHttpBinding binding = new BasicHttpBinding(address.StartsWith("https", StringComparison.OrdinalIgnoreCase) ? BasicHttpSecurityMode.Transport : BasicHttpSecurityMode.None);
                object client = Activator.CreateInstance(clientType, binding, new EndpointAddress(address));
                // The finally block aborts the client after every call, whether it succeeded or
                // failed.
                try
                {
                    return contract.GetMethod(methodName).Invoke(client, arguments);
                }
                catch (TargetInvocationException ex)
                {
                    // Unwraps the reflection wrapper so callers see the service's own exception.
                    throw ex.InnerException;
                }
                finally
                {
                    ((ICommunicationObject)client).Abort();
                }
            }

            private static bool IsContract(Type type, string contractName, string nameSpace)
            {
                ServiceContractAttribute attribute = (ServiceContractAttribute)Attribute.GetCustomAttribute(type, typeof(ServiceContractAttribute));
                // A missing attribute name falls back to the type name, and a missing namespace to
                // WCF's default; a null or empty nameSpace matches any.
                return attribute != null && (attribute.Name ?? type.Name) == contractName && (string.IsNullOrEmpty(nameSpace) || (attribute.Namespace ?? "http://tempuri.org/") == nameSpace);
            }
        }
    }
}
