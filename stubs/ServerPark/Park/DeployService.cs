// Stand-in for the deploy service of the server park (a host this project does not hold): the operations that
// ServerManagerComponent, Shared.App, ServerParkLogic and NotifyLogic call hand on to ServerParkDefinitionLogic and DeployLogic over this park's store
// (Deploy.DataLayer); the version is the one of the contract it serves. Operations no caller in the project uses are not
// supported.
using System;
using System.Linq;
using System.ServiceModel;
using PritaNor.Blaise.Administer.DataContract.Deploy;
using PritaNor.Blaise.Administer.Deploy.BusinessLogic;
using PritaNor.Blaise.Administer.Deploy.IServiceContract;
using PritaNor.Blaise.Runtime.DataContract.Common.State;

namespace PritaNor.Blaise.Stubs.ServerPark
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    public class DeployService : IDeployService
    {
        private static ServerParkDefinitionLogic Parks { get { return new ServerParkDefinitionLogic(); } }

        public bool IsInteractiveConnectionAllowed() { return Parks.IsInteractiveConnectionAllowed(); }

        public VersionResponse GetVersionResponse() { return ServerPark.VersionOf(typeof(IDeployService)); }

        public ServerType GetServerType() { return Parks.ReadServerType(); }

        public string GetMasterAddress() { return Parks.ReadMasterAddress(); }

        public string GetMasterAddress2(string serverPark) { return Parks.ReadMasterAddress(serverPark); }

        public string GetMachineId() { return new NotifyService().GetMachineId(); }

        public RoleInfo[] GetDefinedRoles() { return Parks.ReadDefinedRoles().Select(role => new RoleInfo(role)).ToArray(); }

        public RoleInfo2[] GetDefinedRoles2() { return Parks.ReadDefinedRoles().Cast<RoleInfo2>().ToArray(); }

        public string[] GetAllServerParkNames() { return Parks.ReadAllServerParkDefinitions().Select(park => park.Name).ToArray(); }

        public ServerParkDefinition[] GetAllServerParkDefinitions() { return Parks.ReadAllServerParkDefinitions(); }

        public ServerParkDefinition2[] GetAllServerParkDefinitions2() { return Parks.ReadAllServerParkDefinitions2(); }

        public ServerParkDefinition3[] GetAllServerParkDefinitions3() { return Parks.ReadAllServerParkDefinitions3(); }

        public ServerParkDefinition4[] GetAllServerParkDefinitions4() { return Parks.ReadAllServerParkDefinitions<ServerParkDefinition4>(); }

        public ServerParkDefinition201603[] GetAllServerParkDefinitions201603() { return Parks.ReadAllServerParkDefinitions<ServerParkDefinition201603>(); }

        public ServerParkDefinition GetServerParkDefinition(ServerParkDefinition filter) { return (ServerParkDefinition)Parks.ReadServerParkDefinition(filter); }

        public ServerParkDefinition2 GetServerParkDefinition2(ServerParkDefinition2 filter) { return (ServerParkDefinition2)Parks.ReadServerParkDefinition(filter); }

        public ServerParkDefinition3 GetServerParkDefinition3(ServerParkDefinition3 filter) { return (ServerParkDefinition3)Parks.ReadServerParkDefinition(filter); }

        public ServerParkDefinition4 GetServerParkDefinition4(ServerParkDefinition4 filter) { return (ServerParkDefinition4)Parks.ReadServerParkDefinition(filter); }

        public ServerParkDefinition201603 GetServerParkDefinition201603(ServerParkDefinition201603 filter) { return (ServerParkDefinition201603)Parks.ReadServerParkDefinition(filter); }

        public InstrumentMeta[] GetListOfInstruments() { return new DeployLogic().GetListOfInstruments().ToArray(); }

        public InstrumentMeta[] GetCatiInstruments(string role) { return new DeployLogic().GetCatiInstruments(role).ToArray(); }

        public string GetSurveyPath(string serverparkname) { return new DeployLogic().GetSurveyPath(serverparkname); }

        public ServerParkOperationResult RemoveInstrument(InstrumentMeta instrument) { return Done(() => new DeployLogic().RemoveInstrument(instrument)); }

        public ServerParkOperationResult ActivateInstrument(InstrumentMeta instrument) { return Done(() => new DeployLogic().ActivateInstrument(instrument)); }

        public ServerParkOperationResult DeactivateInstrument(InstrumentMeta instrument) { return Done(() => new DeployLogic().DeactivateInstrument(instrument)); }

        public ServerParkOperationResult AddServerParkDefinition201603(ServerParkDefinition201603 definitionToCreate) { return Done(() => Parks.CreateServerParkDefinition(definitionToCreate)); }

        public ServerParkOperationResult UpdateServerParkDefinition201603(ServerParkDefinition201603 definitionToUpdate) { return Done(() => Parks.UpdateServerParkDefinition(definitionToUpdate)); }

        public ServerParkOperationResult RemoveServerParkDefinition201603(ServerParkDefinition201603 definitionToDelete) { return Done(() => Parks.DeleteServerParkDefinition(definitionToDelete)); }

        public string ValidateServerParkDefinition201603(ServerParkDefinition201603 definitionToValidate) { return Parks.IsValid(definitionToValidate); }

        public string ValidateServerParkDefinition(ServerParkDefinition4 definitionToValidate) { return Parks.IsValid(definitionToValidate); }

        public ServerParkOperationResult AddServerParkDefinition4(ServerParkDefinition4 definitionToCreate) { return Done(() => Parks.CreateServerParkDefinition(definitionToCreate)); }

        public ServerParkOperationResult UpdateServerParkDefinition4(ServerParkDefinition4 definitionToUpdate) { return Done(() => Parks.UpdateServerParkDefinition(definitionToUpdate)); }

        public ServerParkOperationResult RemoveServerParkDefinition4(ServerParkDefinition4 definitionToDelete) { return Done(() => Parks.DeleteServerParkDefinition(definitionToDelete)); }

        public ServerParkOperationResult UpdateServerParkDefinition3(ServerParkDefinition3 definitionToUpdate) { return Done(() => Parks.UpdateServerParkDefinition(definitionToUpdate)); }

        public ServerParkOperationResult RemoveServerParkDefinition3(ServerParkDefinition3 definitionToDelete) { return Done(() => Parks.DeleteServerParkDefinition(definitionToDelete)); }

        public ServerParkOperationResult AddServerParkDefinition3(ServerParkDefinition3 definitionToCreate) { return Done(() => Parks.CreateServerParkDefinition(definitionToCreate)); }

        public string GetCommercialWebserver2(string serverpark) { return Parks.ReadCommercialWebServer(serverpark); }

        public Root[] GetLogicalRoots() { return Parks.ReadAllLogicalRoots(); }

        public ServerParkOperationResult RemoveLogicalRoot(Root rootToDelete) { return Done(() => Parks.DeleteLogicalRoot(rootToDelete)); }

        public ServerParkOperationResult AddLogicalRoot(Root rootToCreate) { return Done(() => Parks.CreateLogicalRoot(rootToCreate)); }

        public Website[] GetWebsites() { return Parks.ReadAllWebsites(); }

        public ServerParkOperationResult AddServerParkDefinition2(ServerParkDefinition2 definitionToCreate) { return Done(() => Parks.CreateServerParkDefinition(definitionToCreate)); }

        public ServerParkOperationResult UpdateServerParkDefinition2(ServerParkDefinition2 definitionToUpdate) { return Done(() => Parks.UpdateServerParkDefinition(definitionToUpdate)); }

        public ServerParkOperationResult RemoveServerParkDefinition2(ServerParkDefinition2 definitionToDelete) { return Done(() => Parks.DeleteServerParkDefinition(definitionToDelete)); }

        public void DeployInstrumentToTargetOnly2(InstrumentMeta instrument, ServerDefinition2 target) { new DeployLogic().DeployInstrument(instrument, target); }

        public void DeployInstrument(InstrumentMeta instrument, ServerDefinition target) { new DeployLogic().DeployInstrument(instrument, target); }

        public ServerParkOperationResult AddServerParkDefinition(ServerParkDefinition definitionToCreate) { return Done(() => Parks.CreateServerParkDefinition(definitionToCreate)); }

        public ServerParkOperationResult UpdateServerParkDefinition(ServerParkDefinition definitionToUpdate) { return Done(() => Parks.UpdateServerParkDefinition(definitionToUpdate)); }

        public ServerParkOperationResult RemoveServerParkDefinition(ServerParkDefinition definitionToDelete) { return Done(() => Parks.DeleteServerParkDefinition(definitionToDelete)); }

        public string GetCommercialWebserver() { return Parks.ReadCommercialWebServer(); }

        public void UpdateCommercialWebserver(string type, string port) { Parks.UpdateCommercialWebServer(type, port); }

        public ServerParkOperationResult UpdateServerType(ServerType value, string master) { return Done(() => Parks.UpdateServerType(value, master)); }

        public ServerParkOperationResult UpdateDefinedRoles(string[] roles) { return Done(() => Parks.UpdateDefinedRoles(roles)); }

        private static ServerParkOperationResult Done(Action operation)
        {
            operation();
            return ServerParkOperationResult.OperationSuccess;
        }

        #region Not called on the paths of the app and the runtime: operations on other servers and replicas
        public ServerParkOperationResult AddServerParkDefinitionReplicate201603(ServerParkDefinition201603 definitionToCreate) { throw new NotSupportedException(); }
        public ServerParkOperationResult UpdateServerParkDefinitionReplicate201603(ServerParkDefinition201603 definitionToUpdate) { throw new NotSupportedException(); }
        public ServerParkOperationResult RemoveServerParkDefinitionReplicate201603(ServerParkDefinition201603 definitionToDelete) { throw new NotSupportedException(); }
        public ServerParkOperationResult AddServerParkDefinitionReplicate4(ServerParkDefinition4 definitionToCreate) { throw new NotSupportedException(); }
        public ServerParkOperationResult UpdateServerParkDefinitionReplicate4(ServerParkDefinition4 definitionToUpdate) { throw new NotSupportedException(); }
        public ServerParkOperationResult RemoveServerParkDefinitionReplicate4(ServerParkDefinition4 definitionToDelete) { throw new NotSupportedException(); }
        public RoleInfo2[] GetRemoteDefinedRoles2(string remoteServer, int remotePort, string remoteBinding) { throw new NotSupportedException(); }
        public ServerParkOperationResult AddServerParkDefinitionReplicate3(ServerParkDefinition3 definitionToCreate) { throw new NotSupportedException(); }
        public ServerParkOperationResult UpdateServerParkDefinitionReplicate3(ServerParkDefinition3 definitionToUpdate) { throw new NotSupportedException(); }
        public ServerParkOperationResult RemoveServerParkDefinitionReplicate3(ServerParkDefinition3 definitionToDelete) { throw new NotSupportedException(); }
        public string GetRemoteCommercialWebserver2(string serverpark, string remoteServer, int remotePort) { throw new NotSupportedException(); }
        public string GetRemoteMasterAddress2(string serverPark, string remoteServer, int remotePort) { throw new NotSupportedException(); }
        public ServerParkOperationResult UpdateLogicalRoot(Root rootToUpdate) { throw new NotSupportedException(); }
        public Root[] GetRemoteLogicalRoots(string remoteServer, int remotePort) { throw new NotSupportedException(); }
        public ServerParkOperationResult AddServerParkDefinitionReplicate2(ServerParkDefinition2 definitionToCreate) { throw new NotSupportedException(); }
        public ServerParkOperationResult UpdateServerParkDefinitionReplicate2(ServerParkDefinition2 definitionToUpdate) { throw new NotSupportedException(); }
        public ServerParkOperationResult RemoveServerParkDefinitionReplicate2(ServerParkDefinition2 definitionToDelete) { throw new NotSupportedException(); }
        public string GetRemoteMasterAddress(string remoteServer, int remotePort) { throw new NotSupportedException(); }
        public string VerifyPorts() { throw new NotSupportedException(); }
        public string SyncPorts() { throw new NotSupportedException(); }
        public string RemoteVerifyPorts(string remoteServer, int remotePort) { throw new NotSupportedException(); }
        public string RemoteSyncPorts(string remoteServer, int remotePort) { throw new NotSupportedException(); }
        public RoleInfo[] GetRemoteDefinedRoles(string remoteServer, int remotePort) { throw new NotSupportedException(); }
        public ServerParkOperationResult AddServerParkDefinitionReplicate(ServerParkDefinition definitionToCreate) { throw new NotSupportedException(); }
        public ServerParkOperationResult UpdateServerParkDefinitionReplicate(ServerParkDefinition definitionToUpdate) { throw new NotSupportedException(); }
        public ServerParkOperationResult RemoveServerParkDefinitionReplicate(ServerParkDefinition definitionToDelete) { throw new NotSupportedException(); }
        public string GetRemoteCommercialWebserver(string remoteServer, int remotePort) { throw new NotSupportedException(); }
        public ServerType GetRemoteServerType(string remoteServer, int remotePort) { throw new NotSupportedException(); }
        public string[] GetIpAddresses(string remoteServer) { throw new NotSupportedException(); }
        #endregion
    }
}
