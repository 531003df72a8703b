/*
 * Calls the load balancer service over WCF, building a fresh client for every operation.
 * LoadBalancerClientProxy reads the external communication address from application settings when
 * it is constructed. CreateProxy then either builds a binding and endpoint address from that value
 * and attaches a BlaiseClientEndpointBehavior tied to the proxy, or falls back to the configured
 * endpoint named "LoadBalancerEndpoint". Each service method hands that new LoadBalancerClient, a
 * lambda that stores the reply in a local, and the token refresh action to
 * ClientCommunicationAction.Using, then returns the stored reply.
 */
using System;
using System.Collections.ObjectModel;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using PritaNor.Blaise.Administer.DataContract.Deploy;
using PritaNor.Blaise.Administer.LoadBalancer.IServiceContract;
using PritaNor.Blaise.Constants;
using PritaNor.Blaise.Runtime.DataContract.Common.State;
using PritaNor.Blaise.Security;
using PritaNor.Blaise.Security.ClientProxy;
using PritaNor.Blaise.Shared.ServiceModelEx;
using PritaNor.Blaise.Shared.Util;
using ConfigurationManager = PritaNor.Blaise.Shared.Util.ConfigurationManager;

namespace PritaNor.Blaise.Administer.LoadBalancer.ClientProxy
{
    /// <summary>
    /// Thin ClientBase wrapper: every operation forwards straight to Channel, so service faults and
    /// communication exceptions reach the caller.
    /// </summary>
    public class LoadBalancerClient : ClientBase<ILoadBalancerService>, ILoadBalancerService, ILoadBalancerServiceMarch
    {
        public LoadBalancerClient()
        {
        }

        public LoadBalancerClient(string endpointConfigurationName)
            : base(endpointConfigurationName)
        {
        }

        public LoadBalancerClient(Binding binding, EndpointAddress remoteAddress)
            : base(binding, remoteAddress)
        {
        }

        public EndPointInfo[] GetAllEndpointInfo(string nameOfServerPark)
        {
            // GetAllEndpointInfo and GetAllSurveyInfo belong to ILoadBalancerServiceMarch, while
            // Channel is typed as ILoadBalancerService, so the channel is cast; the cast throws
            // InvalidCastException if the channel object does not implement that interface.
            return ((ILoadBalancerServiceMarch) Channel).GetAllEndpointInfo(nameOfServerPark);
        }

        public SurveyInfo[] GetAllSurveyInfo(string nameOfServerPark)
        {
            return ((ILoadBalancerServiceMarch) Channel).GetAllSurveyInfo(nameOfServerPark);
        }

        public EndPointInfo2[] GetAllEndpointInfo2(string nameOfServerPark)
        {
            return Channel.GetAllEndpointInfo2(nameOfServerPark);
        }

        public VersionResponse GetVersionResponse()
        {
            return Channel.GetVersionResponse();
        }

        public EndPointInfo2[] GetAllEndpointInfo3(
            string nameOfServerPark,
            ClientType clientType,
            ClientLocation clientLocation,
            ClientPreferredBinding clientPreferedBinding)
        {
            return Channel.GetAllEndpointInfo3(nameOfServerPark, clientType, clientLocation, clientPreferedBinding);
        }
    }

    public class LoadBalancerClientProxy : TokenClientProxy, ILoadBalancerService, ILoadBalancerServiceMarch
    {
        public string CommunicationAddress { get; set; }

        /// <summary>
        /// The base receives the load balancer address format and the tokens; the body then copies
        /// scheme, host and port from the ExternalCommunicationAddress setting into inherited
        /// members.
        /// </summary>
        public LoadBalancerClientProxy(BlaiseTokens tokens)
            : base(ServiceNames.LoadBalancerAddress, tokens, false)
        {
            // Any exception here, such as a missing or malformed setting reaching the Uri
            // constructor, is caught and ignored, so the later assignments are skipped.
            // CommunicationAddress keeps whatever value was read, and CreateProxy decides on that
            // value alone.
            try
            {
                CommunicationAddress = ConfigurationManager.AppSettings["ExternalCommunicationAddress"];

                var uri = new Uri(CommunicationAddress);

                Binding = uri.Scheme;
                ServerName = uri.Host;
                Port = uri.Port;
            }
            catch (Exception)
            {
            }
        }


        public virtual LoadBalancerClient CreateProxy()
        {
            // A null or empty address selects the named configuration endpoint below; any other
            // value, even one the constructor could not parse, builds the endpoint in code.
            if (!string.IsNullOrEmpty(CommunicationAddress))
            {
                Binding binding = CreateBinding(CommunicationAddress);
                EndpointAddress remoteAddress = CreateEndpointAddress(CommunicationAddress);

                var loadBalancerClient = new LoadBalancerClient(binding, remoteAddress);

                // The behavior is added to the endpoint's Behaviors collection, reached by
                // reflection on the endpoint's runtime type. That collection is keyed by type, so
                // a second behavior of the same type on one endpoint would throw; each call here
                // creates a new client, so each client gets exactly one.
                var blaiseClientEndpointBehavior = new BlaiseClientEndpointBehavior(this);

                ((KeyedCollection<Type, IEndpointBehavior>) loadBalancerClient.Endpoint.GetType().GetTypeInfo().GetDeclaredProperty("Behaviors").GetValue(loadBalancerClient.Endpoint)).Add(blaiseClientEndpointBehavior);

                return loadBalancerClient;
            }

            return new LoadBalancerClient("LoadBalancerEndpoint");
        }

        protected void LoadCertificate<T>(ClientBase<T> proxy) where T : class
        {
            string storeName = ConfigurationManager.AppSettings["CertificateStoreName"];
            string storeLocation = ConfigurationManager.AppSettings["CertificateStoreLocation"];
            string thumbprint = ConfigurationManager.AppSettings["CertificateThumbprint"];
            StoreName store = (StoreName) Enum.Parse(typeof(StoreName), storeName);
            StoreLocation location = (StoreLocation) Enum.Parse(typeof(StoreLocation), storeLocation);
            var certStore = new X509Store(store, location);
            certStore.Open(OpenFlags.ReadOnly);
            X509Certificate2Collection certs = certStore.Certificates.Find(X509FindType.FindByThumbprint,
                                                                           thumbprint,
                                                                           false);
            certStore.Close();
        }

        /// <summary>
        /// ServiceNames.LoadBalancerAddress is used as a format string, with the whole
        /// communication address as its argument.
        /// </summary>
        internal EndpointAddress CreateEndpointAddress(string address)
        {
            return new EndpointAddress(string.Format(ServiceNames.LoadBalancerAddress, address));
        }

        internal static Binding CreateBinding(string address)
        {
            // Addresses beginning "https:" get a BasicHttpBinding with transport security; any
            // other address gets a LargeMessageBasicHttpBinding with no security and no client
            // credential type.
            if (address.StartsWith("https:"))
            {
                return new BasicHttpBinding(BasicHttpSecurityMode.Transport);
            }

            var basicHttpBinding = new LargeMessageBasicHttpBinding(BasicHttpSecurityMode.None);
            basicHttpBinding.Security.Transport.ClientCredentialType = HttpClientCredentialType.None;
            return basicHttpBinding;
        }

        #region ILoadBalancerService Members

        public EndPointInfo[] GetAllEndpointInfo(string nameOfServerPark)
        {
            // Starts null and is set only inside the lambda, so null is returned if the lambda
            // never assigns it.
            EndPointInfo[] result = null;

            // A new client is created for each call and passed to ClientCommunicationAction.Using,
            // together with the operation and the action returned by RefreshTokenAction.
            ClientCommunicationAction.Using(
                CreateProxy(),
                client => { result = client.GetAllEndpointInfo(nameOfServerPark); },
                RefreshTokenAction());

            return result;
        }

        public SurveyInfo[] GetAllSurveyInfo(string nameOfServerPark)
        {
            SurveyInfo[] result = null;

            ClientCommunicationAction.Using(
                CreateProxy(),
                client => { result = client.GetAllSurveyInfo(nameOfServerPark); },
                RefreshTokenAction());

            return result;
        }

        public EndPointInfo2[] GetAllEndpointInfo2(string nameOfServerPark)
        {
            EndPointInfo2[] result = null;

            ClientCommunicationAction.Using(
                CreateProxy(),
                client => { result = client.GetAllEndpointInfo2(nameOfServerPark); },
                RefreshTokenAction());

            return result;
        }

        public VersionResponse GetVersionResponse()
        {
            VersionResponse result = null;

            ClientCommunicationAction.Using(
                CreateProxy(),
                client => { result = client.GetVersionResponse(); },
                RefreshTokenAction());

            return result;
        }


    
        /// <summary>
        /// Follows the same per-call pattern, passing the server park name, client type, location
        /// and preferred binding through unchanged.
        /// </summary>
        public EndPointInfo2[] GetAllEndpointInfo3(
            string nameOfServerPark,
            ClientType clientType,
            ClientLocation clientLocation,
            ClientPreferredBinding clientPreferedBinding)
        {
            EndPointInfo2[] result = null;

            ClientCommunicationAction.Using(
                CreateProxy(),
                client =>
                {
                    result = client.GetAllEndpointInfo3(nameOfServerPark, clientType, clientLocation,
                                                        clientPreferedBinding);
                },
                RefreshTokenAction());
            return result;
        }

        #endregion


        /// <summary>
        /// Reports the External port kind to the base class.
        /// </summary>
        public override ServicePortKind ServiceConfigurationPortKind()
        {
            return ServicePortKind.External;
        }
    }
}
