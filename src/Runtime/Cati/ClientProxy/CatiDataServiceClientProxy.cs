/*
 * Exposes the CATI data service through a token-carrying client proxy. Each call creates a fresh
 * CatiDataServiceClient from the binding, server name and port held by the
 * ServerParkTokenClientProxy base, and attaches a BlaiseClientEndpointBehavior bound to this
 * proxy. It then runs the call through ClientCommunicationAction.Using together with the base's
 * token refresh action. The callback stores the result in a local variable, which the method
 * returns afterwards.
 */
namespace PritaNor.Blaise.Runtime.Cati.ClientProxy
{
    using System;
    using System.Collections.ObjectModel;
    using System.Reflection;
    using System.ServiceModel.Description;
    using DataContract.Cati;
    using DataContract.Cati.Actions;
    using DataContract.Common.State;
    using IServiceContract;
    using PritaNor.Blaise.Security.ClientHelper;
    using PritaNor.Blaise.Security.ClientProxy;
    using PritaNor.Blaise.Shared.ServiceModelEx;
    using PritaNor.Blaise.Security;

    public class CatiDataServiceClientProxy : ServerParkTokenClientProxy, ICatiDataService, ICatiDataService201603, ICatiDataService2015
    {
        /// <summary>
        /// Locates the service by server park and the "CATI" name rather than by an explicit
        /// address. The address template, the deploy-service flag and the tokens are passed to the
        /// base.
        /// </summary>
        public CatiDataServiceClientProxy(string serverPark, BlaiseTokens tokens, bool useDeployService)
            : base(serverPark, "CATI", Blaise.Constants.ServiceNames.CatiDataAddress, useDeployService, tokens, true)
        {
        }

        public CatiDataServiceClientProxy(string binding, string serverName, int port, BlaiseTokens tokens)
            : base(binding, serverName, port, Blaise.Constants.ServiceNames.CatiDataAddress, tokens)
        {
        }

        private CatiDataServiceClient CreateProxy()
        {
            var proxy = new CatiDataServiceClient(Binding, ServerName, Port);
            var behavior = new BlaiseClientEndpointBehavior(this);
            // Endpoint behaviors are reached by reflection. GetDeclaredProperty looks only at
            // properties declared on the endpoint's own runtime type, and returns null if none is
            // named "Behaviors", in which case GetValue throws NullReferenceException.
            var behaviors = (KeyedCollection<Type, IEndpointBehavior>)proxy.Endpoint.GetType().GetTypeInfo()
                .GetDeclaredProperty("Behaviors").GetValue(proxy.Endpoint);
            // The collection is keyed by type. Because every call builds a new client, only one
            // BlaiseClientEndpointBehavior is added per endpoint.
            behaviors.Add(behavior);
            return proxy;
        }

        public override ServicePortKind ServiceConfigurationPortKind()
        {
            return ServicePortKind.External;
        }

        public ActionResponse GetActionResponse(ActionResponseAction action)
        {
            var proxy = CreateProxy();
            // Stays null unless the callback assigns it, in which case the method returns null.
            ActionResponse result = null;
            ClientCommunicationAction.Using(proxy, client =>
            {
                result = client.GetActionResponse(action);
            }, RefreshTokenAction());
            return result;
        }

        public ActionResponse201603 GetActionResponse201603(ActionResponseAction201603 action)
        {
            var proxy = CreateProxy();
            ActionResponse201603 result = null;
            ClientCommunicationAction.Using(proxy, client =>
            {
                result = client.GetActionResponse201603(action);
            }, RefreshTokenAction());
            return result;
        }

        public ActionResponse201606 GetActionResponse201606(ActionResponseAction201606 action)
        {
            var proxy = CreateProxy();
            ActionResponse201606 result = null;
            ClientCommunicationAction.Using(proxy, client =>
            {
                result = client.GetActionResponse201606(action);
            }, RefreshTokenAction());
            return result;
        }

        public VersionResponse GetVersionResponse()
        {
            var proxy = CreateProxy();
            VersionResponse result = null;
            ClientCommunicationAction.Using(proxy, client =>
            {
                result = client.GetVersionResponse();
            }, RefreshTokenAction());
            return result;
        }

        public void SendVoidResponse201606(VoidResponseAction201606 action)
        {
            var proxy = CreateProxy();
            // Same pattern as the calls above, but with no result to capture.
            ClientCommunicationAction.Using(proxy, client =>
            {
                client.SendVoidResponse201606(action);
            }, RefreshTokenAction());
        }
    }
}
