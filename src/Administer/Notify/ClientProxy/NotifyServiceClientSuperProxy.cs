/*
 * Token-aware facade over NotifyServiceClient that implements the same two contracts. Every call
 * builds a new proxy through CreateBinding, CreateEndpoint and CreateProxy, each of which a
 * subclass can override. The proxy, a delegate making the single remote call, and
 * RefreshTokenAction() are then passed to ClientCommunicationAction.Using. Address and the token
 * handling come from TokenClientProxy, configured here with the notify address and the management
 * port kind.
 */
using System;
using System.ServiceModel;
using PritaNor.Blaise.Administer.DataContract.Deploy;
using PritaNor.Blaise.Administer.Notify.IServiceContract;
using PritaNor.Blaise.Constants;
using PritaNor.Blaise.Security;
using PritaNor.Blaise.Security.ClientProxy;
using PritaNor.Blaise.Shared.ServiceModelEx;

namespace PritaNor.Blaise.Administer.Notify.ClientProxy
{
    public class NotifyServiceClientSuperProxy : TokenClientProxy, INotifyService, INotifyServiceMarch
    {
        public NotifyServiceClientSuperProxy(string server, int port, BlaiseTokens tokens) : base(server, port, ServiceNames.NotifyAddress, tokens)
        {
        }

        public virtual System.ServiceModel.Channels.Binding CreateBinding()
        {
            // This binding uses plain HTTP with no message or transport security and sends no
            // client credentials.
            var binding = new BasicHttpBinding(BasicHttpSecurityMode.None);
            binding.Security.Transport.ClientCredentialType = HttpClientCredentialType.None;

            return binding;
        }

        public virtual EndpointAddress CreateEndpoint(String address)
        {
            return new EndpointAddress(address);
        }

        public virtual NotifyServiceClient CreateProxy(String address)
        {
            var binding = CreateBinding();
            var endpoint = CreateEndpoint(address);
            // Each call gets a new client, so no channel state is shared between notifications.
            var proxy = new NotifyServiceClient(binding, endpoint);
          
            // sub-class may extend callback behavior
            var callback = new BlaiseClientEndpointBehavior(this);

            // The behavior is added before anything touches proxy.Channel, because WCF opens the
            // channel factory on first channel access and rejects behavior changes after that.
            proxy.Endpoint.EndpointBehaviors.Add(callback);

            return proxy;
        }

        #region INotifyService proxy methods

        public virtual void NotifyInstrumentDeployed(InstrumentMeta meta)
        {
            // The proxy is created before Using runs, so an error in CreateProxy is raised
            // directly to the caller.
            ClientCommunicationAction.Using(CreateProxy(Address), delegate(NotifyServiceClient client)
            {
                client.NotifyInstrumentDeployed(meta);
            }, RefreshTokenAction());
        }

        public virtual void NotifyInstrumentRemoved(InstrumentMeta meta)
        {
            ClientCommunicationAction.Using(CreateProxy(Address), delegate(NotifyServiceClient client)
            {
                client.NotifyInstrumentRemoved(meta);
            }, RefreshTokenAction());
        }

        public void NotifyInstrumentActivated(InstrumentMeta meta)
        {
            ClientCommunicationAction.Using(CreateProxy(Address), delegate(NotifyServiceClient client)
            {
                client.NotifyInstrumentActivated(meta);
            }, RefreshTokenAction());
        }

        public void NotifyInstrumentDeactivated(InstrumentMeta meta)
        {
            ClientCommunicationAction.Using(CreateProxy(Address), delegate(NotifyServiceClient client)
            {
                client.NotifyInstrumentDeactivated(meta);
            }, RefreshTokenAction());
        }

        public void NotifyInstrumentChangedWebserver(InstrumentMeta meta, string newWebserver, string port)
        {
            ClientCommunicationAction.Using(CreateProxy(Address), delegate(NotifyServiceClient client)
            {
                client.NotifyInstrumentChangedWebserver(meta, newWebserver, port);
            }, RefreshTokenAction());
        }

        public string GetMachineId()
        {
            // The local is captured by the delegate. If Using never runs the delegate, null is
            // returned.
            string machinId = null;
            ClientCommunicationAction.Using(CreateProxy(Address), delegate(NotifyServiceClient client)
            {
               machinId = client.GetMachineId();
            }, RefreshTokenAction());

            return machinId;
        }

        #endregion
        
        /// <summary>
        /// This tells TokenClientProxy to treat the service as living on the management port.
        /// </summary>
        public override ServicePortKind ServiceConfigurationPortKind()
        {
            return ServicePortKind.Management;
        }
    }
}
