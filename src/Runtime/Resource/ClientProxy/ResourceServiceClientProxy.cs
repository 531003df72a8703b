/*
 * Implements three resource service contracts on the client side, sending each operation through a
 * newly built WCF client. The text in Binding chooses both the binding (secured HTTP, plain HTTP
 * or unsecured net.tcp) and the URI scheme of the endpoint, so CreateBinding and CreateEndpoint
 * must read the same value. CreateProxy formats the address from ServerName and Port, combines the
 * binding with that address and attaches a behavior that points back at this instance. Every
 * service method then makes one call on its own client through ClientCommunicationAction.Using and
 * passes it the result of RefreshTokenAction.
 */
using System;
using System.Collections.ObjectModel;
using System.Reflection;

using PritaNor.Blaise.Constants;
using PritaNor.Blaise.Runtime.DataContract.Resource;
using PritaNor.Blaise.Runtime.Resource.IServiceContract;
using PritaNor.Blaise.Security;
using PritaNor.Blaise.Security.ClientProxy;
using PritaNor.Blaise.Shared.ServiceModelEx;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;

namespace PritaNor.Blaise.Runtime.Resource.ClientProxy
{
    /// <summary>
    /// One class stands behind IResourceService and the two dated contracts, so callers holding any
    /// of them reach the methods in the region below.
    /// </summary>
    public class ResourceServiceClientProxy : TokenClientProxy,
        IResourceService, IResourceServiceNovember2015, IResourceServiceMarch2013
    {
        /// <summary>
        /// The same Resource2Address template passed to the base is formatted again in CreateProxy
        /// with ServerName and Port.
        /// </summary>
        public ResourceServiceClientProxy(string serverName, int port, BlaiseTokens tokens) :
            base(serverName, port, ServiceNames.Resource2Address, tokens)
        {
        }

        /// <summary>
        /// Virtual together with CreateEndpoint, so a subclass that changes scheme handling must
        /// override both to keep the binding and the address scheme matched.
        /// </summary>
        public virtual Binding CreateBinding()
        {
            // Binding names the scheme as text; the comparison ignores case, so "HTTPS" also
            // selects transport security.
            if (StringComparer.InvariantCultureIgnoreCase.Equals("https", Binding))
            {
                // Only this branch turns transport security on; the client credential type is left
                // as the binding constructor sets it.
                return new LargeMessageBasicHttpBinding(BasicHttpSecurityMode.Transport);
            }

            // Created before the net.tcp test because that branch copies its limits from this
            // binding.
            var binding = new LargeMessageBasicHttpBinding(BasicHttpSecurityMode.None);

            // "net.tcp" gets an unsecured TCP binding that takes its message limits from the
            // HTTP binding, to match the net.tcp address CreateEndpoint builds.
            if (StringComparer.InvariantCultureIgnoreCase.Equals("net.tcp", Binding))
            {
                var tcpBinding = new NetTcpBinding(SecurityMode.None);
                tcpBinding.MaxReceivedMessageSize = binding.MaxReceivedMessageSize;
                tcpBinding.MaxBufferSize = binding.MaxBufferSize;
                // Taken from the HTTP binding, so the TCP quotas follow whatever
                // LargeMessageBasicHttpBinding configures.
                tcpBinding.ReaderQuotas = binding.ReaderQuotas;
                return tcpBinding;
            }

            // Any other value gets an unsecured HTTP binding.
            binding.Security.Transport.ClientCredentialType =
                HttpClientCredentialType.None;

            // Reached for "http" and for any unrecognised Binding value, including null or empty,
            // since the comparer simply returns false for those.
            return binding;
        }

        public virtual EndpointAddress CreateEndpoint(string address)
        {
            // Any other Binding value returns the address exactly as given.
            var endpoint = new EndpointAddress(address);

            if (StringComparer.InvariantCultureIgnoreCase.Equals("https", Binding))
            {
                endpoint = new EndpointAddress(address.Replace("http://", "https://"));
            }
            else if (StringComparer.InvariantCultureIgnoreCase.Equals("net.tcp", Binding))
            {
                endpoint = new EndpointAddress(address.Replace("http://", "net.tcp://"));
            }

            return endpoint;
        }

        public ResourceServiceClient CreateProxy()
        {
            // Both the binding and the endpoint read Binding, so changing that value between these
            // two steps would pair a binding with a mismatched scheme.
            var binding = CreateBinding();

            // The address template gets ServerName as {0} and Port as {1}; both are used
            // unchecked.
            var endpoint = CreateEndpoint(string.Format(ServiceNames.Resource2Address, ServerName, Port));

            var proxy = new ResourceServiceClient(binding, endpoint);

            // The behavior holds this proxy so every call made through the new client carries the
            // current tokens.
            var endpointBehavior = new BlaiseClientEndpointBehavior(this);

            ((KeyedCollection<Type, IEndpointBehavior>)proxy.Endpoint.GetType().GetTypeInfo().GetDeclaredProperty("Behaviors")
                .GetValue(proxy.Endpoint)).Add(endpointBehavior);

            return proxy;
        }

        #region IResourceService

        public ResourceResponse GetResources(ResourceRequest request)
        {
            // A new client is built for every call, so a binding or endpoint change takes effect
            // on the next request and no channel is shared between calls.
            ResourceServiceClient proxy = CreateProxy();

            // Stays null if the action never assigns it, and that null is returned to the caller.
            ResourceResponse response = null;

            // Runs the call on the client and passes RefreshTokenAction, whose result is built
            // before the call starts.
            ClientCommunicationAction.Using(proxy,
                (client =>
                {
                    // The request is passed on unchanged; no null check is made here.
                    response = client.GetResources(request);
                }),
                RefreshTokenAction()
            );

            return response;
        }

        /// <summary>
        /// Follows the same steps as GetResources: a new client, one call, and the captured
        /// response returned.
        /// </summary>
        public MediaResponse GetMedia(MediaRequest request)
        {
            ResourceServiceClient proxy = CreateProxy();

            MediaResponse response = null;

            ClientCommunicationAction.Using(proxy,
                (client =>
                {
                    response = client.GetMedia(request);
                }),
                RefreshTokenAction()
            );

            return response;
        }

        public MediaUrlsResponse GetMediaUrls(MediaUrlsRequest request)
        {
            ResourceServiceClient proxy = CreateProxy();

            MediaUrlsResponse response = null;

            ClientCommunicationAction.Using(proxy,
                (client =>
                {
                    response = client.GetMediaUrls(request);
                }),
                RefreshTokenAction()
            );

            return response;
        }

        public EmbeddedFontUrlsResponse GetEmbeddedFontUrls(EmbeddedFontUrlsRequest request)
        {
            ResourceServiceClient proxy = CreateProxy();

            EmbeddedFontUrlsResponse response = null;

            ClientCommunicationAction.Using(proxy,
                (client =>
                {
                    response = client.GetEmbeddedFontUrls(request);
                }),
                RefreshTokenAction()
            );

            return response;
        }

        public EmbeddedFontsResponse GetEmbeddedFonts(EmbeddedFontsRequest request)
        {
            ResourceServiceClient proxy = CreateProxy();

            EmbeddedFontsResponse response = null;

            ClientCommunicationAction.Using(proxy,
                (client =>
                {
                    response = client.GetEmbeddedFonts(request);
                }),
                RefreshTokenAction()
            );

            return response;
        }

        public TextResponse GetTexts(TextRequest request)
        {
            ResourceServiceClient proxy = CreateProxy();

            TextResponse response = null;

            ClientCommunicationAction.Using(proxy,
                (client =>
                {
                    response = client.GetTexts(request);
                }),
                RefreshTokenAction()
            );

            return response;
        }

        /// <summary>
        /// Accepts the dated MediaRequest201511 but returns the same MediaResponse type as
        /// GetMedia.
        /// </summary>
        public MediaResponse GetMedia2(MediaRequest201511 request)
        {
            ResourceServiceClient proxy = CreateProxy();

            MediaResponse response = null;

            ClientCommunicationAction.Using(proxy,
                (client =>
                {
                    response = client.GetMedia2(request);
                }),
                RefreshTokenAction()
            );

            return response;
        }

        /// <summary>
        /// The only operation without a request argument, but the version data still goes through a
        /// token-carrying client like the others.
        /// </summary>
        public PritaNor.Blaise.Runtime.DataContract.Common.State.VersionResponse GetVersionResponse()
        {
            ResourceServiceClient proxy = CreateProxy();

            PritaNor.Blaise.Runtime.DataContract.Common.State.VersionResponse response = null;

            ClientCommunicationAction.Using(proxy,
                (client =>
                {
                    response = client.GetVersionResponse();
                }),
                RefreshTokenAction()
            );

            return response;
        }

        public MediaControlStyleResponse GetMediaAndControlStyles(MediaControlStyleRequest request)
        {
            ResourceServiceClient proxy = CreateProxy();

            MediaControlStyleResponse response = null;

            ClientCommunicationAction.Using(proxy,
                (client =>
                {
                    response = client.GetMediaAndControlStyles(request);
                }),
                RefreshTokenAction()
            );

            return response;
        }

        #endregion

        /// <summary>
        /// This service always reports its port as having security disabled, whatever scheme
        /// Binding selects.
        /// </summary>
        public override ServicePortKind ServiceConfigurationPortKind()
        {
            return ServicePortKind.External;
        }
    }
}
