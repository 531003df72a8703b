/*
 * Fetches child or ancestor classification items with blocking calls, building a new client for
 * each request. CreateProxy assembles the client from the base class's binding and endpoint and
 * attaches an endpoint behavior that holds a reference to this proxy. Each Get method then runs
 * its single service call inside ClientCommunicationAction.Using, together with the base's
 * refresh-token action, and returns whatever that call assigned.
 */
using System.Reflection;

namespace PritaNor.Blaise.Runtime.Classification.ClientProxy
{
    using System;
    using System.Collections.ObjectModel;
    using System.ServiceModel;
    using System.ServiceModel.Description;

    using PritaNor.Blaise.Constants;
    using PritaNor.Blaise.Runtime.Classification.IServiceContract;
    using PritaNor.Blaise.Runtime.DataContract.Classification;
    using PritaNor.Blaise.Runtime.DataContract.Common.State;
    using PritaNor.Blaise.Security;
    using PritaNor.Blaise.Security.ClientProxy;
    using PritaNor.Blaise.Shared.ServiceModelEx;

    public class ClassificationServiceClientProxy : TokenClientProxy, IClassificationService
    {
        public ClassificationServiceClientProxy(string serverName, int port, BlaiseTokens tokens) : base(serverName,
            port, ServiceNames.ClassificationAddress, tokens)
        {
        }

        public ClassificationClient CreateProxy()
        {
            var binding = CreateBinding();
            var endpointAddress = CreateEndpoint();
            var client = new ClassificationClient(binding, endpointAddress);

            // The behavior collection is reached by reflection: GetDeclaredProperty finds only a
            // property declared on the endpoint's own runtime type, and when none named Behaviors
            // exists it returns null and the GetValue call throws. The collection is keyed by
            // type, so a second behavior of the same type would be rejected; a new client per call
            // keeps this to one add.
            var behavior = new BlaiseClientEndpointBehavior(this);
            ((KeyedCollection<Type, IEndpointBehavior>) client.Endpoint.GetType().GetTypeInfo().GetDeclaredProperty("Behaviors").GetValue(client.Endpoint)).Add(behavior);

            return client;
        }

        public ClassificationItem[] GetChildItems(ClassificationState state, string classificationTypeName,
            string parentCode, string fileName)
        {
            // A fresh client per call means no channel state carries over between requests; the
            // array leaves the lambda through the captured result variable, which stays null if
            // the lambda never assigns it.
            var client = CreateProxy();
            ClassificationItem[] result = null;
            ClientCommunicationAction.Using(client, client1 =>
            {
                result = client1.GetChildItems(state, classificationTypeName, parentCode, fileName);
            }, RefreshTokenAction());
            return result;
        }

        public ClassificationItem[] GetAncestorItems(ClassificationState state, string typeName, string code,
            string fileName)
        {
            // Uses the same per-call client and captured-result pattern as GetChildItems.
            var client = CreateProxy();
            ClassificationItem[] result = null;
            ClientCommunicationAction.Using(client, client1 =>
            {
                result = client1.GetAncestorItems(state, typeName, code, fileName);
            }, RefreshTokenAction());
            return result;
        }

        public override ServicePortKind ServiceConfigurationPortKind()
        {
            return ServicePortKind.External;
        }
    }
}
