namespace PritaNor.Blaise.Runtime.ClientLogicAsync
{
    using System;
    using System.Linq;
    using System.ServiceModel;
    using System.ServiceModel.Channels;

    using PritaNor.Blaise.Runtime.ClientLogic;
    using PritaNor.Blaise.Shared.ServiceModelEx;

    /// <summary>
    /// Helper class to create bindings / endpointaddresses
    /// </summary>
    internal static class LogicHelper
    {
        /// <summary>
        /// Creates the binding.
        /// </summary>
        /// <param name="endpoint">The endpoint.</param>
        /// <returns>The binding.</returns>
        internal static Binding CreateBinding(IServerDefinition endpoint)
        {
            // Only an exact "https" binding name, in any case, gets transport security; null,
            // empty or any other value falls back to plain HTTP.
            Binding binding = null;
            if (StringComparer.InvariantCultureIgnoreCase.Equals(endpoint.Binding, "https"))
            {
                binding = new LargeMessageBasicHttpBinding(BasicHttpSecurityMode.Transport);
            }
            else
            {
                binding = new LargeMessageBasicHttpBinding(BasicHttpSecurityMode.None);
            }
            return binding;
        }

        /// <summary>
        /// Creates the binding.
        /// </summary>
        /// <param name="address">The address.</param>
        /// <returns>The binding.</returns>
        internal static Binding CreateBinding(string address)
        {
            Binding binding = null;
            if (address.StartsWith("https", StringComparison.OrdinalIgnoreCase))
            {
                binding = new LargeMessageBasicHttpBinding(BasicHttpSecurityMode.Transport);
            }
            else
            {
                binding = new LargeMessageBasicHttpBinding(BasicHttpSecurityMode.None);
            }

            return binding;
        }

        /// <summary>
        /// Creates the end point address.
        /// </summary>
        /// <param name="address">The endpointsub address.</param>
        /// <param name="endpoint">The endpoint.</param>
        /// <returns> The endpoint address.</returns>
        internal static EndpointAddress CreateEndPointAddress(string address, IServerDefinition endpoint)
        {
            string host = endpoint.ServerName;

            // add [] when host has ipv6 address to make the URI valid
            if (host.Contains(':'))
            {
                // A colon can only appear in the host part for an IPv6 literal, so "::1" becomes
                // "[::1]" before it is placed in the format string.
                host = "[" + host + "]";
            }

            if (!string.IsNullOrEmpty(endpoint.Binding) && !string.IsNullOrWhiteSpace(endpoint.Binding))
            {
                address = address.Replace("http", endpoint.Binding);
            }

            return new EndpointAddress(string.Format(address, host, endpoint.Port));
        }
    }
}
