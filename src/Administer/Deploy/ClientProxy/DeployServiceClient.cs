/*
 * Wraps the remote deploy service in a WCF client, where nearly every public method passes its
 * arguments unchanged to Channel and returns whatever the service sends back. Results, nulls and
 * faults therefore come straight from the server, and the proxy checks nothing. The client
 * implements IDeployService and seven further contract interfaces, so one instance can be handed
 * to code written against any of them. Channel comes from the overridden CreateChannel, which
 * builds the nested ConsumerServiceClientChannel. That class turns each call into
 * ChannelBase.Invoke, with the operation name as a string and the arguments in an object array,
 * and casts the returned object back to the declared type. The two obsolete master-address members
 * are the exceptions: they throw instead of contacting the service.
 */
namespace PritaNor.Blaise.Administer.Deploy.ClientProxy
{
    using System;
    using System.ServiceModel;
    using PritaNor.Blaise.Administer.DataContract.Deploy;
    using PritaNor.Blaise.Administer.Deploy.IServiceContract;
    using PritaNor.Blaise.Runtime.DataContract.Common.State;

    public partial class DeployServiceClient : ClientBase<IDeployService>, IDeployService, IDeployService201506,
                                       IDeployServiceDecember2, IDeployServiceSeptember2, IDeployServiceDecember,
                                       IDeployServiceSeptember, IDeployServiceJune, IDeployServiceMarch
    {
        /// <summary>
        /// Relies on ClientBase's parameterless constructor, which looks up the default client
        /// endpoint for IDeployService in the application configuration file, so that entry must
        /// exist for calls to work.
        /// </summary>
        public DeployServiceClient()
        {
        }

        /// <summary>
        /// Obsolete without the error flag, so callers still compile but get a warning; the string
        /// names a client endpoint section in configuration.
        /// </summary>
        [Obsolete("Configuration is removed from app.config, use DeployServiceClient(Binding binding, EndpointAddress remoteAddress) instead")]
        public DeployServiceClient(string endpointConfigurationName) :
            base(endpointConfigurationName)
        {
        }

        /// <summary>
        /// Binding and address come straight from the caller and no configuration is read; that one
        /// endpoint serves every operation this instance forwards, including the Remote ones.
        /// </summary>
        public DeployServiceClient(System.ServiceModel.Channels.Binding binding, EndpointAddress remoteAddress) :
            base(binding, remoteAddress)
        {
        }

        #region IDeployServiceMarch Members

        /// <summary>
        /// Returns nothing, so the caller learns of a failure only through an exception thrown by
        /// the channel call, not through a result object.
        /// </summary>
        public void DeployInstrument(InstrumentMeta instrument, ServerDefinition target)
        {
            Channel.DeployInstrument(instrument, target);
        }

        /// <summary>
        /// Unlike DeployInstrument, removal reports its outcome as a ServerParkOperationResult
        /// built by the service; the proxy returns it without inspecting it.
        /// </summary>
        public ServerParkOperationResult RemoveInstrument(InstrumentMeta instrument)
        {
            return Channel.RemoveInstrument(instrument);
        }

        public InstrumentMeta[] GetListOfInstruments()
        {
            return Channel.GetListOfInstruments();
        }

        public ServerParkOperationResult AddServerParkDefinition(ServerParkDefinition definitionToCreate)
        {
            return Channel.AddServerParkDefinition(definitionToCreate);
        }

        /// <summary>
        /// The argument acts as a filter whose matching fields are decided by the service; whatever
        /// comes back, including null, is returned unchanged.
        /// </summary>
        public ServerParkDefinition GetServerParkDefinition(ServerParkDefinition filter)
        {
            return Channel.GetServerParkDefinition(filter);
        }

        public ServerParkDefinition[] GetAllServerParkDefinitions()
        {
            return Channel.GetAllServerParkDefinitions();
        }

        public ServerParkOperationResult UpdateServerParkDefinition(ServerParkDefinition definitionToUpdate)
        {
            return Channel.UpdateServerParkDefinition(definitionToUpdate);
        }

        public ServerParkOperationResult RemoveServerParkDefinition(ServerParkDefinition definitionToDelete)
        {
            return Channel.RemoveServerParkDefinition(definitionToDelete);
        }

        public ServerType GetServerType()
        {
            return Channel.GetServerType();
        }

        /// <summary>
        /// GetCommercialWebserver2 adds a server park name; the two are separate service operations
        /// and the proxy does not relate their results.
        /// </summary>
        public string GetCommercialWebserver()
        {
            return Channel.GetCommercialWebserver();
        }

        public string GetCommercialWebserver2(string serverpark)
        {
            return Channel.GetCommercialWebserver2(serverpark);
        }

        /// <summary>
        /// Type and port both travel as strings; no parsing or range check of the port happens
        /// here, so any value reaches the service as given.
        /// </summary>
        public void UpdateCommercialWebserver(string type, string port)
        {
            Channel.UpdateCommercialWebserver(type, port);
        }

        /// <summary>
        /// Obsolete with the error flag set, so a direct call fails to compile; any call that still
        /// reaches it at run time throws NotSupportedException without contacting the service.
        /// GetMasterAddress2 is the member that forwards the request.
        /// </summary>
        [Obsolete("use GetMasterAddress(string serverPark)", true)]
        public string GetMasterAddress()
        {
            throw new NotSupportedException();
        }

        public string GetMasterAddress2(string serverPark)
        {
            return Channel.GetMasterAddress2(serverPark);
        }

        /// <summary>
        /// The server type and master name go out together in one request, so the service receives
        /// both values at once.
        /// </summary>
        public ServerParkOperationResult UpdateServerType(ServerType value, string master)
        {
            return Channel.UpdateServerType(value, master);
        }

        public RoleInfo[] GetDefinedRoles()
        {
            return Channel.GetDefinedRoles();
        }

        /// <summary>
        /// The role array is forwarded as is; duplicates, empty entries or a null array are left to
        /// the service.
        /// </summary>
        public ServerParkOperationResult UpdateDefinedRoles(string[] roles)
        {
            return Channel.UpdateDefinedRoles(roles);
        }

        public bool IsInteractiveConnectionAllowed()
        {
            return Channel.IsInteractiveConnectionAllowed();
        }

        /// <summary>
        /// Deactivate and Activate below each send the instrument metadata and return the service's
        /// result object untouched.
        /// </summary>
        public ServerParkOperationResult DeactivateInstrument(InstrumentMeta instrument)
        {
            return Channel.DeactivateInstrument(instrument);
        }

        public ServerParkOperationResult ActivateInstrument(InstrumentMeta instrument)
        {
            return Channel.ActivateInstrument(instrument);
        }

        public string GetSurveyPath(string serverparkname)
        {
            return Channel.GetSurveyPath(serverparkname);
        }

        public string[] GetAllServerParkNames()
        {
            return Channel.GetAllServerParkNames();
        }

        /// <summary>
        /// The remoteServer and remotePort values are only request arguments; the WCF call itself
        /// still goes to the endpoint this client was built with, and the service uses the values
        /// to reach the other host.
        /// </summary>
        public RoleInfo[] GetRemoteDefinedRoles(string remoteServer, int remotePort)
        {
            return Channel.GetRemoteDefinedRoles(remoteServer, remotePort);
        }

        /// <summary>
        /// The Replicate variants take the same definition type as their plain counterparts and go
        /// to a separate operation; the proxy does not choose between them.
        /// </summary>
        public ServerParkOperationResult AddServerParkDefinitionReplicate(ServerParkDefinition definitionToCreate)
        {
            return Channel.AddServerParkDefinitionReplicate(definitionToCreate);
        }

        public ServerParkOperationResult UpdateServerParkDefinitionReplicate(ServerParkDefinition definitionToUpdate)
        {
            return Channel.UpdateServerParkDefinitionReplicate(definitionToUpdate);
        }

        public ServerParkOperationResult RemoveServerParkDefinitionReplicate(ServerParkDefinition definitionToDelete)
        {
            return Channel.RemoveServerParkDefinitionReplicate(definitionToDelete);
        }

        public string GetRemoteCommercialWebserver(string remoteServer, int remotePort)
        {
            return Channel.GetRemoteCommercialWebserver(remoteServer, remotePort);
        }

        public string GetRemoteCommercialWebserver2(string serverpark, string remoteServer, int remotePort)
        {
            return Channel.GetRemoteCommercialWebserver2(serverpark, remoteServer, remotePort);
        }

        public ServerType GetRemoteServerType(string remoteServer, int remotePort)
        {
            return Channel.GetRemoteServerType(remoteServer, remotePort);
        }

        /// <summary>
        /// Only a host name is sent; the address lookup happens in the service, and the returned
        /// array is passed back unchanged.
        /// </summary>
        public string[] GetIpAddresses(string remoteServer)
        {
            return Channel.GetIpAddresses(remoteServer);
        }

        #endregion

        #region IDeployServiceJune Members

        /// <summary>
        /// Forwarded with no arguments; the identifier string is produced by the service.
        /// </summary>
        public string GetMachineId()
        {
            return Channel.GetMachineId();
        }

        #endregion

        #region IDeployServiceDecember Members

        /// <summary>
        /// Same pattern as GetMasterAddress: the error flag blocks direct compiled calls, and any
        /// call reaching the body throws NotSupportedException. GetRemoteMasterAddress2 is the
        /// forwarding member and adds the server park name.
        /// </summary>
        [Obsolete("Use GetRemoteMasterAddress(string serverPark, string remoteServer, int remotePort)", true)]
        public string GetRemoteMasterAddress(string remoteServer, int remotePort)
        {
            throw new NotSupportedException();
        }

        public string GetRemoteMasterAddress2(string serverPark, string remoteServer, int remotePort)
        {
            return Channel.GetRemoteMasterAddress2(serverPark, remoteServer, remotePort);
        }

        #endregion

        #region IDeployServiceSeptember

        /// <summary>
        /// VerifyPorts and SyncPorts report their outcome as a string that the proxy passes back
        /// uninterpreted; the Remote variants add a target host and port to the same kind of
        /// request.
        /// </summary>
        public string VerifyPorts()
        {
            return Channel.VerifyPorts();
        }

        public string SyncPorts()
        {
            return Channel.SyncPorts();
        }

        public string RemoteVerifyPorts(string remoteServer, int remotePort)
        {
            return Channel.RemoteVerifyPorts(remoteServer, remotePort);
        }

        public string RemoteSyncPorts(string remoteServer, int remotePort)
        {
            return Channel.RemoteSyncPorts(remoteServer, remotePort);
        }

        #endregion

        #region IDeployServiceDecember

        /// <summary>
        /// Logical roots have the usual set of get, add, update and remove calls, each returning
        /// the service's result object untouched.
        /// </summary>
        public Root[] GetLogicalRoots()
        {
            return Channel.GetLogicalRoots();
        }

        public ServerParkOperationResult RemoveLogicalRoot(Root rootToDelete)
        {
            return Channel.RemoveLogicalRoot(rootToDelete);
        }

        public ServerParkOperationResult UpdateLogicalRoot(Root rootToUpdate)
        {
            return Channel.UpdateLogicalRoot(rootToUpdate);
        }

        public ServerParkOperationResult AddLogicalRoot(Root rootToCreate)
        {
            return Channel.AddLogicalRoot(rootToCreate);
        }

        /// <summary>
        /// Websites are only read through this client; no operation here changes them.
        /// </summary>
        public Website[] GetWebsites()
        {
            return Channel.GetWebsites();
        }

        public Root[] GetRemoteLogicalRoots(string remoteServer, int remotePort)
        {
            return Channel.GetRemoteLogicalRoots(remoteServer, remotePort);
        }

        /// <summary>
        /// The numeric suffixes pair each operation with its own definition type, such as
        /// AddServerParkDefinition2 with ServerParkDefinition2. Callers must use the set that
        /// matches their object, because the proxy converts nothing between ServerParkDefinition
        /// types.
        /// </summary>
        public ServerParkOperationResult AddServerParkDefinition2(ServerParkDefinition2 definitionToCreate)
        {
            return Channel.AddServerParkDefinition2(definitionToCreate);
        }

        public ServerParkOperationResult AddServerParkDefinitionReplicate2(ServerParkDefinition2 definitionToCreate)
        {
            return Channel.AddServerParkDefinitionReplicate2(definitionToCreate);
        }

        public ServerParkDefinition2 GetServerParkDefinition2(ServerParkDefinition2 filter)
        {
            return Channel.GetServerParkDefinition2(filter);
        }

        public ServerParkDefinition2[] GetAllServerParkDefinitions2()
        {
            return Channel.GetAllServerParkDefinitions2();
        }

        public ServerParkOperationResult UpdateServerParkDefinition2(ServerParkDefinition2 definitionToUpdate)
        {
            return Channel.UpdateServerParkDefinition2(definitionToUpdate);
        }

        public ServerParkOperationResult UpdateServerParkDefinitionReplicate2(ServerParkDefinition2 definitionToUpdate)
        {
            return Channel.UpdateServerParkDefinitionReplicate2(definitionToUpdate);
        }

        public ServerParkOperationResult RemoveServerParkDefinition2(ServerParkDefinition2 definitionToDelete)
        {
            return Channel.RemoveServerParkDefinition2(definitionToDelete);
        }

        public ServerParkOperationResult RemoveServerParkDefinitionReplicate2(ServerParkDefinition2 definitionToDelete)
        {
            return Channel.RemoveServerParkDefinitionReplicate2(definitionToDelete);
        }

        /// <summary>
        /// Takes ServerDefinition2 rather than ServerDefinition and, like DeployInstrument, returns
        /// nothing, so failures show only as exceptions.
        /// </summary>
        public void DeployInstrumentToTargetOnly2(InstrumentMeta instrument, ServerDefinition2 target)
        {
            Channel.DeployInstrumentToTargetOnly2(instrument, target);
        }

        #endregion

        #region IDeployServiceSeptember2 Members

        /// <summary>
        /// The ServerParkDefinition3 set follows the same add, get, update and remove shape, with
        /// Replicate variants, as the other numbered sets.
        /// </summary>
        public ServerParkOperationResult AddServerParkDefinitionReplicate3(ServerParkDefinition3 definitionToCreate)
        {
            return Channel.AddServerParkDefinitionReplicate3(definitionToCreate);
        }

        public ServerParkDefinition3 GetServerParkDefinition3(ServerParkDefinition3 filter)
        {
            return Channel.GetServerParkDefinition3(filter);
        }

        public ServerParkDefinition3[] GetAllServerParkDefinitions3()
        {
            return Channel.GetAllServerParkDefinitions3();
        }

        public ServerParkOperationResult UpdateServerParkDefinition3(ServerParkDefinition3 definitionToUpdate)
        {
            return Channel.UpdateServerParkDefinition3(definitionToUpdate);
        }

        public ServerParkOperationResult UpdateServerParkDefinitionReplicate3(ServerParkDefinition3 definitionToUpdate)
        {
            return Channel.UpdateServerParkDefinitionReplicate3(definitionToUpdate);
        }

        public ServerParkOperationResult RemoveServerParkDefinition3(ServerParkDefinition3 definitionToDelete)
        {
            return Channel.RemoveServerParkDefinition3(definitionToDelete);
        }

        public ServerParkOperationResult RemoveServerParkDefinitionReplicate3(ServerParkDefinition3 definitionToDelete)
        {
            return Channel.RemoveServerParkDefinitionReplicate3(definitionToDelete);
        }


        public ServerParkOperationResult AddServerParkDefinition3(ServerParkDefinition3 definitionToCreate)
        {
            return Channel.AddServerParkDefinition3(definitionToCreate);
        }

        /// <summary>
        /// Forwarded with no arguments; the nested channel below shows how such a call becomes
        /// Invoke with an empty argument array.
        /// </summary>
        public VersionResponse GetVersionResponse()
        {
            return Channel.GetVersionResponse();
        }

        #endregion

        #region IDeployServiceDecember2 Members

        /// <summary>
        /// The ServerParkDefinition4 set follows the same shape again; ValidateServerParkDefinition
        /// further down also takes this type.
        /// </summary>
        public ServerParkOperationResult AddServerParkDefinition4(ServerParkDefinition4 definitionToCreate)
        {
            return Channel.AddServerParkDefinition4(definitionToCreate);
        }

        public ServerParkOperationResult AddServerParkDefinitionReplicate4(ServerParkDefinition4 definitionToCreate)
        {
            return Channel.AddServerParkDefinitionReplicate4(definitionToCreate);
        }

        public ServerParkDefinition4 GetServerParkDefinition4(ServerParkDefinition4 filter)
        {
            return Channel.GetServerParkDefinition4(filter);
        }

        public ServerParkDefinition4[] GetAllServerParkDefinitions4()
        {
            return Channel.GetAllServerParkDefinitions4();
        }

        public ServerParkOperationResult UpdateServerParkDefinition4(ServerParkDefinition4 definitionToUpdate)
        {
            return Channel.UpdateServerParkDefinition4(definitionToUpdate);
        }

        public ServerParkOperationResult UpdateServerParkDefinitionReplicate4(ServerParkDefinition4 definitionToUpdate)
        {
            return Channel.UpdateServerParkDefinitionReplicate4(definitionToUpdate);
        }

        public ServerParkOperationResult RemoveServerParkDefinition4(ServerParkDefinition4 definitionToDelete)
        {
            return Channel.RemoveServerParkDefinition4(definitionToDelete);
        }

        public ServerParkOperationResult RemoveServerParkDefinitionReplicate4(ServerParkDefinition4 definitionToDelete)
        {
            return Channel.RemoveServerParkDefinitionReplicate4(definitionToDelete);
        }

        public RoleInfo2[] GetDefinedRoles2()
        {
            return Channel.GetDefinedRoles2();
        }

        /// <summary>
        /// Adds a remoteBinding string to the host and port; all three go to the service as plain
        /// arguments.
        /// </summary>
        public RoleInfo2[] GetRemoteDefinedRoles2(string remoteServer, int remotePort, string remoteBinding)
        {
            return Channel.GetRemoteDefinedRoles2(remoteServer, remotePort, remoteBinding);
        }

        #endregion

        #region IDeployService201506 Members

        /// <summary>
        /// Validation returns a string rather than a ServerParkOperationResult, and the proxy hands
        /// that string back unchanged.
        /// </summary>
        public string ValidateServerParkDefinition(ServerParkDefinition4 definitionToValidate)
        {
            return Channel.ValidateServerParkDefinition(definitionToValidate);
        }

        #endregion

        #region IDeployService Members

        /// <summary>
        /// The 201603 set mirrors the earlier sets for ServerParkDefinition201603 and adds its own
        /// validation operation.
        /// </summary>
        public ServerParkOperationResult AddServerParkDefinition201603(ServerParkDefinition201603 definitionToCreate)
        {
            return Channel.AddServerParkDefinition201603(definitionToCreate);
        }

        public ServerParkOperationResult AddServerParkDefinitionReplicate201603(ServerParkDefinition201603 definitionToCreate)
        {
            return Channel.AddServerParkDefinitionReplicate201603(definitionToCreate);
        }

        public ServerParkDefinition201603 GetServerParkDefinition201603(ServerParkDefinition201603 filter)
        {
            return Channel.GetServerParkDefinition201603(filter);
        }

        public ServerParkDefinition201603[] GetAllServerParkDefinitions201603()
        {
            return Channel.GetAllServerParkDefinitions201603();
        }

        public ServerParkOperationResult UpdateServerParkDefinition201603(ServerParkDefinition201603 definitionToUpdate)
        {
            return Channel.UpdateServerParkDefinition201603(definitionToUpdate);
        }

        public ServerParkOperationResult UpdateServerParkDefinitionReplicate201603(ServerParkDefinition201603 definitionToUpdate)
        {
            return Channel.UpdateServerParkDefinitionReplicate201603(definitionToUpdate);
        }

        public ServerParkOperationResult RemoveServerParkDefinition201603(ServerParkDefinition201603 definitionToDelete)
        {
            return Channel.RemoveServerParkDefinition201603(definitionToDelete);
        }

        public ServerParkOperationResult RemoveServerParkDefinitionReplicate201603(ServerParkDefinition201603 definitionToDelete)
        {
            return Channel.RemoveServerParkDefinitionReplicate201603(definitionToDelete);
        }

        public string ValidateServerParkDefinition201603(ServerParkDefinition201603 definitionToValidate)
        {
            return Channel.ValidateServerParkDefinition201603(definitionToValidate);
        }

        /// <summary>
        /// The role string is forwarded as the only argument; which instruments match is decided by
        /// the service.
        /// </summary>
        public InstrumentMeta[] GetCatiInstruments(string role)
        {
            return Channel.GetCatiInstruments(role);
        }

        #endregion

        /// <summary>
        /// Overrides ClientBase's channel hook, so Channel returns the nested
        /// ConsumerServiceClientChannel bound to this client instead of a factory-generated proxy;
        /// every Channel call in this class goes through it.
        /// </summary>
        protected override IDeployService CreateChannel()
        {
            return new ConsumerServiceClientChannel(this);
        }

        private partial class ConsumerServiceClientChannel : ChannelBase<IDeployService>, IDeployService, IDeployService201506,
                                                     IDeployServiceDecember2, IDeployServiceSeptember2,
                                                     IDeployServiceDecember, IDeployServiceSeptember,
                                                     IDeployServiceJune, IDeployServiceMarch
        {
            /// <summary>
            /// Passes the owning client to ChannelBase, which sends each Invoke over that client's
            /// endpoint and inner channel.
            /// </summary>
            public ConsumerServiceClientChannel(ClientBase<IDeployService> client) :
                base(client)
            {
            }

            /// <summary>
            /// Operations without parameters still pass an empty object array. The name string must
            /// match the contract operation name exactly, because Invoke resolves the operation by
            /// that name and a typo only fails at run time.
            /// </summary>
            public ServerParkDefinition4[] GetAllServerParkDefinitions4()
            {
                var args = new object[]
                           {
                           };
                // The object from Invoke is cast back to the array type: null stays null, and a
                // value of another type makes the cast throw InvalidCastException.
                return (ServerParkDefinition4[])Invoke("GetAllServerParkDefinitions4", args);
            }

            public ServerParkDefinition3[] GetAllServerParkDefinitions3()
            {
                var args = new object[]
                           {
                           };
                return (ServerParkDefinition3[])Invoke("GetAllServerParkDefinitions3", args);
            }

            /// <summary>
            /// Same pattern with a single object result; the cast to VersionResponse is the only
            /// typing applied to the reply.
            /// </summary>
            public VersionResponse GetVersionResponse()
            {
                var args = new object[]
                           {
                           };
                return (VersionResponse)Invoke("GetVersionResponse", args);
            }

            public ServerParkDefinition2[] GetAllServerParkDefinitions2()
            {
                var args = new object[]
                           {
                           };
                return (ServerParkDefinition2[])Invoke("GetAllServerParkDefinitions2", args);
            }

            public InstrumentMeta[] GetListOfInstruments()
            {
                var args = new object[]
                           {
                           };
                return (InstrumentMeta[])Invoke("GetListOfInstruments", args);
            }

            public bool IsInteractiveConnectionAllowed()
            {
                var args = new object[]
                           {
                           };
                // The cast unboxes the returned object, so a null reply here would throw
                // NullReferenceException instead of yielding false.
                return (bool)Invoke("IsInteractiveConnectionAllowed", args);
            }

            #region IDeployService Members

            /// <summary>
            /// Arguments go into the array in the contract's parameter order; here the single
            /// filter object is element zero.
            /// </summary>
            public ServerParkDefinition201603 GetServerParkDefinition201603(ServerParkDefinition201603 filter)
            {
                var args = new object[]
                           {
                               filter
                           };
                return (ServerParkDefinition201603)Invoke("GetServerParkDefinition201603", args);
            }

            /// <summary>
            /// Parameterless again, so the array is empty and the name string alone selects the
            /// operation.
            /// </summary>
            public ServerParkDefinition201603[] GetAllServerParkDefinitions201603()
            {
                var args = new object[]
                           {
                           };
                return (ServerParkDefinition201603[])Invoke("GetAllServerParkDefinitions201603", args);
            }

            #endregion
        }
    }
}
