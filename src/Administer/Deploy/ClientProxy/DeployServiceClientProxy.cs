/*
 * Client-side proxy for the deploy service that forwards each operation to a remote endpoint and
 * returns the reply. Every public operation follows one path: CreateProxy builds a new
 * DeployServiceClient and attaches a behavior bound to this instance.
 * ClientCommunicationAction.Using then runs a lambda that makes one service call, with the action
 * from RefreshTokenAction passed alongside. The lambda writes the reply into a local that the
 * method returns. The only state shared across operations is what this object holds, namely the
 * tokens given to the base constructor, which the behavior can reach through the instance passed
 * to it. When the lambda never assigns, each method returns its own starting value, which is null,
 * an empty string, an empty array, false or ServerType.Unknown.
 */
using System;
using System.Collections.ObjectModel;
using System.Reflection;
using System.ServiceModel;
using System.ServiceModel.Description;
using PritaNor.Blaise.Administer.DataContract.Deploy;
using PritaNor.Blaise.Administer.Deploy.IServiceContract;
using PritaNor.Blaise.Constants;
using PritaNor.Blaise.Security;
using PritaNor.Blaise.Security.ClientProxy;
using PritaNor.Blaise.Shared.ServiceModelEx;

namespace PritaNor.Blaise.Administer.Deploy.ClientProxy
{
    /// <summary>
    /// Implements the current deploy contract together with every dated contract interface, so one
    /// object can serve callers bound to any of them. Each operation opens a fresh authenticated
    /// client, makes one service call and returns what the service answered.
    /// </summary>
    public partial class DeployServiceClientProxy : TokenClientProxy, IDeployService, IDeployService201506
            , IDeployServiceDecember2
            , IDeployServiceSeptember2, IDeployServiceDecember, IDeployServiceSeptember, IDeployServiceJune, IDeployServiceMarch
    {
        /// <summary>
        /// Targets the deploy service at the given server and port, using the tokens supplied by
        /// the caller.
        /// </summary>
        public DeployServiceClientProxy(string serverName, int port, BlaiseTokens currentTokens)
            : base(serverName, port, ServiceNames.DeployAddress, currentTokens)
        {
        }

        /// <summary>
        /// Server and port are left for the base class to work out; only the service address and
        /// tokens are given here.
        /// </summary>
        public DeployServiceClientProxy(BlaiseTokens currentTokens)
            : base(ServiceNames.DeployAddress, currentTokens, true)
        {
        }

        /// <summary>
        /// Builds the channel client from CreateBinding and CreateEndpoint, then adds the endpoint
        /// behavior. The returned client belongs to the caller and must be disposed. Every
        /// operation here passes it straight to Using, so none of them holds it beyond a single
        /// call.
        /// </summary>
        private DeployServiceClient CreateProxy()
        {
            // A new client and channel are built for every operation, and Using disposes it
            // afterwards. Callers therefore never share a channel, and a faulted channel cannot
            // carry over into the next call.
            var proxy = new DeployServiceClient(CreateBinding(), CreateEndpoint());
            // The behavior is given this proxy instance, so each outgoing call can draw on the
            // tokens this object holds.
            var behavior = new BlaiseClientEndpointBehavior(this);
            ((KeyedCollection<Type, IEndpointBehavior>)proxy.Endpoint.GetType().GetTypeInfo().GetDeclaredProperty("Behaviors").GetValue(proxy.Endpoint)).Add(behavior);
            // The behavior has already been added at this point. The step above reads the
            // endpoint's declared Behaviors property by reflection and casts its value to
            // KeyedCollection<Type, IEndpointBehavior>. That cast requires the runtime property to
            // exist and to hold that kind of collection. GetDeclaredProperty returns null when no
            // property of that name is declared on the type, and the following GetValue call would
            // then throw before any behavior is added.
            return proxy;
        }

        /// <summary>
        /// Has no return value, so the caller learns nothing about the outcome unless Using raises
        /// an exception. Other instrument operations such as RemoveInstrument return a
        /// ServerParkOperationResult instead.
        /// </summary>
        public virtual void DeployInstrument(InstrumentMeta instrument, ServerDefinition target)
        {
            // Using runs the call on a new client and then releases it. The action from
            // RefreshTokenAction is handed over with it on every call, so token handling is the
            // same for all operations.
            ClientCommunicationAction.Using<DeployServiceClient>(CreateProxy(), client =>
            {
                // The instrument and target are sent exactly as given. No null or content checks
                // are made on this side, so any validation happens in the service.
                client.DeployInstrument(instrument, target);
            }, RefreshTokenAction());
        }

        /// <summary>
        /// The service's ServerParkOperationResult is returned unchanged. This proxy does not
        /// inspect it or turn a failure result into an exception.
        /// </summary>
        public virtual ServerParkOperationResult RemoveInstrument(InstrumentMeta instrument)
        {
            // Starts as null and stays null if the service call never assigns it, for example when
            // Using does not throw but the delegate is not run. Callers should check for null
            // before reading the result.
            ServerParkOperationResult result = null;

            ClientCommunicationAction.Using<DeployServiceClient>(CreateProxy(), client =>
            {
                // The lambda assigns to a local captured by the closure, and the method reads it
                // after Using returns. This relies on Using having run the delegate by the time it
                // returns.
                result = client.RemoveInstrument(instrument);
            }, RefreshTokenAction());

            // Returns null if the lambda did not run. Otherwise it returns whatever the service
            // sent back, which can also be null.
            return result;
        }

        /// <summary>
        /// Takes no filter and asks for the full instrument list. GetCatiInstruments is the variant
        /// that passes a role string through for the service to use.
        /// </summary>
        public virtual InstrumentMeta[] GetListOfInstruments()
        {
            InstrumentMeta[] result = null;

            ClientCommunicationAction.Using<DeployServiceClient>(CreateProxy(), client =>
            {
                // When the service returns null or an empty array, that value replaces the null
                // default unchanged. Callers therefore cannot tell "no instruments" apart from "no
                // answer" unless the service sends an empty array.
                result = client.GetListOfInstruments();
            }, RefreshTokenAction());

            return result;
        }

        /// <summary>
        /// Unnumbered definition operations like this one are virtual, so a derived class can
        /// override them. The Replicate and numbered variants are not virtual.
        /// </summary>
        public virtual ServerParkOperationResult AddServerParkDefinition(ServerParkDefinition definitionToCreate)
        {
            ServerParkOperationResult result = null;

            ClientCommunicationAction.Using<DeployServiceClient>(CreateProxy(), client =>
            {
                // The definition object is passed as is. Its fields are read only by the service.
                result = client.AddServerParkDefinition(definitionToCreate);
            }, RefreshTokenAction());

            return result;
        }

        /// <summary>
        /// The Replicate variants send the same definition to a separate service operation. What
        /// the server does with it differently is decided on the server side.
        /// </summary>
        public ServerParkOperationResult AddServerParkDefinitionReplicate(ServerParkDefinition definitionToCreate)
        {
            // Same null default as the non-replicating AddServerParkDefinition. A null return
            // cannot be used to tell the two operations apart.
            ServerParkOperationResult result = null;

            ClientCommunicationAction.Using<DeployServiceClient>(CreateProxy(), client =>
            {
                // Only the service operation called differs from AddServerParkDefinition. The
                // argument and result types are the same.
                result = client.AddServerParkDefinitionReplicate(definitionToCreate);
            }, RefreshTokenAction());

            return result;
        }

        /// <summary>
        /// The filter is a full ServerParkDefinition used as the query argument. Which of its
        /// fields the service matches on is not decided here.
        /// </summary>
        public virtual ServerParkDefinition GetServerParkDefinition(ServerParkDefinition filter)
        {
            ServerParkDefinition result = null;

            ClientCommunicationAction.Using<DeployServiceClient>(CreateProxy(), client =>
            {
                // Returns null when the service finds nothing and sends null, and also when the
                // lambda does not run.
                result = client.GetServerParkDefinition(filter);
            }, RefreshTokenAction());

            return result;
        }

        /// <summary>
        /// Asks for every definition of the unnumbered type. The numbered GetAll variants each
        /// return their own definition type.
        /// </summary>
        public virtual ServerParkDefinition[] GetAllServerParkDefinitions()
        {
            ServerParkDefinition[] result = null;

            ClientCommunicationAction.Using<DeployServiceClient>(CreateProxy(), client =>
            {
                result = client.GetAllServerParkDefinitions();
            }, RefreshTokenAction());

            return result;
        }

        /// <summary>
        /// Update operation on the unnumbered definition type. It is virtual, as are the other
        /// unnumbered operations.
        /// </summary>
        public virtual ServerParkOperationResult UpdateServerParkDefinition(ServerParkDefinition definitionToUpdate)
        {
            ServerParkOperationResult result = null;

            ClientCommunicationAction.Using<DeployServiceClient>(CreateProxy(), client =>
            {
                // The whole definition is sent. This proxy does not compute partial changes.
                result = client.UpdateServerParkDefinition(definitionToUpdate);
            }, RefreshTokenAction());

            return result;
        }

        /// <summary>
        /// Not virtual, unlike UpdateServerParkDefinition. Otherwise it has the same argument,
        /// result and null default.
        /// </summary>
        public ServerParkOperationResult UpdateServerParkDefinitionReplicate(ServerParkDefinition definitionToUpdate)
        {
            ServerParkOperationResult result = null;

            ClientCommunicationAction.Using<DeployServiceClient>(CreateProxy(), client =>
            {
                result = client.UpdateServerParkDefinitionReplicate(definitionToUpdate);
            }, RefreshTokenAction());

            return result;
        }

        /// <summary>
        /// Removal takes a full definition rather than a name. Which fields identify the park is
        /// left to the service.
        /// </summary>
        public virtual ServerParkOperationResult RemoveServerParkDefinition(ServerParkDefinition definitionToDelete)
        {
            ServerParkOperationResult result = null;

            ClientCommunicationAction.Using<DeployServiceClient>(CreateProxy(), client =>
            {
                result = client.RemoveServerParkDefinition(definitionToDelete);
            }, RefreshTokenAction());

            return result;
        }

        /// <summary>
        /// Replicating counterpart of RemoveServerParkDefinition. It is not virtual and has the
        /// same null default.
        /// </summary>
        public ServerParkOperationResult RemoveServerParkDefinitionReplicate(ServerParkDefinition definitionToDelete)
        {
            ServerParkOperationResult result = null;

            ClientCommunicationAction.Using<DeployServiceClient>(CreateProxy(), client =>
            {
                result = client.RemoveServerParkDefinitionReplicate(definitionToDelete);
            }, RefreshTokenAction());

            return result;
        }

        /// <summary>
        /// If the lambda never runs, the method returns ServerType.Unknown. When the service
        /// answers, its value overwrites that default. For example, if the service reports a
        /// stand-alone type, that value is what is returned.
        /// </summary>
        public virtual ServerType GetServerType()
        {
            // Stand_alone is returned only if the call gives no value; it is not a reading from
            // the server.
            var result = ServerType.Unknown;

            ClientCommunicationAction.Using<DeployServiceClient>(CreateProxy(), client =>
            {
                // The service value replaces Unknown directly. No mapping or check is applied to
                // the enum.
                result = client.GetServerType();
            }, RefreshTokenAction());

            return result;
        }

        /// <summary>
        /// The remote server name and port are forwarded to the service this proxy is connected to.
        /// The proxy does not contact the remote host itself, and the fallback is
        /// ServerType.Unknown.
        /// </summary>
        public ServerType GetRemoteServerType(string remoteServer, int remotePort)
        {
            var result = ServerType.Unknown;

            ClientCommunicationAction.Using<DeployServiceClient>(CreateProxy(), client =>
            {
                // A remote port of zero or a negative value is sent unchanged. Range checks, if
                // any, are done by the service.
                result = client.GetRemoteServerType(remoteServer, remotePort);
            }, RefreshTokenAction());

            return result;
        }

        /// <summary>
        /// Takes no server park. GetCommercialWebserver2 is the overload that sends one.
        /// </summary>
        public virtual string GetCommercialWebserver()
        {
            // Empty string rather than null is the fallback here, whereas the remote variant below
            // falls back to null. Callers handling both should allow for either.
            var result = string.Empty;

            ClientCommunicationAction.Using<DeployServiceClient>(CreateProxy(), client =>
            {
                // If the service returns null, null replaces the empty-string default. The
                // empty-string fallback therefore holds only when the lambda does not run.
                result = client.GetCommercialWebserver();
            }, RefreshTokenAction());

            return result;
        }

        /// <summary>
        /// Same empty-string default as GetCommercialWebserver, with the server park name sent
        /// unchanged.
        /// </summary>
        public virtual string GetCommercialWebserver2(string serverpark)
        {
            var result = string.Empty;

            ClientCommunicationAction.Using<DeployServiceClient>(CreateProxy(), client =>
            {
                // A null or empty server park name is forwarded without any check.
                result = client.GetCommercialWebserver2(serverpark);
            }, RefreshTokenAction());

            return result;
        }

        public string GetRemoteCommercialWebserver(string remoteServer, int remotePort)
        {
            // Falls back to null, unlike GetCommercialWebserver, which falls back to an empty
            // string.
            string result = null;

            // The remote server and port are passed through the connected service in the same way
            // as in GetRemoteServerType.
            ClientCommunicationAction.Using<DeployServiceClient>(CreateProxy(), client =>
            {
                result = client.GetRemoteCommercialWebserver(remoteServer, remotePort);
            }, RefreshTokenAction());

            return result;
        }

        /// <summary>
        /// Adds a server park name to the remote lookup. The fallback is null, matching
        /// GetRemoteCommercialWebserver rather than the local variants.
        /// </summary>
        public string GetRemoteCommercialWebserver2(string serverpark, string remoteServer, int remotePort)
        {
            string result = null;

            ClientCommunicationAction.Using<DeployServiceClient>(CreateProxy(), client =>
            {
                result = client.GetRemoteCommercialWebserver2(serverpark, remoteServer, remotePort);
            }, RefreshTokenAction());

            return result;
        }

        /// <summary>
        /// The port is taken as a string here and sent without conversion. The remote-port
        /// parameters of the other operations are ints.
        /// </summary>
        public virtual void UpdateCommercialWebserver(string type, string port)
        {
            ClientCommunicationAction.Using<DeployServiceClient>(CreateProxy(), client =>
            {
                // Returns nothing, so an update the service rejects can only show up through
                // Using.
                client.UpdateCommercialWebserver(type, port);
            }, RefreshTokenAction());
        }

        /// <summary>
        /// Marked as a compile error so that callers move to the overload that takes a server park.
        /// The body throws only if it is reached by late binding.
        /// </summary>
        [Obsolete("use GetMasterAddress(string serverPark)", true)]
        public virtual string GetMasterAddress()
        {
            // No service call is made; this is kept only so the contract interfaces are still
            // satisfied.
            throw new NotSupportedException();
        }

        /// <summary>
        /// The server park name is forwarded unchanged. The method returns the service's answer or
        /// the empty-string default.
        /// </summary>
        public virtual string GetMasterAddress2(string serverPark)
        {
            // Empty string is the fallback if the call yields no value.
            var result = string.Empty;

            ClientCommunicationAction.Using<DeployServiceClient>(CreateProxy(), client =>
            {
                // A null reply from the service overwrites the empty-string default. The caller
                // then receives null rather than an empty string.
                result = client.GetMasterAddress2(serverPark);
            }, RefreshTokenAction());

            return result;
        }

        /// <summary>
        /// The new server type and the master string travel together in a single call. The service
        /// returns one ServerParkOperationResult for the pair.
        /// </summary>
        public virtual ServerParkOperationResult UpdateServerType(ServerType value, string master)
        {
            ServerParkOperationResult result = null;

            ClientCommunicationAction.Using<DeployServiceClient>(CreateProxy(), client =>
            {
                // Passing ServerType.Unknown or a null master is not prevented on this side.
                result = client.UpdateServerType(value, master);
            }, RefreshTokenAction());

            return result;
        }

        /// <summary>
        /// Roles are returned as RoleInfo. GetDefinedRoles2 returns the RoleInfo2 type instead.
        /// </summary>
        public virtual RoleInfo[] GetDefinedRoles()
        {
            // An empty array is the fallback, so callers can enumerate without a null check.
            // GetRemoteDefinedRoles and GetDefinedRoles2 fall back to null instead.
            var result = new RoleInfo[0];

            ClientCommunicationAction.Using<DeployServiceClient>(CreateProxy(), client =>
            {
                // The default empty array holds only when the lambda does not run. If the service
                // returns null, null is assigned and returned. If it returns two roles, the caller
                // gets that two-element array.
                result = client.GetDefinedRoles();
            }, RefreshTokenAction());

            return result;
        }

        /// <summary>
        /// The role names are sent as one array, and a null or empty array is forwarded as is.
        /// </summary>
        public virtual ServerParkOperationResult UpdateDefinedRoles(string[] roles)
        {
            ServerParkOperationResult result = null;

            ClientCommunicationAction.Using<DeployServiceClient>(CreateProxy(), client =>
            {
                // The operation's outcome comes back as a ServerParkOperationResult, with null
                // returned when the lambda does not run.
                result = client.UpdateDefinedRoles(roles);
            }, RefreshTokenAction());

            return result;
        }

        /// <summary>
        /// Has no parameters and asks the service whether an interactive connection is allowed,
        /// returning its bool answer.
        /// </summary>
        public virtual bool IsInteractiveConnectionAllowed()
        {
            // Defaults to false, so a missing answer is read as "not allowed".
            var result = false;

            ClientCommunicationAction.Using<DeployServiceClient>(CreateProxy(), client =>
            {
                // Whatever bool the service returns replaces the false default, so true is
                // returned only when the service says so.
                result = client.IsInteractiveConnectionAllowed();
            }, RefreshTokenAction());

            return result;
        }

        /// <summary>
        /// Sends the full InstrumentMeta and returns the service's result, with the usual null
        /// default.
        /// </summary>
        public virtual ServerParkOperationResult DeactivateInstrument(InstrumentMeta instrument)
        {
            ServerParkOperationResult result = null;

            ClientCommunicationAction.Using<DeployServiceClient>(CreateProxy(), client =>
            {
                result = client.DeactivateInstrument(instrument);
            }, RefreshTokenAction());

            return result;
        }

        /// <summary>
        /// Counterpart of DeactivateInstrument, with the same argument, result type and null
        /// default.
        /// </summary>
        public virtual ServerParkOperationResult ActivateInstrument(InstrumentMeta instrument)
        {
            ServerParkOperationResult result = null;

            ClientCommunicationAction.Using<DeployServiceClient>(CreateProxy(), client =>
            {
                result = client.ActivateInstrument(instrument);
            }, RefreshTokenAction());

            return result;
        }

        /// <summary>
        /// The server park name is forwarded unchanged. The path string is returned as the service
        /// gives it, with no normalisation here.
        /// </summary>
        public virtual string GetSurveyPath(string serverparkname)
        {
            string result = null;

            ClientCommunicationAction.Using<DeployServiceClient>(CreateProxy(), client =>
            {
                result = client.GetSurveyPath(serverparkname);
            }, RefreshTokenAction());

            return result;
        }

        /// <summary>
        /// Returns the names array from the service. Null means either no lambda run or a null
        /// reply.
        /// </summary>
        public virtual string[] GetAllServerParkNames()
        {
            string[] result = null;

            ClientCommunicationAction.Using<DeployServiceClient>(CreateProxy(), client =>
            {
                result = client.GetAllServerParkNames();
            }, RefreshTokenAction());

            return result;
        }

        /// <summary>
        /// Runs through the connected service, naming the remote server and port.
        /// </summary>
        public RoleInfo[] GetRemoteDefinedRoles(string remoteServer, int remotePort)
        {
            // Null fallback, unlike the empty-array default of GetDefinedRoles.
            RoleInfo[] result = null;

            ClientCommunicationAction.Using<DeployServiceClient>(CreateProxy(), client =>
            {
                result = client.GetRemoteDefinedRoles(remoteServer, remotePort);
            }, RefreshTokenAction());

            return result;
        }

        /// <summary>
        /// Takes only a server name and no port, unlike the other remote operations here.
        /// </summary>
        public string[] GetIpAddresses(string remoteServer)
        {
            string[] result = null;

            ClientCommunicationAction.Using<DeployServiceClient>(CreateProxy(), client =>
            {
                // The returned addresses are strings, and no parsing into address types is done
                // here.
                result = client.GetIpAddresses(remoteServer);
            }, RefreshTokenAction());

            return result;
        }

        /// <summary>
        /// Has no arguments. The identifier string is returned exactly as the service sends it,
        /// with a null default.
        /// </summary>
        public string GetMachineId()
        {
            string result = null;

            ClientCommunicationAction.Using<DeployServiceClient>(CreateProxy(), client =>
            {
                result = client.GetMachineId();
            }, RefreshTokenAction());

            return result;
        }

        /// <summary>
        /// Marked as a compile error, as GetMasterAddress is; the replacement is
        /// GetRemoteMasterAddress2.
        /// </summary>
        [Obsolete("Use GetRemoteMasterAddress(string serverPark, string remoteServer, int remotePort)", true)]
        public string GetRemoteMasterAddress(string remoteServer, int remotePort)
        {
            // Kept only for interface conformance; it never contacts the service.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Sends a server park together with the remote server and port. It returns a string with a
        /// null fallback, unlike the empty-string default of GetMasterAddress2.
        /// </summary>
        public string GetRemoteMasterAddress2(string serverPark, string remoteServer, int remotePort)
        {
            string result = null;

            ClientCommunicationAction.Using<DeployServiceClient>(CreateProxy(), client =>
            {
                // All three arguments are forwarded unchanged. Each is sent without any check on
                // this side.
                result = client.GetRemoteMasterAddress2(serverPark, remoteServer, remotePort);
            }, RefreshTokenAction());

            return result;
        }

        /// <summary>
        /// The service's report is returned as plain text; no parsing is done here.
        /// </summary>
        public string VerifyPorts()
        {
            // A null result means the lambda did not run or the service sent null. It does not
            // mean the ports were found correct.
            string result = null;

            ClientCommunicationAction.Using<DeployServiceClient>(CreateProxy(), client =>
            {
                result = client.VerifyPorts();
            }, RefreshTokenAction());

            return result;
        }

        /// <summary>
        /// Calls the sync operation instead of the verify one, and its report string is likewise
        /// returned without parsing.
        /// </summary>
        public string SyncPorts()
        {
            string result = null;

            ClientCommunicationAction.Using<DeployServiceClient>(CreateProxy(), client =>
            {
                result = client.SyncPorts();
            }, RefreshTokenAction());

            return result;
        }

        /// <summary>
        /// Runs through the service this proxy is connected to, naming a remote server and port. No
        /// direct connection to the remote host is made from here.
        /// </summary>
        public string RemoteVerifyPorts(string remoteServer, int remotePort)
        {
            // A null default applies here as in VerifyPorts.
            string result = null;

            ClientCommunicationAction.Using<DeployServiceClient>(CreateProxy(), client =>
            {
                result = client.RemoteVerifyPorts(remoteServer, remotePort);
            }, RefreshTokenAction());

            return result;
        }

        /// <summary>
        /// Remote counterpart of SyncPorts, going through the connected service with the given
        /// server and port.
        /// </summary>
        public string RemoteSyncPorts(string remoteServer, int remotePort)
        {
            string result = null;

            ClientCommunicationAction.Using<DeployServiceClient>(CreateProxy(), client =>
            {
                result = client.RemoteSyncPorts(remoteServer, remotePort);
            }, RefreshTokenAction());

            return result;
        }

        /// <summary>
        /// Returns the service's Root array, or null.
        /// </summary>
        public Root[] GetLogicalRoots()
        {
            Root[] result = null;

            ClientCommunicationAction.Using<DeployServiceClient>(CreateProxy(), client =>
            {
                result = client.GetLogicalRoots();
            }, RefreshTokenAction());

            return result;
        }

        /// <summary>
        /// The full Root is sent to identify what to remove. Matching is done by the service.
        /// </summary>
        public ServerParkOperationResult RemoveLogicalRoot(Root rootToDelete)
        {
            ServerParkOperationResult result = null;

            ClientCommunicationAction.Using<DeployServiceClient>(CreateProxy(), client =>
            {
                result = client.RemoveLogicalRoot(rootToDelete);
            }, RefreshTokenAction());

            return result;
        }

        /// <summary>
        /// Same pattern as RemoveLogicalRoot: the whole Root is sent and a
        /// ServerParkOperationResult comes back.
        /// </summary>
        public ServerParkOperationResult UpdateLogicalRoot(Root rootToUpdate)
        {
            ServerParkOperationResult result = null;

            ClientCommunicationAction.Using<DeployServiceClient>(CreateProxy(), client =>
            {
                result = client.UpdateLogicalRoot(rootToUpdate);
            }, RefreshTokenAction());

            return result;
        }

        /// <summary>
        /// Creates a root from the given Root object. The service's result is returned unchanged.
        /// </summary>
        public ServerParkOperationResult AddLogicalRoot(Root rootToCreate)
        {
            ServerParkOperationResult result = null;

            ClientCommunicationAction.Using<DeployServiceClient>(CreateProxy(), client =>
            {
                result = client.AddLogicalRoot(rootToCreate);
            }, RefreshTokenAction());

            return result;
        }

        /// <summary>
        /// Returns the Website array from the service, or null.
        /// </summary>
        public Website[] GetWebsites()
        {
            Website[] result = null;

            ClientCommunicationAction.Using<DeployServiceClient>(CreateProxy(), client =>
            {
                result = client.GetWebsites();
            }, RefreshTokenAction());

            return result;
        }

        /// <summary>
        /// Remote counterpart of GetLogicalRoots, going through the connected service.
        /// </summary>
        public Root[] GetRemoteLogicalRoots(string remoteServer, int remotePort)
        {
            Root[] result = null;

            ClientCommunicationAction.Using<DeployServiceClient>(CreateProxy(), client =>
            {
                result = client.GetRemoteLogicalRoots(remoteServer, remotePort);
            }, RefreshTokenAction());

            return result;
        }

        /// <summary>
        /// The numbered overloads (2, 3, 4, 201603) each carry their own definition type. A
        /// definition must be sent through the operations with the matching suffix, because the
        /// types are not interchangeable at compile time.
        /// </summary>
        public ServerParkOperationResult AddServerParkDefinition2(ServerParkDefinition2 definitionToCreate)
        {
            // Same null-default pattern as the unnumbered add, but typed to ServerParkDefinition2.
            ServerParkOperationResult result = null;

            ClientCommunicationAction.Using<DeployServiceClient>(CreateProxy(), client =>
            {
                result = client.AddServerParkDefinition2(definitionToCreate);
            }, RefreshTokenAction());

            return result;

        }

        /// <summary>
        /// Replicating add for the ServerParkDefinition2 type.
        /// </summary>
        public ServerParkOperationResult AddServerParkDefinitionReplicate2(ServerParkDefinition2 definitionToCreate)
        {
            ServerParkOperationResult result = null;

            ClientCommunicationAction.Using<DeployServiceClient>(CreateProxy(), client =>
            {
                result = client.AddServerParkDefinitionReplicate2(definitionToCreate);
            }, RefreshTokenAction());

            return result;
        }

        /// <summary>
        /// The filter and the result share the ServerParkDefinition2 type, so a lookup with this
        /// type returns the same type.
        /// </summary>
        public ServerParkDefinition2 GetServerParkDefinition2(ServerParkDefinition2 filter)
        {
            ServerParkDefinition2 result = null;

            ClientCommunicationAction.Using<DeployServiceClient>(CreateProxy(), client =>
            {
                result = client.GetServerParkDefinition2(filter);
            }, RefreshTokenAction());

            return result;
        }

        /// <summary>
        /// Returns ServerParkDefinition2 objects only. Definitions of other numbered types are
        /// fetched through their own operations.
        /// </summary>
        public ServerParkDefinition2[] GetAllServerParkDefinitions2()
        {
            ServerParkDefinition2[] result = null;

            ClientCommunicationAction.Using<DeployServiceClient>(CreateProxy(), client =>
            {
                result = client.GetAllServerParkDefinitions2();
            }, RefreshTokenAction());

            return result;
        }

        /// <summary>
        /// Update for ServerParkDefinition2, with the whole object sent.
        /// </summary>
        public ServerParkOperationResult UpdateServerParkDefinition2(ServerParkDefinition2 definitionToUpdate)
        {
            ServerParkOperationResult result = null;

            ClientCommunicationAction.Using<DeployServiceClient>(CreateProxy(), client =>
            {
                result = client.UpdateServerParkDefinition2(definitionToUpdate);
            }, RefreshTokenAction());

            return result;
        }

        /// <summary>
        /// Replicating update for ServerParkDefinition2.
        /// </summary>
        public ServerParkOperationResult UpdateServerParkDefinitionReplicate2(ServerParkDefinition2 definitionToUpdate)
        {
            ServerParkOperationResult result = null;

            ClientCommunicationAction.Using<DeployServiceClient>(CreateProxy(), client =>
            {
                result = client.UpdateServerParkDefinitionReplicate2(definitionToUpdate);
            }, RefreshTokenAction());

            return result;
        }

        /// <summary>
        /// Removal for ServerParkDefinition2.
        /// </summary>
        public ServerParkOperationResult RemoveServerParkDefinition2(ServerParkDefinition2 definitionToDelete)
        {
            ServerParkOperationResult result = null;

            ClientCommunicationAction.Using<DeployServiceClient>(CreateProxy(), client =>
            {
                result = client.RemoveServerParkDefinition2(definitionToDelete);
            }, RefreshTokenAction());

            return result;
        }

        /// <summary>
        /// Replicating removal for ServerParkDefinition2.
        /// </summary>
        public ServerParkOperationResult RemoveServerParkDefinitionReplicate2(ServerParkDefinition2 definitionToDelete)
        {
            ServerParkOperationResult result = null;

            ClientCommunicationAction.Using<DeployServiceClient>(CreateProxy(), client =>
            {
                result = client.RemoveServerParkDefinitionReplicate2(definitionToDelete);
            }, RefreshTokenAction());

            return result;
        }

        /// <summary>
        /// Unlike DeployInstrument, this takes a ServerDefinition2 and calls a separate service
        /// operation. It returns nothing, so a failure can only surface as an exception from Using.
        /// </summary>
        public void DeployInstrumentToTargetOnly2(InstrumentMeta instrument, ServerDefinition2 target)
        {
            // The instrument and the ServerDefinition2 target are forwarded unchanged. Nothing is
            // returned.
            ClientCommunicationAction.Using<DeployServiceClient>(CreateProxy(), client =>
            {
                client.DeployInstrumentToTargetOnly2(instrument, target);
            }, RefreshTokenAction());
        }

        /// <summary>
        /// Add operation for ServerParkDefinition3, following the same pattern and null default as
        /// the other numbered sets.
        /// </summary>
        public ServerParkOperationResult AddServerParkDefinition3(ServerParkDefinition3 definitionToCreate)
        {
            ServerParkOperationResult result = null;

            ClientCommunicationAction.Using<DeployServiceClient>(CreateProxy(), client =>
            {
                result = client.AddServerParkDefinition3(definitionToCreate);
            }, RefreshTokenAction());

            return result;
        }

        /// <summary>
        /// Replicating add for ServerParkDefinition3.
        /// </summary>
        public ServerParkOperationResult AddServerParkDefinitionReplicate3(ServerParkDefinition3 definitionToCreate)
        {
            ServerParkOperationResult result = null;

            ClientCommunicationAction.Using<DeployServiceClient>(CreateProxy(), client =>
            {
                result = client.AddServerParkDefinitionReplicate3(definitionToCreate);
            }, RefreshTokenAction());

            return result;
        }

        /// <summary>
        /// Lookup by a ServerParkDefinition3 filter, returning the same type or null.
        /// </summary>
        public ServerParkDefinition3 GetServerParkDefinition3(ServerParkDefinition3 filter)
        {
            ServerParkDefinition3 result = null;

            ClientCommunicationAction.Using<DeployServiceClient>(CreateProxy(), client =>
            {
                result = client.GetServerParkDefinition3(filter);
            }, RefreshTokenAction());

            return result;
        }

        /// <summary>
        /// Returns all definitions of the ServerParkDefinition3 type.
        /// </summary>
        public ServerParkDefinition3[] GetAllServerParkDefinitions3()
        {
            ServerParkDefinition3[] result = null;

            ClientCommunicationAction.Using<DeployServiceClient>(CreateProxy(), client =>
            {
                result = client.GetAllServerParkDefinitions3();
            }, RefreshTokenAction());

            return result;
        }

        /// <summary>
        /// Update for ServerParkDefinition3.
        /// </summary>
        public ServerParkOperationResult UpdateServerParkDefinition3(ServerParkDefinition3 definitionToUpdate)
        {
            ServerParkOperationResult result = null;

            ClientCommunicationAction.Using<DeployServiceClient>(CreateProxy(), client =>
            {
                result = client.UpdateServerParkDefinition3(definitionToUpdate);
            }, RefreshTokenAction());

            return result;
        }

        /// <summary>
        /// Replicating update for ServerParkDefinition3.
        /// </summary>
        public ServerParkOperationResult UpdateServerParkDefinitionReplicate3(ServerParkDefinition3 definitionToUpdate)
        {
            ServerParkOperationResult result = null;

            ClientCommunicationAction.Using<DeployServiceClient>(CreateProxy(), client =>
            {
                result = client.UpdateServerParkDefinitionReplicate3(definitionToUpdate);
            }, RefreshTokenAction());

            return result;
        }

        /// <summary>
        /// Removal for ServerParkDefinition3.
        /// </summary>
        public ServerParkOperationResult RemoveServerParkDefinition3(ServerParkDefinition3 definitionToDelete)
        {
            ServerParkOperationResult result = null;

            ClientCommunicationAction.Using<DeployServiceClient>(CreateProxy(), client =>
            {
                result = client.RemoveServerParkDefinition3(definitionToDelete);
            }, RefreshTokenAction());

            return result;
        }

        /// <summary>
        /// Replicating removal for ServerParkDefinition3.
        /// </summary>
        public ServerParkOperationResult RemoveServerParkDefinitionReplicate3(ServerParkDefinition3 definitionToDelete)
        {
            ServerParkOperationResult result = null;

            ClientCommunicationAction.Using<DeployServiceClient>(CreateProxy(), client =>
            {
                result = client.RemoveServerParkDefinitionReplicate3(definitionToDelete);
            }, RefreshTokenAction());

            return result;
        }

        /// <summary>
        /// Uses the fully qualified runtime data-contract type, which keeps it separate from any
        /// VersionResponse that the deploy namespaces might bring in.
        /// </summary>
        public Runtime.DataContract.Common.State.VersionResponse GetVersionResponse()
        {
            // Null stays the result when the lambda does not run. The caller must check before
            // reading version fields.
            Runtime.DataContract.Common.State.VersionResponse result = null;

            ClientCommunicationAction.Using<DeployServiceClient>(CreateProxy(), client =>
            {
                result = client.GetVersionResponse();
            }, RefreshTokenAction());

            return result;
        }

        /// <summary>
        /// Add operation for ServerParkDefinition4. ValidateServerParkDefinition takes the same
        /// type.
        /// </summary>
        public ServerParkOperationResult AddServerParkDefinition4(ServerParkDefinition4 definitionToCreate)
        {
            ServerParkOperationResult result = null;

            ClientCommunicationAction.Using<DeployServiceClient>(CreateProxy(), client =>
            {
                result = client.AddServerParkDefinition4(definitionToCreate);
            }, RefreshTokenAction());

            return result;
        }

        /// <summary>
        /// Replicating add for ServerParkDefinition4.
        /// </summary>
        public ServerParkOperationResult AddServerParkDefinitionReplicate4(ServerParkDefinition4 definitionToCreate)
        {
            ServerParkOperationResult result = null;

            ClientCommunicationAction.Using<DeployServiceClient>(CreateProxy(), client =>
            {
                result = client.AddServerParkDefinitionReplicate4(definitionToCreate);
            }, RefreshTokenAction());

            return result;
        }

        /// <summary>
        /// Lookup by a ServerParkDefinition4 filter.
        /// </summary>
        public ServerParkDefinition4 GetServerParkDefinition4(ServerParkDefinition4 filter)
        {
            ServerParkDefinition4 result = null;

            ClientCommunicationAction.Using<DeployServiceClient>(CreateProxy(), client =>
            {
                result = client.GetServerParkDefinition4(filter);
            }, RefreshTokenAction());

            return result;
        }

        /// <summary>
        /// Returns all definitions of the ServerParkDefinition4 type.
        /// </summary>
        public ServerParkDefinition4[] GetAllServerParkDefinitions4()
        {
            ServerParkDefinition4[] result = null;

            ClientCommunicationAction.Using<DeployServiceClient>(CreateProxy(), client =>
            {
                result = client.GetAllServerParkDefinitions4();
            }, RefreshTokenAction());

            return result;
        }

        /// <summary>
        /// Update for ServerParkDefinition4.
        /// </summary>
        public ServerParkOperationResult UpdateServerParkDefinition4(ServerParkDefinition4 definitionToUpdate)
        {
            ServerParkOperationResult result = null;

            ClientCommunicationAction.Using<DeployServiceClient>(CreateProxy(), client =>
            {
                result = client.UpdateServerParkDefinition4(definitionToUpdate);
            }, RefreshTokenAction());

            return result;
        }

        /// <summary>
        /// Replicating update for ServerParkDefinition4.
        /// </summary>
        public ServerParkOperationResult UpdateServerParkDefinitionReplicate4(ServerParkDefinition4 definitionToUpdate)
        {
            ServerParkOperationResult result = null;

            ClientCommunicationAction.Using<DeployServiceClient>(CreateProxy(), client =>
            {
                result = client.UpdateServerParkDefinitionReplicate4(definitionToUpdate);
            }, RefreshTokenAction());

            return result;
        }

        /// <summary>
        /// Removal for ServerParkDefinition4.
        /// </summary>
        public ServerParkOperationResult RemoveServerParkDefinition4(ServerParkDefinition4 definitionToDelete)
        {
            ServerParkOperationResult result = null;

            ClientCommunicationAction.Using<DeployServiceClient>(CreateProxy(), client =>
            {
                result = client.RemoveServerParkDefinition4(definitionToDelete);
            }, RefreshTokenAction());

            return result;
        }

        /// <summary>
        /// Replicating removal for ServerParkDefinition4.
        /// </summary>
        public ServerParkOperationResult RemoveServerParkDefinitionReplicate4(ServerParkDefinition4 definitionToDelete)
        {
            ServerParkOperationResult result = null;

            ClientCommunicationAction.Using<DeployServiceClient>(CreateProxy(), client =>
            {
                result = client.RemoveServerParkDefinitionReplicate4(definitionToDelete);
            }, RefreshTokenAction());

            return result;
        }

        /// <summary>
        /// Falls back to null, not the empty array that GetDefinedRoles uses, and returns RoleInfo2
        /// items.
        /// </summary>
        public RoleInfo2[] GetDefinedRoles2()
        {
            RoleInfo2[] result = null;

            ClientCommunicationAction.Using<DeployServiceClient>(CreateProxy(), client =>
            {
                result = client.GetDefinedRoles2();
            }, RefreshTokenAction());

            return result;
        }

        /// <summary>
        /// The extra remoteBinding argument is passed through unchanged; it is not interpreted
        /// here.
        /// </summary>
        public RoleInfo2[] GetRemoteDefinedRoles2(string remoteServer, int remotePort, string remoteBinding)
        {
            // Null fallback, as in GetRemoteDefinedRoles.
            RoleInfo2[] result = null;

            ClientCommunicationAction.Using<DeployServiceClient>(CreateProxy(), client =>
            {
                result = client.GetRemoteDefinedRoles2(remoteServer, remotePort, remoteBinding);
            }, RefreshTokenAction());

            return result;
        }

        /// <summary>
        /// Returns the service's string result as it is. Null means the call gave no value, not
        /// that validation passed.
        /// </summary>
        public string ValidateServerParkDefinition(ServerParkDefinition4 definitionToValidate)
        {
            // The string comes from the service and is not interpreted here.
            string result = null;

            ClientCommunicationAction.Using<DeployServiceClient>(CreateProxy(), client =>
            {
                result = client.ValidateServerParkDefinition(definitionToValidate);
            }, RefreshTokenAction());

            return result;
        }

        /// <summary>
        /// Add operation for ServerParkDefinition201603. It uses the same pattern as the other
        /// numbered sets, written without blank lines.
        /// </summary>
        public ServerParkOperationResult AddServerParkDefinition201603(ServerParkDefinition201603 definitionToCreate)
        {
            ServerParkOperationResult result = null;
            ClientCommunicationAction.Using<DeployServiceClient>(CreateProxy(), client =>
            {
                result = client.AddServerParkDefinition201603(definitionToCreate);
            }, RefreshTokenAction());
            return result;
        }

        /// <summary>
        /// Replicating add for ServerParkDefinition201603.
        /// </summary>
        public ServerParkOperationResult AddServerParkDefinitionReplicate201603(ServerParkDefinition201603 definitionToCreate)
        {
            ServerParkOperationResult result = null;
            ClientCommunicationAction.Using<DeployServiceClient>(CreateProxy(), client =>
            {
                result = client.AddServerParkDefinitionReplicate201603(definitionToCreate);
            }, RefreshTokenAction());
            return result;
        }

        /// <summary>
        /// Lookup by a ServerParkDefinition201603 filter, returning that type or null.
        /// </summary>
        public ServerParkDefinition201603 GetServerParkDefinition201603(ServerParkDefinition201603 filter)
        {
            ServerParkDefinition201603 result = null;
            ClientCommunicationAction.Using<DeployServiceClient>(CreateProxy(), client =>
            {
                result = client.GetServerParkDefinition201603(filter);
            }, RefreshTokenAction());
            return result;
        }

        /// <summary>
        /// Returns all definitions of the ServerParkDefinition201603 type.
        /// </summary>
        public ServerParkDefinition201603[] GetAllServerParkDefinitions201603()
        {
            ServerParkDefinition201603[] result = null;
            ClientCommunicationAction.Using<DeployServiceClient>(CreateProxy(), client =>
            {
                result = client.GetAllServerParkDefinitions201603();
            }, RefreshTokenAction());
            return result;
        }

        /// <summary>
        /// Update for ServerParkDefinition201603.
        /// </summary>
        public ServerParkOperationResult UpdateServerParkDefinition201603(ServerParkDefinition201603 definitionToUpdate)
        {
            ServerParkOperationResult result = null;
            ClientCommunicationAction.Using<DeployServiceClient>(CreateProxy(), client =>
            {
                result = client.UpdateServerParkDefinition201603(definitionToUpdate);
            }, RefreshTokenAction());
            return result;
        }

        /// <summary>
        /// Replicating update for ServerParkDefinition201603.
        /// </summary>
        public ServerParkOperationResult UpdateServerParkDefinitionReplicate201603(ServerParkDefinition201603 definitionToUpdate)
        {
            ServerParkOperationResult result = null;
            ClientCommunicationAction.Using<DeployServiceClient>(CreateProxy(), client =>
            {
                result = client.UpdateServerParkDefinitionReplicate201603(definitionToUpdate);
            }, RefreshTokenAction());
            return result;
        }

        /// <summary>
        /// Removal for ServerParkDefinition201603.
        /// </summary>
        public ServerParkOperationResult RemoveServerParkDefinition201603(ServerParkDefinition201603 definitionToDelete)
        {
            ServerParkOperationResult result = null;
            ClientCommunicationAction.Using<DeployServiceClient>(CreateProxy(), client =>
            {
                result = client.RemoveServerParkDefinition201603(definitionToDelete);
            }, RefreshTokenAction());
            return result;
        }

        /// <summary>
        /// Replicating removal for ServerParkDefinition201603.
        /// </summary>
        public ServerParkOperationResult RemoveServerParkDefinitionReplicate201603(ServerParkDefinition201603 definitionToDelete)
        {
            ServerParkOperationResult result = null;
            ClientCommunicationAction.Using<DeployServiceClient>(CreateProxy(), client =>
            {
                result = client.RemoveServerParkDefinitionReplicate201603(definitionToDelete);
            }, RefreshTokenAction());
            return result;
        }

        /// <summary>
        /// Same pattern as ValidateServerParkDefinition, applied to the 201603 definition type.
        /// </summary>
        public string ValidateServerParkDefinition201603(ServerParkDefinition201603 definitionToValidate)
        {
            // Null default, so null cannot be read as a passed validation.
            string result = null;
            ClientCommunicationAction.Using<DeployServiceClient>(CreateProxy(), client =>
            {
                result = client.ValidateServerParkDefinition201603(definitionToValidate);
            }, RefreshTokenAction());
            return result;
        }

        /// <summary>
        /// The role string is passed through unchanged to filter on the server side.
        /// </summary>
        public InstrumentMeta[] GetCatiInstruments(string role)
        {
            // Null fallback. GetListOfInstruments is the variant that asks for every instrument.
            InstrumentMeta[] result = null;

            ClientCommunicationAction.Using<DeployServiceClient>(CreateProxy(), client =>
            {
                result = client.GetCatiInstruments(role);
            }, RefreshTokenAction());

            return result;
        }

        /// <summary>
        /// Tells the base class which kind of port this service is configured on, so endpoint
        /// resolution uses the administration port.
        /// </summary>
        public override ServicePortKind ServiceConfigurationPortKind()
        {
            // Every instance reports Management, whichever constructor built it.
            return ServicePortKind.Management;
        }
    }
}
