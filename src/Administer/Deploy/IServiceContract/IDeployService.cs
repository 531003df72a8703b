/*
 * Declares the deploy administration service as one WCF contract built from a chain of interfaces,
 * from IDeployServiceMarch at the base up to IDeployService. Each interface adds its operations to
 * those it extends, so an endpoint bound to IDeployService exposes every operation in the chain.
 * Each level has its own XML namespace but the same contract name, IDeployService. Server park
 * definitions recur at several levels, each with its own data contract type and its own set of
 * add, get, list, update and remove operations, plus Replicate variants. Operation names carry
 * suffixes so that no two operations in the combined contract share a name, since WCF refuses to
 * load a contract with duplicate operation names.
 */
using System;
using System.ServiceModel;
using PritaNor.Blaise.Administer.DataContract.Deploy;
using PritaNor.Blaise.Runtime.DataContract.Common.State;

namespace PritaNor.Blaise.Administer.Deploy.IServiceContract
{
    /// <summary>
    /// The deploy service of a server park, current version (2016/03): server park definitions
    /// with the 201603 contracts, and the CATI instruments of a role.
    /// </summary>
    [ServiceContract(Namespace = "http://schemas.surveyplatform.example/deploy/2016/03", Name = "IDeployService")]
    public interface IDeployService : IDeployService201506
    {
        /// <summary>
        /// Add, update and remove for the 201603 definition type return a
        /// ServerParkOperationResult, so a failure can come back as a result value as well as a
        /// fault.
        /// </summary>
        [OperationContract]
        ServerParkOperationResult AddServerParkDefinition201603(ServerParkDefinition201603 definitionToCreate);

        /// <summary>
        /// The Replicate variant takes the same argument type as the plain add, so a caller chooses
        /// between the two by operation name alone.
        /// </summary>
        [OperationContract]
        ServerParkOperationResult AddServerParkDefinitionReplicate201603(ServerParkDefinition201603 definitionToCreate);

        /// <summary>
        /// The lookup key is a whole ServerParkDefinition201603, not a name, so a caller builds a
        /// definition object to ask for one; this contract does not fix which of its fields are
        /// matched.
        /// </summary>
        [OperationContract]
        ServerParkDefinition201603 GetServerParkDefinition201603(ServerParkDefinition201603 filter);

        /// <summary>
        /// Returns an array of definitions; no filter is taken, so the caller narrows the result
        /// itself.
        /// </summary>
        [OperationContract]
        ServerParkDefinition201603[] GetAllServerParkDefinitions201603();

        [OperationContract]
        ServerParkOperationResult UpdateServerParkDefinition201603(ServerParkDefinition201603 definitionToUpdate);

        [OperationContract]
        ServerParkOperationResult UpdateServerParkDefinitionReplicate201603(ServerParkDefinition201603 definitionToUpdate);

        [OperationContract]
        ServerParkOperationResult RemoveServerParkDefinition201603(ServerParkDefinition201603 definitionToDelete);

        [OperationContract]
        ServerParkOperationResult RemoveServerParkDefinitionReplicate201603(ServerParkDefinition201603 definitionToDelete);

        /// <summary>
        /// Validation returns a plain string, unlike add and update, so a caller of this operation
        /// gets no ServerParkOperationResult.
        /// </summary>
        [OperationContract]
        string ValidateServerParkDefinition201603(ServerParkDefinition201603 definitionToValidate);

        /// <summary>
        /// The role is passed as a free string; nothing in this contract ties it to the names
        /// returned by GetDefinedRoles or GetDefinedRoles2.
        /// </summary>
        [OperationContract]
        InstrumentMeta[] GetCatiInstruments(string role);
    }

    /// <summary>
    /// June 2015: validation of a server park definition before it is stored.
    /// </summary>
    [ServiceContract(Namespace = "http://schemas.surveyplatform.example/deploy/2015/06", Name = "IDeployService")]
    public interface IDeployService201506 : IDeployServiceDecember2
    {
        /// <summary>
        /// Validates the ServerParkDefinition4 type; the 201603 counterpart needs its suffix
        /// because this name is already taken in the chain.
        /// </summary>
        [OperationContract]
        string ValidateServerParkDefinition(ServerParkDefinition4 definitionToValidate);
    }

    /// <summary>
    /// December 2014: server park definitions with ServerParkDefinition4, and roles with their
    /// bindings.
    /// </summary>
    [ServiceContract(Namespace = "http://schemas.surveyplatform.example/deploy/2014/12", Name = "IDeployService")]
    public interface IDeployServiceDecember2 : IDeployServiceSeptember2
    {
        /// <summary>
        /// From this level on, each new definition type brings a complete set of operations, so the
        /// older sets stay callable beside it.
        /// </summary>
        [OperationContract]
        ServerParkOperationResult AddServerParkDefinition4(ServerParkDefinition4 definitionToCreate);

        [OperationContract]
        ServerParkOperationResult AddServerParkDefinitionReplicate4(ServerParkDefinition4 definitionToCreate);

        [OperationContract]
        ServerParkDefinition4 GetServerParkDefinition4(ServerParkDefinition4 filter);

        [OperationContract]
        ServerParkDefinition4[] GetAllServerParkDefinitions4();

        [OperationContract]
        ServerParkOperationResult UpdateServerParkDefinition4(ServerParkDefinition4 definitionToUpdate);

        [OperationContract]
        ServerParkOperationResult UpdateServerParkDefinitionReplicate4(ServerParkDefinition4 definitionToUpdate);

        [OperationContract]
        ServerParkOperationResult RemoveServerParkDefinition4(ServerParkDefinition4 definitionToDelete);

        [OperationContract]
        ServerParkOperationResult RemoveServerParkDefinitionReplicate4(ServerParkDefinition4 definitionToDelete);

        /// <summary>
        /// Returns RoleInfo2 rather than the RoleInfo of GetDefinedRoles, which stays in the base
        /// interface.
        /// </summary>
        [OperationContract]
        RoleInfo2[] GetDefinedRoles2();

        /// <summary>
        /// Unlike GetRemoteDefinedRoles, this overload of the remote call also takes a binding
        /// string besides server and port.
        /// </summary>
        [OperationContract]
        RoleInfo2[] GetRemoteDefinedRoles2(string remoteServer, int remotePort, string remoteBinding);
    }

    /// <summary>
    /// September 2014: server park definitions with ServerParkDefinition3, and the service's
    /// version.
    /// </summary>
    [ServiceContract(Namespace = "http://schemas.surveyplatform.example/deploy/2014/09", Name = "IDeployService")]
    public interface IDeployServiceSeptember2 : IDeployServiceDecember
    {
        /// <summary>
        /// At this level the add comes last in the list; the order of members in an interface does
        /// not affect how WCF dispatches them.
        /// </summary>
        [OperationContract]
        ServerParkOperationResult AddServerParkDefinitionReplicate3(ServerParkDefinition3 definitionToCreate);

        [OperationContract]
        ServerParkDefinition3 GetServerParkDefinition3(ServerParkDefinition3 filter);

        [OperationContract]
        ServerParkDefinition3[] GetAllServerParkDefinitions3();

        [OperationContract]
        ServerParkOperationResult UpdateServerParkDefinition3(ServerParkDefinition3 definitionToUpdate);

        [OperationContract]
        ServerParkOperationResult UpdateServerParkDefinitionReplicate3(ServerParkDefinition3 definitionToUpdate);

        [OperationContract]
        ServerParkOperationResult RemoveServerParkDefinition3(ServerParkDefinition3 definitionToDelete);

        [OperationContract]
        ServerParkOperationResult RemoveServerParkDefinitionReplicate3(ServerParkDefinition3 definitionToDelete);

        [OperationContract]
        ServerParkOperationResult AddServerParkDefinition3(ServerParkDefinition3 definitionToCreate);

        /// <summary>
        /// Takes no arguments and answers with the VersionResponse data contract.
        /// </summary>
        [OperationContract]
        VersionResponse GetVersionResponse();
    }

    /// <summary>
    /// December 2013: logical roots and websites, server park definitions with
    /// ServerParkDefinition2, and the park-scoped master address and commercial webserver.
    /// </summary>
    [ServiceContract(Namespace = "http://schemas.surveyplatform.example/deploy/2013/12", Name = "IDeployService")]
    public interface IDeployServiceDecember : IDeployServiceSeptember
    {
        /// <summary>
        /// Takes the server park as a parameter, where GetCommercialWebserver in the base interface
        /// takes none.
        /// </summary>
        [OperationContract]
        string GetCommercialWebserver2(string serverpark);

        [OperationContract]
        string GetMasterAddress2(string serverPark);

        /// <summary>
        /// Remote calls at this level take server and port, plus the server park that the base
        /// operations lack.
        /// </summary>
        [OperationContract]
        string GetRemoteCommercialWebserver2(string serverpark, string remoteServer, int remotePort);

        [OperationContract]
        string GetRemoteMasterAddress2(string serverPark, string remoteServer, int remotePort);

        /// <summary>
        /// Logical roots are listed, added, updated and removed as Root objects, and the changes
        /// answer with ServerParkOperationResult.
        /// </summary>
        [OperationContract]
        Root[] GetLogicalRoots();

        [OperationContract]
        ServerParkOperationResult RemoveLogicalRoot(Root rootToDelete);

        [OperationContract]
        ServerParkOperationResult UpdateLogicalRoot(Root rootToUpdate);

        [OperationContract]
        ServerParkOperationResult AddLogicalRoot(Root rootToCreate);

        [OperationContract]
        Website[] GetWebsites();

        /// <summary>
        /// Only listing has a remote form for logical roots; add, update and remove act on this
        /// server.
        /// </summary>
        [OperationContract]
        Root[] GetRemoteLogicalRoots(string remoteServer, int remotePort);

        [OperationContract]
        ServerParkOperationResult AddServerParkDefinition2(ServerParkDefinition2 definitionToCreate);

        [OperationContract]
        ServerParkOperationResult AddServerParkDefinitionReplicate2(ServerParkDefinition2 definitionToCreate);

        [OperationContract]
        ServerParkDefinition2 GetServerParkDefinition2(ServerParkDefinition2 filter);

        [OperationContract]
        ServerParkDefinition2[] GetAllServerParkDefinitions2();

        [OperationContract]
        ServerParkOperationResult UpdateServerParkDefinition2(ServerParkDefinition2 definitionToUpdate);

        [OperationContract]
        ServerParkOperationResult UpdateServerParkDefinitionReplicate2(ServerParkDefinition2 definitionToUpdate);

        [OperationContract]
        ServerParkOperationResult RemoveServerParkDefinition2(ServerParkDefinition2 definitionToDelete);

        [OperationContract]
        ServerParkOperationResult RemoveServerParkDefinitionReplicate2(ServerParkDefinition2 definitionToDelete);

        /// <summary>
        /// Returns void and is not marked IsOneWay, so WCF still waits for a reply and a fault
        /// reaches the caller; it takes ServerDefinition2 where DeployInstrument takes
        /// ServerDefinition.
        /// </summary>
        [OperationContract]
        void DeployInstrumentToTargetOnly2(InstrumentMeta instrument, ServerDefinition2 target);
    }

    /// <summary>
    /// September 2013: checking and synchronising the ports of this and a remote server.
    /// </summary>
    [ServiceContract(Namespace = "http://schemas.surveyplatform.example/deploy/2013/09", Name = "IDeployService")]
    public interface IDeployServiceSeptember : IDeployServiceJune
    {
        /// <summary>
        /// Takes no server park, unlike GetRemoteMasterAddress2 at the next level up.
        /// </summary>
        [OperationContract]
        string GetRemoteMasterAddress(string remoteServer, int remotePort);

        /// <summary>
        /// Both port checks report through a string rather than a ServerParkOperationResult.
        /// </summary>
        [OperationContract]
        string VerifyPorts();

        [OperationContract]
        string SyncPorts();

        /// <summary>
        /// The remote port checks name their target by host and port.
        /// </summary>
        [OperationContract]
        string RemoteVerifyPorts(string remoteServer, int remotePort);

        [OperationContract]
        string RemoteSyncPorts(string remoteServer, int remotePort);
    }

    /// <summary>
    /// June 2013: the machine id.
    /// </summary>
    [ServiceContract(Namespace = "http://schemas.surveyplatform.example/deploy/2013/06", Name = "IDeployService")]
    public interface IDeployServiceJune : IDeployServiceMarch
    {
        /// <summary>
        /// Takes no arguments and returns the id as a string.
        /// </summary>
        [OperationContract]
        string GetMachineId();
    }

    /// <summary>
    /// March 2013: deploying and managing instruments, server park definitions, server type and
    /// roles.
    /// </summary>
    [ServiceContract(Namespace = "http://schemas.surveyplatform.example/deploy/2013/03", Name = "IDeployService")]
    public interface IDeployServiceMarch
    {
        /// <summary>
        /// Void and two-way by WCF default, so a caller blocks until the deploy reply or a fault
        /// arrives.
        /// </summary>
        [OperationContract]
        void DeployInstrument(InstrumentMeta instrument, ServerDefinition target);

        /// <summary>
        /// Removing, activating and deactivating identify the instrument by the InstrumentMeta
        /// object itself.
        /// </summary>
        [OperationContract]
        ServerParkOperationResult RemoveInstrument(InstrumentMeta instrument);

        [OperationContract]
        InstrumentMeta[] GetListOfInstruments();

        [OperationContract]
        ServerParkOperationResult AddServerParkDefinition(ServerParkDefinition definitionToCreate);

        /// <summary>
        /// Filter lookup for the base definition type, in the same shape as the later
        /// GetServerParkDefinition2, 3, 4 and 201603.
        /// </summary>
        [OperationContract]
        ServerParkDefinition GetServerParkDefinition(ServerParkDefinition filter);

        [OperationContract]
        ServerParkDefinition[] GetAllServerParkDefinitions();

        [OperationContract]
        ServerParkOperationResult UpdateServerParkDefinition(ServerParkDefinition definitionToUpdate);

        [OperationContract]
        ServerParkOperationResult RemoveServerParkDefinition(ServerParkDefinition definitionToDelete);

        [OperationContract]
        ServerType GetServerType();

        [OperationContract]
        string GetCommercialWebserver();

        /// <summary>
        /// The port is passed as a string, so this contract does not check that it is numeric.
        /// </summary>
        [OperationContract]
        void UpdateCommercialWebserver(string type, string port);

        [OperationContract]
        string GetMasterAddress();

        /// <summary>
        /// Changing the server type also takes a master string alongside the new ServerType.
        /// </summary>
        [OperationContract]
        ServerParkOperationResult UpdateServerType(ServerType value, string master);

        [OperationContract]
        RoleInfo[] GetDefinedRoles();

        /// <summary>
        /// Roles are given as a bare string array, while reading them back returns RoleInfo
        /// objects.
        /// </summary>
        [OperationContract]
        ServerParkOperationResult UpdateDefinedRoles(string[] roles);

        /// <summary>
        /// Takes no arguments and answers with a bool.
        /// </summary>
        [OperationContract]
        bool IsInteractiveConnectionAllowed();

        [OperationContract]
        ServerParkOperationResult DeactivateInstrument(InstrumentMeta instrument);

        [OperationContract]
        ServerParkOperationResult ActivateInstrument(InstrumentMeta instrument);

        /// <summary>
        /// The server park is named by a string here, unlike the definition operations, which take
        /// a definition object.
        /// </summary>
        [OperationContract]
        string GetSurveyPath(string serverparkname);

        [OperationContract]
        string[] GetAllServerParkNames();

        /// <summary>
        /// The remote role call takes host and port only; GetRemoteDefinedRoles2 adds a binding.
        /// </summary>
        [OperationContract]
        RoleInfo[] GetRemoteDefinedRoles(string remoteServer, int remotePort);

        [OperationContract]
        ServerParkOperationResult AddServerParkDefinitionReplicate(ServerParkDefinition definitionToCreate);

        [OperationContract]
        ServerParkOperationResult UpdateServerParkDefinitionReplicate(ServerParkDefinition definitionToUpdate);

        [OperationContract]
        ServerParkOperationResult RemoveServerParkDefinitionReplicate(ServerParkDefinition definitionToDelete);

        [OperationContract]
        string GetRemoteCommercialWebserver(string remoteServer, int remotePort);

        /// <summary>
        /// Remote reads at this level take the remote server and port as separate arguments.
        /// </summary>
        [OperationContract]
        ServerType GetRemoteServerType(string remoteServer, int remotePort);

        /// <summary>
        /// Takes a remote server name but no port, unlike every other remote operation in this
        /// interface.
        /// </summary>
        [OperationContract]
        string[] GetIpAddresses(string remoteServer);
    }
}
