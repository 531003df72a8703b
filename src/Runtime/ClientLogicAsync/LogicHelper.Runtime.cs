/*
 * Builds WCF bindings and endpoint addresses for clients: transport security is chosen when the
 * binding name or address scheme is https, and none otherwise. Addresses come from filling a
 * template with the server name and port.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Linq;
using PritaNor.Blaise.Shared.ServiceModelEx;

namespace PritaNor.Blaise.Runtime.ClientLogicAsync
{
    static class LogicHelper
    {
        internal static Binding CreateBinding(Runtime.ClientLogic.IServerDefinition endpoint)
        {
            Binding binding = null;

            // This is a case-insensitive exact match, so "HTTPS" selects transport security, while
            // a null or any other value falls back to none.
            if (System.StringComparer.InvariantCultureIgnoreCase.Equals(endpoint.Binding, "https"))
                binding = new LargeMessageBasicHttpBinding(BasicHttpSecurityMode.Transport);
            else
                binding = new LargeMessageBasicHttpBinding(BasicHttpSecurityMode.None);

            return binding;
        }


        internal static Binding CreateBinding(string address)
        {
            Binding binding = null;

            if (address.StartsWith("https", StringComparison.InvariantCultureIgnoreCase))
                binding = new LargeMessageBasicHttpBinding(BasicHttpSecurityMode.Transport);
            else
                binding = new LargeMessageBasicHttpBinding(BasicHttpSecurityMode.None);

            return binding;

        }


        /// <summary>Creates the end point address</summary>
        internal static EndpointAddress CreateEndPointAddress(string address, ClientLogic.IServerDefinition endpoint)
        {
            string machineName = endpoint.ServerName;

            // A name containing ':' is treated as an IPv6 literal and bracketed, so "::1" with
            // port 80 formats as "[::1]:80" instead of clashing with the port separator.
            if (machineName.Contains(':'))
                machineName = '[' + machineName + ']';

            if (!String.IsNullOrEmpty(endpoint.Binding) && !String.IsNullOrWhiteSpace(endpoint.Binding))
            {
                // replace the protocol
                address = address.Replace("http", endpoint.Binding);
            }

            // Every "http" in the template has already been replaced; String.Format now fills {0}
            // with the host and {1} with the port.
            return new EndpointAddress(string.Format(address, machineName, endpoint.Port));
        }
    }
}
