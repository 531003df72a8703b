/*
 * Provides two client-side implementations of the instrument definition service contract and its
 * versioned extension interfaces. InstrumentDefinitionServiceClient is a thin WCF ClientBase
 * wrapper: every method passes its arguments unchanged to Channel and returns the reply.
 * InstrumentDefinitionServiceClientSuperProxy is built on TokenClientProxy from a binding name,
 * server name, port and tokens, and implements the same interfaces. For each call it builds a
 * fresh InstrumentDefinitionServiceClient and attaches a BlaiseClientEndpointBehavior that points
 * back to the super proxy. It then runs that one forwarded call through
 * ClientCommunicationAction.Using, together with the action that RefreshTokenAction returns. No
 * proxy or channel is kept between calls, so the super proxy holds only what its base was given.
 */
namespace PritaNor.Blaise.Runtime.InstrumentDefinition.ClientProxy
{
    using PritaNor.Blaise.Security.ClientProxy;
    using Shared.ServiceModelEx;
    using PritaNor.Blaise.Runtime.DataContract.Common.Instrument;
    using PritaNor.Blaise.Runtime.DataContract.Common.Language;
    using PritaNor.Blaise.Runtime.DataContract.Common.State;
    using PritaNor.Blaise.Runtime.DataContract.InstrumentPageDefinition;
    using PritaNor.Blaise.Runtime.InstrumentDefinition.IServiceContract;
    using PritaNor.Blaise.Security.Shared;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Reflection;
    using System.ServiceModel;
    using System.ServiceModel.Description;

    /// <summary>
    /// ClientBase is generic over IInstrumentDefinitionService alone, yet the class also claims the
    /// versioned interfaces. It compiles only because each method here is public and matches those
    /// interfaces' signatures, so a member added to any of them needs a matching forwarder here.
    /// </summary>
    public class InstrumentDefinitionServiceClient : ClientBase<IInstrumentDefinitionService>, IInstrumentDefinitionService, IInstrumentDefinitionServiceNovember2015, IInstrumentDefinitionServiceJune2015, IInstrumentDefinitionServiceJune2014, IInstrumentDefinitionServiceSeptember2013, IInstrumentDefinitionServiceMarch
    {
        /// <summary>
        /// Without arguments, ClientBase has to find its endpoint in configuration. The super proxy
        /// never uses this constructor.
        /// </summary>
        public InstrumentDefinitionServiceClient() { }
        [System.Obsolete("Configuration is removed from app.config, use InstrumentDefinitionServiceClient(Binding, EndpointAddress) instead")]
        public InstrumentDefinitionServiceClient(string endpointConfigurationName) : base(endpointConfigurationName) { }
        /// <summary>
        /// The super proxy uses this constructor with the binding and endpoint its base builds, so
        /// no configuration file entry is needed.
        /// </summary>
        public InstrumentDefinitionServiceClient(System.ServiceModel.Channels.Binding binding, EndpointAddress address) : base(binding, address) { }
        /// <summary>
        /// Reading Channel creates and opens the WCF channel on first use, so the first forwarded
        /// call on a new client also pays the connection cost.
        /// </summary>
        public StreamedInterviewPage GetStreamedInterviewPage(InstrumentDefinitionState state, string currentFieldName)
        {
            return Channel.GetStreamedInterviewPage(state, currentFieldName);
        }

        public byte[] GetStreamedCustomPage(InstrumentDefinitionState state, string pageTarget)
        {
            return Channel.GetStreamedCustomPage(state, pageTarget);
        }

        /// <summary>
        /// Returns the updated state from the service. It does not change the caller's object
        /// through the channel.
        /// </summary>
        public InstrumentDefinitionState InitializeInstrumentDefinitionState(InstrumentDefinitionState state, bool takePrimaryKeyParallelsIntoAccount, Dictionary<string, string> features, string cultureID)
        {
            return Channel.InitializeInstrumentDefinitionState(state, takePrimaryKeyParallelsIntoAccount, features, cultureID);
        }

        public ArrayOfLanguage GetAllInstrumentDefinitionLanguages(string instrumentId)
        {
            return Channel.GetAllInstrumentDefinitionLanguages(instrumentId);
        }

        public IEnumerable<string> GetAllInstrumentDefinitionLayoutSetNames(string instrumentId)
        {
            return Channel.GetAllInstrumentDefinitionLayoutSetNames(instrumentId);
        }

        public IEnumerable<string> GetAllInstrumentDefinitionParallelNames(string instrumentId)
        {
            return Channel.GetAllInstrumentDefinitionParallelNames(instrumentId);
        }

        /// <summary>
        /// The GetDefinitions methods are separate operations, not overloads. GetDefinitions3
        /// reuses DefinitionsRequest2 but returns DefinitionsResponse3, and GetDefinitions4 takes
        /// DefinitionsRequest3 and returns that same DefinitionsResponse3.
        /// </summary>
        public DefinitionsResponse GetDefinitions(DefinitionsRequest request)
        {
            return Channel.GetDefinitions(request);
        }
        public ArrayOfClassificationItemDefinition GetChildItems(InstrumentDefinitionState state, string typeName, string parentCode, string fileName)
        {
            return Channel.GetChildItems(state, typeName, parentCode, fileName);
        }
        public ArrayOfClassificationItemDefinition GetAncestorItems(InstrumentDefinitionState state, string typeName, string code, string fileName)
        {
            return Channel.GetAncestorItems(state, typeName, code, fileName);
        }

        public InstrumentSettings GetAllInstrumentDefinitionSettings(string instrumentId, string desiredLayoutSetName, Dictionary<string, string> features)
        {
            return Channel.GetAllInstrumentDefinitionSettings(instrumentId, desiredLayoutSetName, features);
        }

        public DefinitionsResponse2 GetDefinitions2(DefinitionsRequest2 request)
        {
            return Channel.GetDefinitions2(request);
        }

        public DefinitionsResponse3 GetDefinitions3(DefinitionsRequest2 request)
        {
            return Channel.GetDefinitions3(request);
        }

        /// <summary>
        /// Same arguments as InitializeInstrumentDefinitionState, but the reply is an
        /// InitStateResponse instead of the bare state.
        /// </summary>
        public InitStateResponse InitializeInstrumentDefinitionState2(InstrumentDefinitionState state, bool takePrimaryKeyParallelsIntoAccount, Dictionary<string, string> features, string cultureID)
        {
            return Channel.InitializeInstrumentDefinitionState2(state, takePrimaryKeyParallelsIntoAccount, features, cultureID);
        }

        public StreamedMetaEntity GetStreamedDatamodel(System.Guid instrumentId, string serverpark)
        {
            return Channel.GetStreamedDatamodel(instrumentId, serverpark);
        }

        public StreamedMetaEntity GetStreamedMetaEntity(System.Guid instrumentId, string serverpark, string localFileName)
        {
            return Channel.GetStreamedMetaEntity(instrumentId, serverpark, localFileName);
        }

        /// <summary>
        /// Extends InitializeInstrumentDefinitionState2 with a style name passed through to the
        /// service.
        /// </summary>
        public InitStateResponse InitializeInstrumentDefinitionState3(InstrumentDefinitionState state, bool takePrimaryKeyParallelsIntoAccount, Dictionary<string, string> features, string cultureID, string styleName)
        {
            return Channel.InitializeInstrumentDefinitionState3(state, takePrimaryKeyParallelsIntoAccount, features, cultureID, styleName);
        }

        public DefinitionsResponse3 GetDefinitions4(DefinitionsRequest3 request)
        {
            return Channel.GetDefinitions4(request);
        }

        public byte[] GetStreamedErrorPage(InstrumentDefinitionState state, string errorName)
        {
            return Channel.GetStreamedErrorPage(state, errorName);
        }
    }



    /// <summary>
    /// Does not inherit from ClientBase; it meets the same contracts by delegating each call to a
    /// short-lived InstrumentDefinitionServiceClient from CreateProxy.
    /// </summary>
    public class InstrumentDefinitionServiceClientSuperProxy : TokenClientProxy, IInstrumentDefinitionService, IInstrumentDefinitionServiceNovember2015, IInstrumentDefinitionServiceJune2015, IInstrumentDefinitionServiceJune2014, IInstrumentDefinitionServiceSeptember2013, IInstrumentDefinitionServiceMarch
    {
        /// <summary>
        /// The service address always comes from
        /// Constants.ServiceNames.InstrumentDefinitionAddress, so callers choose only the binding
        /// name, host, port and tokens.
        /// </summary>
        public InstrumentDefinitionServiceClientSuperProxy(string binding, string serverName, int port, Security.BlaiseTokens tokens) : base(binding, serverName, port, Constants.ServiceNames.InstrumentDefinitionAddress, tokens)
        {
        }
        
        /// <summary>
        /// Virtual and internal so that a derived type in the same assembly can supply a different
        /// client. Each public method calls it once and uses the result for exactly one service
        /// call.
        /// </summary>
        internal virtual InstrumentDefinitionServiceClient CreateProxy()
        {
            // CreateBinding and CreateEndpoint come from TokenClientProxy and use the
            // constructor's binding name, server name, port and service address.
            var binding = CreateBinding();
            var address = CreateEndpoint();
            var proxy = new InstrumentDefinitionServiceClient(binding, address);
            // The behavior gets this super proxy, so it can read token state during the call. The
            // Behaviors property is read through reflection and cast to KeyedCollection keyed by a
            // Type; Add throws if that key is already present, which cannot happen here because
            // the client was created on the line before.
            var serviceBehaviour = new BlaiseClientEndpointBehavior(this);

            ((KeyedCollection<System.Type, IEndpointBehavior>)proxy.Endpoint.GetType().GetTypeInfo().GetDeclaredProperty("Behaviors").GetValue(proxy.Endpoint)).Add(serviceBehaviour);
            // The caller owns the returned client and must open, use and close it; the public
            // methods hand that job to ClientCommunicationAction.Using.
            return proxy;
        }

        protected void LoadCertificate<T>(ClientBase<T> proxy) where T : class
        {
        }
        /// <summary>
        /// All public methods below follow the same pattern: build a client, run one forwarded call
        /// inside ClientCommunicationAction.Using, and return the captured result.
        /// </summary>
        public StreamedInterviewPage GetStreamedInterviewPage(InstrumentDefinitionState state, string currentFieldName)
        {
            // A new client per call means nothing in this class is tied to a faulted channel from
            // an earlier call.
            var proxy = CreateProxy();
            // Stays null and is returned as null unless the lambda runs and assigns it.
            StreamedInterviewPage result1 = null;
            // The lambda captures result1 so the reply can leave Using, which returns nothing
            // here. RefreshTokenAction is evaluated before Using runs and is passed as its third
            // argument.
            ClientCommunicationAction.Using(proxy, client => { result1 = client.GetStreamedInterviewPage(state, currentFieldName); }, RefreshTokenAction());
            // Returned only after Using has returned, so any exception Using lets through skips
            // this line.
            return result1;
        }

        /// <summary>
        /// Page content comes back as a raw byte array, unchanged from the client.
        /// </summary>
        public byte[] GetStreamedCustomPage(InstrumentDefinitionState state, string pageTarget)
        {
            var proxy = CreateProxy();
            byte[] result1 = null;
            ClientCommunicationAction.Using(proxy, client => { result1 = client.GetStreamedCustomPage(state, pageTarget); }, RefreshTokenAction());
            return result1;
        }

        /// <summary>
        /// Forwards the caller's dictionary and culture unchanged, so a null features map reaches
        /// the service as null.
        /// </summary>
        public InstrumentDefinitionState InitializeInstrumentDefinitionState(InstrumentDefinitionState state, bool takePrimaryKeyParallelsIntoAccount, Dictionary<string, string> features, string cultureID)
        {
            var proxy = CreateProxy();
            InstrumentDefinitionState result1 = null;
            ClientCommunicationAction.Using(proxy, client => { result1 = client.InitializeInstrumentDefinitionState(state, takePrimaryKeyParallelsIntoAccount, features, cultureID); }, RefreshTokenAction());
            return result1;
        }

        public ArrayOfLanguage GetAllInstrumentDefinitionLanguages(string instrumentId)
        {
            var proxy = CreateProxy();
            ArrayOfLanguage result1 = null;
            ClientCommunicationAction.Using(proxy, client => { result1 = client.GetAllInstrumentDefinitionLanguages(instrumentId); }, RefreshTokenAction());
            return result1;
        }

        /// <summary>
        /// The sequence is whatever the client call returned, passed through without enumerating or
        /// copying it.
        /// </summary>
        public IEnumerable<string> GetAllInstrumentDefinitionLayoutSetNames(string instrumentId)
        {
            var proxy = CreateProxy();
            IEnumerable<string> result1 = null;
            ClientCommunicationAction.Using(proxy, client => { result1 = client.GetAllInstrumentDefinitionLayoutSetNames(instrumentId); }, RefreshTokenAction());
            return result1;
        }

        public IEnumerable<string> GetAllInstrumentDefinitionParallelNames(string instrumentId)
        {
            var proxy = CreateProxy();
            IEnumerable<string> result1 = null;
            ClientCommunicationAction.Using(proxy, client => { result1 = client.GetAllInstrumentDefinitionParallelNames(instrumentId); }, RefreshTokenAction());
            return result1;
        }

        public DefinitionsResponse GetDefinitions(DefinitionsRequest request)
        {
            var proxy = CreateProxy();
            DefinitionsResponse result1 = null;
            ClientCommunicationAction.Using(proxy, client => { result1 = client.GetDefinitions(request); }, RefreshTokenAction());
            return result1;
        }
        /// <summary>
        /// GetChildItems and GetAncestorItems share the same shape. They differ only in the method
        /// called and in naming the code argument parentCode or code.
        /// </summary>
        public ArrayOfClassificationItemDefinition GetChildItems(InstrumentDefinitionState state, string typeName, string parentCode, string fileName)
        {
            var proxy = CreateProxy();
            ArrayOfClassificationItemDefinition result1 = null;
            ClientCommunicationAction.Using(proxy, client => { result1 = client.GetChildItems(state, typeName, parentCode, fileName); }, RefreshTokenAction());
            return result1;
        }
        public ArrayOfClassificationItemDefinition GetAncestorItems(InstrumentDefinitionState state, string typeName, string code, string fileName)
        {
            var proxy = CreateProxy();
            ArrayOfClassificationItemDefinition result1 = null;
            ClientCommunicationAction.Using(proxy, client => { result1 = client.GetAncestorItems(state, typeName, code, fileName); }, RefreshTokenAction());
            return result1;
        }

        public InstrumentSettings GetAllInstrumentDefinitionSettings(string instrumentId, string desiredLayoutSetName, Dictionary<string, string> features)
        {
            var proxy = CreateProxy();
            InstrumentSettings result1 = null;
            ClientCommunicationAction.Using(proxy, client => { result1 = client.GetAllInstrumentDefinitionSettings(instrumentId, desiredLayoutSetName, features); }, RefreshTokenAction());
            return result1;
        }

        public DefinitionsResponse2 GetDefinitions2(DefinitionsRequest2 request)
        {
            var proxy = CreateProxy();
            DefinitionsResponse2 result1 = null;
            ClientCommunicationAction.Using(proxy, client => { result1 = client.GetDefinitions2(request); }, RefreshTokenAction());
            return result1;
        }

        public DefinitionsResponse3 GetDefinitions3(DefinitionsRequest2 request)
        {
            var proxy = CreateProxy();
            DefinitionsResponse3 result1 = null;
            ClientCommunicationAction.Using(proxy, client => { result1 = client.GetDefinitions3(request); }, RefreshTokenAction());
            return result1;
        }

        /// <summary>
        /// Same pattern as InitializeInstrumentDefinitionState, but the caller gets the
        /// InitStateResponse wrapper.
        /// </summary>
        public InitStateResponse InitializeInstrumentDefinitionState2(InstrumentDefinitionState state, bool takePrimaryKeyParallelsIntoAccount, Dictionary<string, string> features, string cultureID)
        {
            var proxy = CreateProxy();
            InitStateResponse result1 = null;
            ClientCommunicationAction.Using(proxy, client => { result1 = client.InitializeInstrumentDefinitionState2(state, takePrimaryKeyParallelsIntoAccount, features, cultureID); }, RefreshTokenAction());
            return result1;
        }

        /// <summary>
        /// The Guid and server park name are passed as given.
        /// </summary>
        public StreamedMetaEntity GetStreamedDatamodel(System.Guid instrumentId, string serverpark)
        {
            var proxy = CreateProxy();
            StreamedMetaEntity result1 = null;
            ClientCommunicationAction.Using(proxy, client => { result1 = client.GetStreamedDatamodel(instrumentId, serverpark); }, RefreshTokenAction());
            return result1;
        }

        public StreamedMetaEntity GetStreamedMetaEntity(System.Guid instrumentId, string serverpark, string localFileName)
        {
            var proxy = CreateProxy();
            StreamedMetaEntity result1 = null;
            ClientCommunicationAction.Using(proxy, client => { result1 = client.GetStreamedMetaEntity(instrumentId, serverpark, localFileName); }, RefreshTokenAction());
            return result1;
        }

        /// <summary>
        /// Passes styleName as the fifth argument, in the same position as on the client, through
        /// the shared pattern.
        /// </summary>
        public InitStateResponse InitializeInstrumentDefinitionState3(InstrumentDefinitionState state, bool takePrimaryKeyParallelsIntoAccount, Dictionary<string, string> features, string cultureID, string styleName)
        {
            var proxy = CreateProxy();
            InitStateResponse result1 = null;
            ClientCommunicationAction.Using(proxy, client => { result1 = client.InitializeInstrumentDefinitionState3(state, takePrimaryKeyParallelsIntoAccount, features, cultureID, styleName); }, RefreshTokenAction());
            return result1;
        }

        /// <summary>
        /// Takes the newer DefinitionsRequest3 but shares DefinitionsResponse3 with
        /// GetDefinitions3, so callers switching between the two keep the same response handling.
        /// </summary>
        public DefinitionsResponse3 GetDefinitions4(DefinitionsRequest3 request)
        {
            var proxy = CreateProxy();
            DefinitionsResponse3 result1 = null;
            ClientCommunicationAction.Using(proxy, client => { result1 = client.GetDefinitions4(request); }, RefreshTokenAction());
            return result1;
        }

        /// <summary>
        /// Like GetStreamedCustomPage, the error page returns as bytes, or null if result1 was
        /// never assigned.
        /// </summary>
        public byte[] GetStreamedErrorPage(InstrumentDefinitionState state, string errorName)
        {
            var proxy = CreateProxy();
            byte[] result1 = null;
            ClientCommunicationAction.Using(proxy, client => { result1 = client.GetStreamedErrorPage(state, errorName); }, RefreshTokenAction());
            return result1;
        }

        /// <summary>
        /// Overrides the TokenClientProxy setting to report this service on the External port kind,
        /// whatever binding or port the constructor was given.
        /// </summary>
        public override ServicePortKind ServiceConfigurationPortKind()
        {
            return ServicePortKind.External;
        }
    }
}
