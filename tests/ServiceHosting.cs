using System;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace PritaNor.Blaise.Tests
{
    /// <summary>
    /// Hosts a service object in Mono's ServiceHost on a free localhost port, at the address the
    /// project's ServiceNames format gives, for a proxy test to call.
    /// </summary>
    internal static class ServiceHosting
    {
        public static ServiceHost Open<TContract>(object service, string addressFormat, out int port, Binding binding = null)
        {
            port = TestPorts.Free();
            return Open<TContract>(service, addressFormat, port, binding);
        }

        /// <summary>
        /// On a given port, for several services of one server.
        /// </summary>
        public static ServiceHost Open<TContract>(object service, string addressFormat, int port, Binding binding = null)
        {
            var host = new ServiceHost(service);
            host.Description.Behaviors.Find<ServiceBehaviorAttribute>().InstanceContextMode = InstanceContextMode.Single;
            host.Description.Behaviors.Find<ServiceBehaviorAttribute>().IncludeExceptionDetailInFaults = true;
            host.AddServiceEndpoint(typeof(TContract), binding ?? new BasicHttpBinding(),
                                    string.Format(addressFormat, "localhost", port));
            host.Open();
            return host;
        }
    }
}
