/*
 * Declares the deploy service as a chain of contract interfaces, each inheriting the one below it,
 * from IDeployServiceMarch at the root up to IDeployService. Every operation follows the Begin/End
 * asynchronous pattern: the Begin method, marked OperationContract with AsyncPattern = true, takes
 * the request values plus an AsyncCallback and a state object and returns an IAsyncResult, and its
 * unmarked End partner takes that IAsyncResult and returns the reply. WCF names each operation
 * after its Begin method without the prefix, and those names are the strings the channel passes to
 * Invoke. Every level sets Name to IDeployService but its own Namespace, so an operation's action
 * depends on the interface declaring it.
 */
using System;
using System.ServiceModel;
using PritaNor.Blaise.Administer.DataContract.Deploy;
using PritaNor.Blaise.Runtime.DataContract.Common.State;

namespace PritaNor.Blaise.Administer.Deploy.IServiceContract.Async
{
    /// <summary>
    /// The asynchronous form of the deploy contracts: each version has the same name and
    /// namespace as its synchronous form, so both meet on the wire. Six operations are declared
    /// here as the asynchronous proxy calls them (EndGetServerParkDefinition3, 4 and 201603 and
    /// EndValidateServerParkDefinition201603 give a ServerParkOperationResult;
    /// BeginUpdateServerParkDefinition4 and 201603 take a ServerParkDefinition3); their messages
    /// differ from the synchronous form's.
    /// </summary>
    [ServiceContract(Namespace = "http://schemas.surveyplatform.example/deploy/2016/03", Name = "IDeployService")]
    public interface IDeployService : IDeployService201506
    {
        /// <summary>
        /// WCF strips the Begin prefix, so this operation is AddServerParkDefinition201603 on the
        /// wire; callback and asyncState must stay the last two parameters, after the request
        /// values, for the pattern to be recognised.
        /// </summary>
        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginAddServerParkDefinition201603(ServerParkDefinition201603 definitionToCreate, AsyncCallback callback, object asyncState);

        /// <summary>
        /// Carries no OperationContract attribute, as the pattern requires: WCF pairs it with
        /// BeginAddServerParkDefinition201603 by name, and it must be called with the IAsyncResult
        /// that Begin returned to obtain the reply or the exception for a fault.
        /// </summary>
        ServerParkOperationResult EndAddServerParkDefinition201603(IAsyncResult result);

        /// <summary>
        /// Declared at this outermost level, so its action uses this interface's namespace; moving
        /// it to another interface in the chain would change the action and the service would no
        /// longer match it.
        /// </summary>
        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginAddServerParkDefinitionReplicate201603(ServerParkDefinition201603 definitionToCreate, AsyncCallback callback, object asyncState);

        ServerParkOperationResult EndAddServerParkDefinitionReplicate201603(IAsyncResult result);

        /// <summary>
        /// The filter is the only request value; the callback and state after it are not sent, they
        /// only drive completion on the client.
        /// </summary>
        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginGetServerParkDefinition201603(ServerParkDefinition201603 filter, AsyncCallback callback, object asyncState);

        ServerParkOperationResult EndGetServerParkDefinition201603(IAsyncResult result);

        /// <summary>
        /// Takes only the callback and state, so the request carries no parameters at all.
        /// </summary>
        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginGetAllServerParkDefinitions201603(AsyncCallback callback, object asyncState);

        /// <summary>
        /// Returns an array of ServerParkDefinition201603, the only bulk read of that type in this
        /// contract chain.
        /// </summary>
        ServerParkDefinition201603[] EndGetAllServerParkDefinitions201603(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginUpdateServerParkDefinition201603(ServerParkDefinition3 definitionToUpdate, AsyncCallback callback, object asyncState);

        ServerParkOperationResult EndUpdateServerParkDefinition201603(IAsyncResult result);

        /// <summary>
        /// Same definition type in and ServerParkOperationResult out as the other Add, Update and
        /// Remove calls of this level; only the operation name tells them apart.
        /// </summary>
        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginUpdateServerParkDefinitionReplicate201603(ServerParkDefinition201603 definitionToUpdate, AsyncCallback callback, object asyncState);

        /// <summary>
        /// An End method called before the operation completes blocks until the reply arrives;
        /// calling it from the callback avoids that wait.
        /// </summary>
        ServerParkOperationResult EndUpdateServerParkDefinitionReplicate201603(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginRemoveServerParkDefinition201603(ServerParkDefinition201603 definitionToDelete, AsyncCallback callback, object asyncState);

        ServerParkOperationResult EndRemoveServerParkDefinition201603(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginRemoveServerParkDefinitionReplicate201603(ServerParkDefinition201603 definitionToDelete, AsyncCallback callback, object asyncState);

        ServerParkOperationResult EndRemoveServerParkDefinitionReplicate201603(IAsyncResult result);

        /// <summary>
        /// Sends the definition under the operation name ValidateServerParkDefinition201603, the
        /// same string the channel passes to Invoke.
        /// </summary>
        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginValidateServerParkDefinition201603(ServerParkDefinition201603 definitionToValidate, AsyncCallback callback, object asyncState);

        ServerParkOperationResult EndValidateServerParkDefinition201603(IAsyncResult result);

        /// <summary>
        /// Takes a role string and is declared only at the outermost level, so a client typed on a
        /// lower interface of the chain cannot reach it.
        /// </summary>
        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginGetCatiInstruments(string role, AsyncCallback callback, object asyncState);

        InstrumentMeta[] EndGetCatiInstruments(IAsyncResult result);
    }

    /// <summary>
    /// June 2015: validation of a server park definition before it is stored.
    /// </summary>
    [ServiceContract(Namespace = "http://schemas.surveyplatform.example/deploy/2015/06", Name = "IDeployService")]
    public interface IDeployService201506 : IDeployServiceDecember2
    {
        /// <summary>
        /// The only operation this level adds; its action takes this interface's namespace even
        /// though clients reach it through IDeployService.
        /// </summary>
        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginValidateServerParkDefinition(ServerParkDefinition4 definitionToValidate, AsyncCallback callback, object asyncState);

        /// <summary>
        /// Returns the validation outcome as a string, not as a ServerParkOperationResult.
        /// </summary>
        string EndValidateServerParkDefinition(IAsyncResult result);
    }

    /// <summary>
    /// December 2014: server park definitions with ServerParkDefinition4, and roles with their
    /// bindings.
    /// </summary>
    [ServiceContract(Namespace = "http://schemas.surveyplatform.example/deploy/2014/12", Name = "IDeployService")]
    public interface IDeployServiceDecember2 : IDeployServiceSeptember2
    {
        /// <summary>
        /// Begins this level's ServerParkDefinition4 family: Add, Replicate, Get, GetAll, Update
        /// and Remove, each as its own Begin/End pair.
        /// </summary>
        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginAddServerParkDefinition4(ServerParkDefinition4 definitionToCreate, AsyncCallback callback, object asyncState);

        ServerParkOperationResult EndAddServerParkDefinition4(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginAddServerParkDefinitionReplicate4(ServerParkDefinition4 definitionToCreate, AsyncCallback callback, object asyncState);

        ServerParkOperationResult EndAddServerParkDefinitionReplicate4(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginGetServerParkDefinition4(ServerParkDefinition4 filter, AsyncCallback callback, object asyncState);

        ServerParkOperationResult EndGetServerParkDefinition4(IAsyncResult result);

        /// <summary>
        /// No request values; the reply array is typed ServerParkDefinition4[].
        /// </summary>
        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginGetAllServerParkDefinitions4(AsyncCallback callback, object asyncState);

        ServerParkDefinition4[] EndGetAllServerParkDefinitions4(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginUpdateServerParkDefinition4(ServerParkDefinition3 definitionToUpdate, AsyncCallback callback, object asyncState);

        ServerParkOperationResult EndUpdateServerParkDefinition4(IAsyncResult result);

        /// <summary>
        /// Each Replicate call mirrors its plain partner's parameter and result types and differs
        /// from it only in name.
        /// </summary>
        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginUpdateServerParkDefinitionReplicate4(ServerParkDefinition4 definitionToUpdate, AsyncCallback callback, object asyncState);

        ServerParkOperationResult EndUpdateServerParkDefinitionReplicate4(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginRemoveServerParkDefinition4(ServerParkDefinition4 definitionToDelete, AsyncCallback callback, object asyncState);

        ServerParkOperationResult EndRemoveServerParkDefinition4(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginRemoveServerParkDefinitionReplicate4(ServerParkDefinition4 definitionToDelete, AsyncCallback callback, object asyncState);

        ServerParkOperationResult EndRemoveServerParkDefinitionReplicate4(IAsyncResult result);

        /// <summary>
        /// Parameterless; returns RoleInfo2 rather than the RoleInfo of the root level's
        /// GetDefinedRoles, and both stay callable because each has its own name.
        /// </summary>
        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginGetDefinedRoles2(AsyncCallback callback, object asyncState);

        RoleInfo2[] EndGetDefinedRoles2(IAsyncResult result);

        /// <summary>
        /// Request values go host, port, binding in that order, before the callback and state; the
        /// channel's GetRemoteDefinedRoles2 sends them in the same order.
        /// </summary>
        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginGetRemoteDefinedRoles2(string remoteServer, int remotePort, string remoteBinding, AsyncCallback callback, object asyncState);

        RoleInfo2[] EndGetRemoteDefinedRoles2(IAsyncResult result);
    }

    /// <summary>
    /// September 2014: server park definitions with ServerParkDefinition3, and the service's
    /// version.
    /// </summary>
    [ServiceContract(Namespace = "http://schemas.surveyplatform.example/deploy/2014/09", Name = "IDeployService")]
    public interface IDeployServiceSeptember2 : IDeployServiceDecember
    {
        /// <summary>
        /// This level opens with the Replicate add; declaration order inside an interface does not
        /// affect the wire, since operations are matched by name and action.
        /// </summary>
        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginAddServerParkDefinitionReplicate3(ServerParkDefinition3 definitionToCreate, AsyncCallback callback, object asyncState);

        ServerParkOperationResult EndAddServerParkDefinitionReplicate3(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginGetServerParkDefinition3(ServerParkDefinition3 filter, AsyncCallback callback, object asyncState);

        ServerParkOperationResult EndGetServerParkDefinition3(IAsyncResult result);

        /// <summary>
        /// No request values; the reply array is ServerParkDefinition3[].
        /// </summary>
        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginGetAllServerParkDefinitions3(AsyncCallback callback, object asyncState);

        ServerParkDefinition3[] EndGetAllServerParkDefinitions3(IAsyncResult result);

        /// <summary>
        /// Update and UpdateReplicate of this level both take ServerParkDefinition3 and differ only
        /// in name.
        /// </summary>
        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginUpdateServerParkDefinition3(ServerParkDefinition3 definitionToUpdate, AsyncCallback callback, object asyncState);

        ServerParkOperationResult EndUpdateServerParkDefinition3(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginUpdateServerParkDefinitionReplicate3(ServerParkDefinition3 definitionToUpdate, AsyncCallback callback, object asyncState);

        ServerParkOperationResult EndUpdateServerParkDefinitionReplicate3(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginRemoveServerParkDefinition3(ServerParkDefinition3 definitionToDelete, AsyncCallback callback, object asyncState);

        ServerParkOperationResult EndRemoveServerParkDefinition3(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginRemoveServerParkDefinitionReplicate3(ServerParkDefinition3 definitionToDelete, AsyncCallback callback, object asyncState);

        ServerParkOperationResult EndRemoveServerParkDefinitionReplicate3(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginAddServerParkDefinition3(ServerParkDefinition3 definitionToCreate, AsyncCallback callback, object asyncState);

        ServerParkOperationResult EndAddServerParkDefinition3(IAsyncResult result);

        /// <summary>
        /// Takes only the callback and state; the only operation in the chain whose End returns a
        /// VersionResponse.
        /// </summary>
        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginGetVersionResponse(AsyncCallback callback, object asyncState);

        VersionResponse EndGetVersionResponse(IAsyncResult result);
    }

    /// <summary>
    /// December 2013: logical roots and websites, server park definitions with
    /// ServerParkDefinition2, and the park-scoped master address and commercial webserver.
    /// </summary>
    [ServiceContract(Namespace = "http://schemas.surveyplatform.example/deploy/2013/12", Name = "IDeployService")]
    public interface IDeployServiceDecember : IDeployServiceSeptember
    {
        /// <summary>
        /// Park-scoped partner of the root level's GetCommercialWebserver: same string result, with
        /// one server park name before the callback.
        /// </summary>
        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginGetCommercialWebserver2(string serverpark, AsyncCallback callback, object asyncState);

        string EndGetCommercialWebserver2(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginGetMasterAddress2(string serverPark, AsyncCallback callback, object asyncState);

        string EndGetMasterAddress2(IAsyncResult result);

        /// <summary>
        /// Park name first, then remote host and port; the channel's GetRemoteCommercialWebserver2
        /// sends them in the same order.
        /// </summary>
        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginGetRemoteCommercialWebserver2(string serverpark, string remoteServer, int remotePort, AsyncCallback callback, object asyncState);

        string EndGetRemoteCommercialWebserver2(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginGetRemoteMasterAddress2(string serverPark, string remoteServer, int remotePort, AsyncCallback callback, object asyncState);

        string EndGetRemoteMasterAddress2(IAsyncResult result);

        /// <summary>
        /// Logical roots come as Root[]; the Add, Update and Remove calls below each send a single
        /// Root and return a ServerParkOperationResult.
        /// </summary>
        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginGetLogicalRoots(AsyncCallback callback, object asyncState);

        Root[] EndGetLogicalRoots(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginRemoveLogicalRoot(Root rootToDelete, AsyncCallback callback, object asyncState);

        ServerParkOperationResult EndRemoveLogicalRoot(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginUpdateLogicalRoot(Root rootToUpdate, AsyncCallback callback, object asyncState);

        ServerParkOperationResult EndUpdateLogicalRoot(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginAddLogicalRoot(Root rootToCreate, AsyncCallback callback, object asyncState);

        ServerParkOperationResult EndAddLogicalRoot(IAsyncResult result);

        /// <summary>
        /// Parameterless; the only operation returning Website[].
        /// </summary>
        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginGetWebsites(AsyncCallback callback, object asyncState);

        Website[] EndGetWebsites(IAsyncResult result);

        /// <summary>
        /// Host and port travel as request values; the client still sends the call to its own
        /// endpoint.
        /// </summary>
        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginGetRemoteLogicalRoots(string remoteServer, int remotePort, AsyncCallback callback, object asyncState);

        Root[] EndGetRemoteLogicalRoots(IAsyncResult result);

        /// <summary>
        /// Opens the ServerParkDefinition2 family: Add, Replicate, Get, GetAll, Update and Remove
        /// pairs, each taking or returning that type.
        /// </summary>
        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginAddServerParkDefinition2(ServerParkDefinition2 definitionToCreate, AsyncCallback callback, object asyncState);

        ServerParkOperationResult EndAddServerParkDefinition2(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginAddServerParkDefinitionReplicate2(ServerParkDefinition2 definitionToCreate, AsyncCallback callback, object asyncState);

        ServerParkOperationResult EndAddServerParkDefinitionReplicate2(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginGetServerParkDefinition2(ServerParkDefinition2 filter, AsyncCallback callback, object asyncState);

        ServerParkDefinition2 EndGetServerParkDefinition2(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginGetAllServerParkDefinitions2(AsyncCallback callback, object asyncState);

        ServerParkDefinition2[] EndGetAllServerParkDefinitions2(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginUpdateServerParkDefinition2(ServerParkDefinition2 definitionToUpdate, AsyncCallback callback, object asyncState);

        ServerParkOperationResult EndUpdateServerParkDefinition2(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginUpdateServerParkDefinitionReplicate2(ServerParkDefinition2 definitionToUpdate, AsyncCallback callback, object asyncState);

        ServerParkOperationResult EndUpdateServerParkDefinitionReplicate2(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginRemoveServerParkDefinition2(ServerParkDefinition2 definitionToDelete, AsyncCallback callback, object asyncState);

        ServerParkOperationResult EndRemoveServerParkDefinition2(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginRemoveServerParkDefinitionReplicate2(ServerParkDefinition2 definitionToDelete, AsyncCallback callback, object asyncState);

        ServerParkOperationResult EndRemoveServerParkDefinitionReplicate2(IAsyncResult result);

        /// <summary>
        /// Two request values, instrument then ServerDefinition2 target; the End returns void, so
        /// completion is only signalled, and a fault surfaces when EndDeployInstrumentToTargetOnly2
        /// is called.
        /// </summary>
        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginDeployInstrumentToTargetOnly2(InstrumentMeta instrument, ServerDefinition2 target, AsyncCallback callback, object asyncState);

        void EndDeployInstrumentToTargetOnly2(IAsyncResult result);
    }

    /// <summary>
    /// September 2013: checking and synchronising the ports of this and a remote server.
    /// </summary>
    [ServiceContract(Namespace = "http://schemas.surveyplatform.example/deploy/2013/09", Name = "IDeployService")]
    public interface IDeployServiceSeptember : IDeployServiceJune
    {
        /// <summary>
        /// The remote master address by host and port; its park-scoped form GetRemoteMasterAddress2
        /// is declared one level up.
        /// </summary>
        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginGetRemoteMasterAddress(string remoteServer, int remotePort, AsyncCallback callback, object asyncState);

        string EndGetRemoteMasterAddress(IAsyncResult result);

        /// <summary>
        /// VerifyPorts and SyncPorts take no request values; their remote forms below add host and
        /// port, and all four return a string.
        /// </summary>
        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginVerifyPorts(AsyncCallback callback, object asyncState);

        string EndVerifyPorts(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginSyncPorts(AsyncCallback callback, object asyncState);

        string EndSyncPorts(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginRemoteVerifyPorts(string remoteServer, int remotePort, AsyncCallback callback, object asyncState);

        string EndRemoteVerifyPorts(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginRemoteSyncPorts(string remoteServer, int remotePort, AsyncCallback callback, object asyncState);

        string EndRemoteSyncPorts(IAsyncResult result);
    }

    /// <summary>
    /// June 2013: the machine id.
    /// </summary>
    [ServiceContract(Namespace = "http://schemas.surveyplatform.example/deploy/2013/06", Name = "IDeployService")]
    public interface IDeployServiceJune : IDeployServiceMarch
    {
        /// <summary>
        /// The only operation this level adds; the machine id comes back as a string.
        /// </summary>
        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginGetMachineId(AsyncCallback callback, object asyncState);

        string EndGetMachineId(IAsyncResult result);
    }

    /// <summary>
    /// March 2013: deploying and managing instruments, server park definitions, server type and
    /// roles.
    /// </summary>
    [ServiceContract(Namespace = "http://schemas.surveyplatform.example/deploy/2013/03", Name = "IDeployService")]
    public interface IDeployServiceMarch
    {
        /// <summary>
        /// Root of the chain with no base interface; each operation declared here keeps this
        /// level's namespace in its action, whichever derived interface a client reaches it
        /// through.
        /// </summary>
        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginDeployInstrument(InstrumentMeta instrument, ServerDefinition target, AsyncCallback callback, object asyncState);

        /// <summary>
        /// Void End: the reply carries no value, but End must still be called to complete the call
        /// and to see any fault.
        /// </summary>
        void EndDeployInstrument(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginRemoveInstrument(InstrumentMeta instrument, AsyncCallback callback, object asyncState);

        ServerParkOperationResult EndRemoveInstrument(IAsyncResult result);

        /// <summary>
        /// The root level's list of all instruments; GetCatiInstruments at the outermost level
        /// narrows the list by role.
        /// </summary>
        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginGetListOfInstruments(AsyncCallback callback, object asyncState);

        InstrumentMeta[] EndGetListOfInstruments(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginAddServerParkDefinition(ServerParkDefinition definitionToCreate, AsyncCallback callback, object asyncState);

        ServerParkOperationResult EndAddServerParkDefinition(IAsyncResult result);

        /// <summary>
        /// Filter in, ServerParkDefinition out: the reply has the filter's own type.
        /// </summary>
        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginGetServerParkDefinition(ServerParkDefinition filter, AsyncCallback callback, object asyncState);

        ServerParkDefinition EndGetServerParkDefinition(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginGetAllServerParkDefinitions(AsyncCallback callback, object asyncState);

        ServerParkDefinition[] EndGetAllServerParkDefinitions(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginUpdateServerParkDefinition(ServerParkDefinition definitionToUpdate, AsyncCallback callback, object asyncState);

        ServerParkOperationResult EndUpdateServerParkDefinition(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginRemoveServerParkDefinition(ServerParkDefinition definitionToDelete, AsyncCallback callback, object asyncState);

        ServerParkOperationResult EndRemoveServerParkDefinition(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginGetServerType(AsyncCallback callback, object asyncState);

        ServerType EndGetServerType(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginGetCommercialWebserver(AsyncCallback callback, object asyncState);

        string EndGetCommercialWebserver(IAsyncResult result);

        /// <summary>
        /// The port is a string here, while the remote operations below take an int port.
        /// </summary>
        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginUpdateCommercialWebserver(string type, string port, AsyncCallback callback, object asyncState);

        void EndUpdateCommercialWebserver(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginGetMasterAddress(AsyncCallback callback, object asyncState);

        string EndGetMasterAddress(IAsyncResult result);

        /// <summary>
        /// The ServerType value comes before the master string, the order the channel's
        /// UpdateServerType also uses.
        /// </summary>
        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginUpdateServerType(ServerType value, string master, AsyncCallback callback, object asyncState);

        ServerParkOperationResult EndUpdateServerType(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginGetDefinedRoles(AsyncCallback callback, object asyncState);

        RoleInfo[] EndGetDefinedRoles(IAsyncResult result);

        /// <summary>
        /// The whole string array is one request value, followed by the callback and state.
        /// </summary>
        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginUpdateDefinedRoles(string[] roles, AsyncCallback callback, object asyncState);

        ServerParkOperationResult EndUpdateDefinedRoles(IAsyncResult result);

        /// <summary>
        /// Parameterless; the only operation in the chain whose End returns bool.
        /// </summary>
        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginIsInteractiveConnectionAllowed(AsyncCallback callback, object asyncState);

        bool EndIsInteractiveConnectionAllowed(IAsyncResult result);

        /// <summary>
        /// Deactivate and Activate share RemoveInstrument's shape: one InstrumentMeta in,
        /// ServerParkOperationResult out.
        /// </summary>
        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginDeactivateInstrument(InstrumentMeta instrument, AsyncCallback callback, object asyncState);

        ServerParkOperationResult EndDeactivateInstrument(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginActivateInstrument(InstrumentMeta instrument, AsyncCallback callback, object asyncState);

        ServerParkOperationResult EndActivateInstrument(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginGetSurveyPath(string serverparkname, AsyncCallback callback, object asyncState);

        string EndGetSurveyPath(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginGetAllServerParkNames(AsyncCallback callback, object asyncState);

        string[] EndGetAllServerParkNames(IAsyncResult result);

        /// <summary>
        /// First of the root level's remote queries: each names another server by a host string and
        /// an int port sent as plain request values.
        /// </summary>
        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginGetRemoteDefinedRoles(string remoteServer, int remotePort, AsyncCallback callback, object asyncState);

        RoleInfo[] EndGetRemoteDefinedRoles(IAsyncResult result);

        /// <summary>
        /// The three Replicate operations mirror Add, Update and Remove above with the same
        /// parameter and result types.
        /// </summary>
        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginAddServerParkDefinitionReplicate(ServerParkDefinition definitionToCreate, AsyncCallback callback, object asyncState);

        ServerParkOperationResult EndAddServerParkDefinitionReplicate(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginUpdateServerParkDefinitionReplicate(ServerParkDefinition definitionToUpdate, AsyncCallback callback, object asyncState);

        ServerParkOperationResult EndUpdateServerParkDefinitionReplicate(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginRemoveServerParkDefinitionReplicate(ServerParkDefinition definitionToDelete, AsyncCallback callback, object asyncState);

        ServerParkOperationResult EndRemoveServerParkDefinitionReplicate(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginGetRemoteCommercialWebserver(string remoteServer, int remotePort, AsyncCallback callback, object asyncState);

        string EndGetRemoteCommercialWebserver(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginGetRemoteServerType(string remoteServer, int remotePort, AsyncCallback callback, object asyncState);

        ServerType EndGetRemoteServerType(IAsyncResult result);

        /// <summary>
        /// Takes a host with no port, unlike the other remote queries, and returns string[].
        /// </summary>
        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginGetIpAddresses(string remoteServer, AsyncCallback callback, object asyncState);

        string[] EndGetIpAddresses(IAsyncResult result);
    }
}
