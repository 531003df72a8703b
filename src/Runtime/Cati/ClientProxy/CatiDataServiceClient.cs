/*
 * Builds a WCF client for the CATI data service from a binding name, a machine name and a port,
 * then forwards each service call over the resulting channel. The constructor passes the same
 * binding name to CreateBinding and CreateEndpoint, so the binding type and the address scheme
 * agree: "https", "net.tcp", or plain HTTP for anything else. Calls from older contract versions
 * cast the channel to that contract before invoking it. The 201606 calls use the channel directly.
 */
namespace PritaNor.Blaise.Runtime.Cati.ClientProxy
{
    using System;
    using System.ServiceModel;
    using System.ServiceModel.Channels;
    using static System.StringComparer;
    using DataContract.Cati;
    using DataContract.Cati.Actions;
    using DataContract.Common.State;
    using IServiceContract;
    using PritaNor.Blaise.Shared.ServiceModelEx;

    public class CatiDataServiceClient : ClientBase<ICatiDataService>, ICatiDataService, ICatiDataService201603, ICatiDataService2015
    {
        /// <summary>
        /// The binding and the endpoint are built by static helpers because both must exist before
        /// the ClientBase constructor runs.
        /// </summary>
        public CatiDataServiceClient(string binding, string machineName, int port)
            : base(CreateBinding(binding), CreateEndpoint(binding, machineName, port))
        {
        }

        public ActionResponse GetActionResponse(ActionResponseAction action)
        {
            // If the channel object does not implement ICatiDataService2015, this cast throws
            // InvalidCastException.
            return ((ICatiDataService2015)Channel).GetActionResponse(action);
        }

        public ActionResponse201603 GetActionResponse201603(ActionResponseAction201603 action)
        {
            return ((ICatiDataService201603)Channel).GetActionResponse201603(action);
        }

        public ActionResponse201606 GetActionResponse201606(ActionResponseAction201606 action)
        {
            return Channel.GetActionResponse201606(action);
        }

        public VersionResponse GetVersionResponse()
        {
            return ((ICatiDataService2015)Channel).GetVersionResponse();
        }

        public void SendVoidResponse201606(VoidResponseAction201606 action)
        {
            Channel.SendVoidResponse201606(action);
        }

        /// <summary>
        /// Only "https" gets transport security; "net.tcp" gets a TCP binding with no security; any
        /// other value, including null, gets an HTTP binding with no security.
        /// </summary>
        protected static Binding CreateBinding(string bind)
        {
            if (InvariantCultureIgnoreCase.Equals(bind, "https"))
            {
                var basicHTTPSBinding = new  LargeMessageBasicHttpBinding(BasicHttpSecurityMode.Transport)
                {
                    Security =
                    {
                        Transport = { ClientCredentialType = HttpClientCredentialType.None }
                    }
                };
                // Reader quotas are lifted to Int32.MaxValue only on the HTTPS branch; the TCP
                // branch raises only MaxReceivedMessageSize.
                basicHTTPSBinding.ReaderQuotas.MaxDepth = Int32.MaxValue;
                basicHTTPSBinding.ReaderQuotas.MaxNameTableCharCount = Int32.MaxValue;
                basicHTTPSBinding.ReaderQuotas.MaxStringContentLength = Int32.MaxValue;
                return basicHTTPSBinding;
            }
            if (InvariantCultureIgnoreCase.Equals(bind, "net.tcp"))
            {
                return new NetTcpBinding(SecurityMode.None) { MaxReceivedMessageSize = Int32.MaxValue };
            }
            return new LargeMessageBasicSecureHttpBinding(BasicHttpSecurityMode.None)
                {
                    Security =
                    {
                        Transport = { ClientCredentialType = HttpClientCredentialType.None }
                    }
                };
        }

        protected static EndpointAddress CreateEndpoint(string binding, string machineName, int port)
        {
            // Matching is case-insensitive, as in CreateBinding, so "HTTPS" or "Net.Tcp" pick the
            // same branch. Any other binding name leaves the formatted address unchanged.
            string URL = string.Format(Blaise.Constants.ServiceNames.CatiDataAddress, machineName, port);
            if (InvariantCultureIgnoreCase.Equals(binding, "net.tcp"))
            {
                URL = URL.Replace("http://", "net.tcp://");
            }
            else if (InvariantCultureIgnoreCase.Equals(binding, "https"))
            {
                URL = URL.Replace("http://", "https://");
            }
            return new EndpointAddress(URL);
        }
    }
}
