/*
 * Synchronous client for the reporting service. Each call builds a fresh ReportingServiceClient
 * over a large-message HTTP binding with no transport security, and attaches an endpoint behavior
 * bound to this proxy. It then runs the call through ClientCommunicationAction.Using together with
 * RefreshTokenAction(), copying the result from the lambda into a local that is returned.
 */
using PritaNor.Blaise.Administer.DataContract.Reporting;
using PritaNor.Blaise.Administer.Reporting.IServiceContract;
using PritaNor.Blaise.Constants;
using PritaNor.Blaise.Runtime.DataContract.Common.State;
using PritaNor.Blaise.Security;
using PritaNor.Blaise.Security.ClientProxy;
using PritaNor.Blaise.Shared.ServiceModelEx;
using System;
using System.ServiceModel;


namespace PritaNor.Blaise.Administer.Reporting.ClientProxy
{
    public class ReportingServiceClientProxy : TokenClientProxy,
                                                IReportingService,
                                                IReportingServiceJune2015
    {
        public ReportingServiceClientProxy(string servername, int port, BlaiseTokens tokens)
            : base(servername, port, ServiceNames.ReportingAddress, tokens) { }

        /// <summary>
        /// The method is virtual, so a subclass can supply its own client, and it creates a new
        /// instance for every operation rather than caching one.
        /// </summary>
        protected virtual ReportingServiceClient CreateProxy()
        {
            // Security mode None and client credential type None leave the binding with no
            // transport security and no HTTP client credentials.
            var binding = new LargeMessageBasicSecureHttpBinding(BasicHttpSecurityMode.None)
            {
                Security = { Transport = { ClientCredentialType = HttpClientCredentialType.None } }
            };

            var endpointAddress = new EndpointAddress(string.Format(ServiceNames.ReportingAddress, ServerName, Port));
            var proxy = new ReportingServiceClient(binding, endpointAddress);

            // The behavior is constructed with this proxy, so every generated client is tied back
            // to its owning proxy.
            var endpointBehavior = new BlaiseClientEndpointBehavior(this);
            proxy.Endpoint.EndpointBehaviors.Add(endpointBehavior);

            return proxy;
        }

        public ReportingInfo GetReportingInfoForSurvey(Guid instrumentId, string serverpark)
        {
            ReportingInfo returnValue = null;
            // returnValue stays null if the lambda never assigns it.
            ClientCommunicationAction.Using(CreateProxy(), client => { returnValue = client.GetReportingInfoForSurvey(instrumentId, serverpark); }, RefreshTokenAction());

            return returnValue;
        }

        public VersionResponse GetVersionResponse()
        {
            VersionResponse returnValue = null;
            ClientCommunicationAction.Using(CreateProxy(), client => { returnValue = client.GetVersionResponse(); }, RefreshTokenAction());

            return returnValue;
        }

        /// <summary>
        /// Uses the same Management port kind as the asynchronous proxy.
        /// </summary>
        public override ServicePortKind ServiceConfigurationPortKind()
        {
            return ServicePortKind.Management;
        }
    }
}
