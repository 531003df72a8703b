/*
 * Turns each strongly typed deploy-service call into one name-based call on the channel: a method
 * packs its parameters, in declaration order, into an object array, hands it with the operation's
 * name to the private Invoke, and casts the untyped reply back to its declared return type, or
 * drops it for void operations. Invoke passes the channel itself on to
 * ChannelBaseExtensions.Invoke, so every operation here takes the same path and no method keeps
 * state of its own. No method catches anything, so an exception from that call reaches the caller
 * unchanged. The operation names match the asynchronous contract's Begin method names with the
 * Begin prefix removed.
 */
namespace PritaNor.Blaise.Administer.Deploy.ClientProxy
{
    using System;
    using System.ServiceModel;
    using PritaNor.Blaise.Administer.DataContract.Deploy;
    using PritaNor.Blaise.Administer.Deploy.IServiceContract;
    using PritaNor.Blaise.Shared.ServiceModelEx;

    public partial class DeployServiceClient
    {
        /// <summary>
        /// The other half of the channel: the operations its first half does not route, each
        /// through Invoke by operation name in the same way.
        /// </summary>
        private partial class ConsumerServiceClientChannel
        {
            /// <summary>
            /// ChannelBase.Invoke, reached through the ServiceModelEx extension (the .NET Framework
            /// reference assemblies do not show it).
            /// </summary>
            private object Invoke(string methodName, object[] args)
            {
                // Every typed method ends here; passing this makes the extension work on the very
                // channel instance the caller holds, and the name and argument array are handed on
                // as they are, so any change to how calls are sent belongs in this one line.
                return ChannelBaseExtensions.Invoke(this, methodName, args);
            }

            /// <summary>
            /// The only void operation of the first group: the reply from Invoke is discarded, so
            /// success is silent and a failure shows only as an exception from Invoke.
            /// </summary>
            public void DeployInstrument(InstrumentMeta instrument, ServerDefinition target)
            {
                // The array is positional, so its order is the wire order: instrument at index 0
                // and target at index 1, as BeginDeployInstrument declares them; swapping the two
                // would send each value in the other's place.
                var args = new object[]
                           {
                               instrument,
                               target
                           };
                Invoke("DeployInstrument", args);
            }

            /// <summary>
            /// Wraps the single instrument in a one-element array; the reply is cast to
            /// ServerParkOperationResult, so a null reply comes back as null and a reply of another
            /// type throws InvalidCastException at this cast rather than inside Invoke.
            /// </summary>
            public ServerParkOperationResult RemoveInstrument(InstrumentMeta instrument)
            {
                var args = new object[]
                           {
                               instrument
                           };
                return (ServerParkOperationResult)Invoke("RemoveInstrument", args);
            }

            /// <summary>
            /// Opens the first server park definition family; the 2, 3, 4 and 201603 families
            /// further down repeat its Add, Replicate, Update and Remove calls, each with its own
            /// definition type and operation name, so the type a caller holds picks the family.
            /// </summary>
            public ServerParkOperationResult AddServerParkDefinition(ServerParkDefinition definitionToCreate)
            {
                var args = new object[]
                           {
                               definitionToCreate
                           };
                return (ServerParkOperationResult)Invoke("AddServerParkDefinition", args);
            }

            /// <summary>
            /// The filter goes out as the sole argument and the reply is cast back to
            /// ServerParkDefinition, the same type as the filter; a null reply stays null after the
            /// cast.
            /// </summary>
            public ServerParkDefinition GetServerParkDefinition(ServerParkDefinition filter)
            {
                var args = new object[]
                           {
                               filter
                           };
                return (ServerParkDefinition)Invoke("GetServerParkDefinition", args);
            }

            /// <summary>
            /// Takes no parameters but still sends an argument array; a null reply casts to a null
            /// array, so callers have to test for null before reading its length or looping over
            /// it.
            /// </summary>
            public ServerParkDefinition[] GetAllServerParkDefinitions()
            {
                // An empty initializer gives a zero-length array rather than null, so
                // parameterless calls reach Invoke in the same shape as all others.
                var args = new object[]
                           {
                           };
                return (ServerParkDefinition[])Invoke("GetAllServerParkDefinitions", args);
            }

            /// <summary>
            /// Same one-element shape as the Add call; only the operation name differs, so the name
            /// string alone tells the service to update rather than create.
            /// </summary>
            public ServerParkOperationResult UpdateServerParkDefinition(ServerParkDefinition definitionToUpdate)
            {
                var args = new object[]
                           {
                               definitionToUpdate
                           };
                return (ServerParkOperationResult)Invoke("UpdateServerParkDefinition", args);
            }

            /// <summary>
            /// Sends the whole definition object as its one argument rather than a separate key.
            /// </summary>
            public ServerParkOperationResult RemoveServerParkDefinition(ServerParkDefinition definitionToDelete)
            {
                var args = new object[]
                           {
                               definitionToDelete
                           };
                return (ServerParkOperationResult)Invoke("RemoveServerParkDefinition", args);
            }

            /// <summary>
            /// Parameterless; the untyped reply is cast straight to ServerType with no check, so
            /// any reply of another type fails at this cast.
            /// </summary>
            public ServerType GetServerType()
            {
                var args = new object[]
                           {
                           };
                return (ServerType)Invoke("GetServerType", args);
            }

            /// <summary>
            /// The parameterless form, paired with GetCommercialWebserver2 below, which adds a
            /// server park name; both cast the reply to string, so null passes through.
            /// </summary>
            public string GetCommercialWebserver()
            {
                var args = new object[]
                           {
                           };
                return (string)Invoke("GetCommercialWebserver", args);
            }

            /// <summary>
            /// The park name goes at index 0; a null or empty name is sent as it is, since nothing
            /// here checks it.
            /// </summary>
            public string GetCommercialWebserver2(string serverpark)
            {
                var args = new object[]
                           {
                               serverpark
                           };
                return (string)Invoke("GetCommercialWebserver2", args);
            }

            /// <summary>
            /// Sends two strings, type at index 0 and port at index 1; the port travels as text
            /// here, whereas the remote operations below box an int port, so a value taken from one
            /// needs converting before use in the other.
            /// </summary>
            public void UpdateCommercialWebserver(string type, string port)
            {
                var args = new object[]
                           {
                               type,
                               port
                           };
                Invoke("UpdateCommercialWebserver", args);
            }

            /// <summary>
            /// Parameterless counterpart of GetMasterAddress2, which narrows the query to one
            /// server park by sending its name.
            /// </summary>
            public string GetMasterAddress()
            {
                var args = new object[]
                           {
                           };
                return (string)Invoke("GetMasterAddress", args);
            }

            public string GetMasterAddress2(string serverPark)
            {
                var args = new object[]
                           {
                               serverPark
                           };
                return (string)Invoke("GetMasterAddress2", args);
            }

            /// <summary>
            /// The server type goes first and the master string second, matching the parameter
            /// order of BeginUpdateServerType(value, master, ...).
            /// </summary>
            public ServerParkOperationResult UpdateServerType(ServerType value, string master)
            {
                var args = new object[]
                           {
                               value,
                               master
                           };
                return (ServerParkOperationResult)Invoke("UpdateServerType", args);
            }

            public RoleInfo[] GetDefinedRoles()
            {
                var args = new object[]
                           {
                           };
                return (RoleInfo[])Invoke("GetDefinedRoles", args);
            }

            /// <summary>
            /// The roles array becomes a single element of args, not spread into it: for roles {
            /// "a", "b" } the args array has length 1 and holds the whole string[], so the service
            /// receives one string-array parameter.
            /// </summary>
            public ServerParkOperationResult UpdateDefinedRoles(string[] roles)
            {
                var args = new object[]
                           {
                               roles
                           };
                return (ServerParkOperationResult)Invoke("UpdateDefinedRoles", args);
            }

            /// <summary>
            /// Same one-instrument shape as RemoveInstrument and ActivateInstrument; the three
            /// differ only in the name string, so a mistyped name would route the instrument to a
            /// different or unknown operation.
            /// </summary>
            public ServerParkOperationResult DeactivateInstrument(InstrumentMeta instrument)
            {
                var args = new object[]
                           {
                               instrument
                           };
                return (ServerParkOperationResult)Invoke("DeactivateInstrument", args);
            }

            public ServerParkOperationResult ActivateInstrument(InstrumentMeta instrument)
            {
                var args = new object[]
                           {
                               instrument
                           };
                return (ServerParkOperationResult)Invoke("ActivateInstrument", args);
            }

            /// <summary>
            /// Sends the server park name unchecked as the only argument and casts the reply to
            /// string.
            /// </summary>
            public string GetSurveyPath(string serverparkname)
            {
                var args = new object[]
                           {
                               serverparkname
                           };
                return (string)Invoke("GetSurveyPath", args);
            }

            /// <summary>
            /// Parameterless; the reply is cast to string[], and a null reply stays null after the
            /// cast.
            /// </summary>
            public string[] GetAllServerParkNames()
            {
                var args = new object[]
                           {
                           };
                return (string[])Invoke("GetAllServerParkNames", args);
            }

            /// <summary>
            /// The remote host and port are only data in the message, while the call itself still
            /// goes to this channel's endpoint; remotePort is boxed into args, so host "h" and port
            /// 8031 give { "h", 8031 }.
            /// </summary>
            public RoleInfo[] GetRemoteDefinedRoles(string remoteServer, int remotePort)
            {
                var args = new object[]
                           {
                               remoteServer,
                               remotePort
                           };
                return (RoleInfo[])Invoke("GetRemoteDefinedRoles", args);
            }

            /// <summary>
            /// Takes the same definition type as AddServerParkDefinition and sends the same
            /// one-element array; only the operation name differs.
            /// </summary>
            public ServerParkOperationResult AddServerParkDefinitionReplicate(ServerParkDefinition definitionToCreate)
            {
                var args = new object[]
                           {
                               definitionToCreate
                           };
                return (ServerParkOperationResult)Invoke("AddServerParkDefinitionReplicate", args);
            }

            public ServerParkOperationResult UpdateServerParkDefinitionReplicate(ServerParkDefinition definitionToUpdate)
            {
                var args = new object[]
                           {
                               definitionToUpdate
                           };
                return (ServerParkOperationResult)Invoke("UpdateServerParkDefinitionReplicate", args);
            }

            public ServerParkOperationResult RemoveServerParkDefinitionReplicate(ServerParkDefinition definitionToDelete)
            {
                var args = new object[]
                           {
                               definitionToDelete
                           };
                return (ServerParkOperationResult)Invoke("RemoveServerParkDefinitionReplicate", args);
            }

            /// <summary>
            /// Host at index 0 and port at index 1, both as data for the service; the reply is cast
            /// to string without any check.
            /// </summary>
            public string GetRemoteCommercialWebserver(string remoteServer, int remotePort)
            {
                var args = new object[]
                           {
                               remoteServer,
                               remotePort
                           };
                return (string)Invoke("GetRemoteCommercialWebserver", args);
            }

            /// <summary>
            /// Three arguments in order: server park name, remote host, remote port; the park name
            /// leads here, unlike the two-argument remote calls where the host comes first.
            /// </summary>
            public string GetRemoteCommercialWebserver2(string serverpark, string remoteServer, int remotePort)
            {
                var args = new object[]
                           {
                               serverpark,
                               remoteServer,
                               remotePort
                           };
                return (string)Invoke("GetRemoteCommercialWebserver2", args);
            }

            /// <summary>
            /// Asks about a remote server by host and port and casts the reply to ServerType, so a
            /// reply of another type fails at the cast.
            /// </summary>
            public ServerType GetRemoteServerType(string remoteServer, int remotePort)
            {
                var args = new object[]
                           {
                               remoteServer,
                               remotePort
                           };
                return (ServerType)Invoke("GetRemoteServerType", args);
            }

            /// <summary>
            /// Sends only the host name with no port, unlike the other remote calls; the reply is
            /// cast to string[] and may be null.
            /// </summary>
            public string[] GetIpAddresses(string remoteServer)
            {
                var args = new object[]
                           {
                               remoteServer
                           };
                return (string[])Invoke("GetIpAddresses", args);
            }

            /// <summary>
            /// Parameterless; the machine id is cast to string, so a null reply stays null.
            /// </summary>
            public string GetMachineId()
            {
                var args = new object[]
                           {
                           };
                return (string)Invoke("GetMachineId", args);
            }

            public string GetRemoteMasterAddress(string remoteServer, int remotePort)
            {
                var args = new object[]
                           {
                               remoteServer,
                               remotePort
                           };
                return (string)Invoke("GetRemoteMasterAddress", args);
            }

            /// <summary>
            /// Same three-argument order as GetRemoteCommercialWebserver2: park name, then host,
            /// then port.
            /// </summary>
            public string GetRemoteMasterAddress2(string serverPark, string remoteServer, int remotePort)
            {
                var args = new object[]
                           {
                               serverPark,
                               remoteServer,
                               remotePort
                           };
                return (string)Invoke("GetRemoteMasterAddress2", args);
            }

            /// <summary>
            /// Parameterless; the outcome comes back as a string, not as a
            /// ServerParkOperationResult like the update operations.
            /// </summary>
            public string VerifyPorts()
            {
                var args = new object[]
                           {
                           };
                return (string)Invoke("VerifyPorts", args);
            }

            /// <summary>
            /// Same empty-array shape as VerifyPorts; only the name string decides which of the two
            /// operations the service runs.
            /// </summary>
            public string SyncPorts()
            {
                var args = new object[]
                           {
                           };
                return (string)Invoke("SyncPorts", args);
            }

            /// <summary>
            /// The remote pair for VerifyPorts and SyncPorts: host and port ride in the arguments,
            /// while the call itself still goes to this channel's endpoint.
            /// </summary>
            public string RemoteVerifyPorts(string remoteServer, int remotePort)
            {
                var args = new object[]
                           {
                               remoteServer,
                               remotePort
                           };
                return (string)Invoke("RemoteVerifyPorts", args);
            }

            public string RemoteSyncPorts(string remoteServer, int remotePort)
            {
                var args = new object[]
                           {
                               remoteServer,
                               remotePort
                           };
                return (string)Invoke("RemoteSyncPorts", args);
            }

            /// <summary>
            /// Parameterless; the logical roots come back as a Root[] cast from the reply, null if
            /// the reply is null.
            /// </summary>
            public Root[] GetLogicalRoots()
            {
                var args = new object[]
                           {
                           };
                return (Root[])Invoke("GetLogicalRoots", args);
            }

            /// <summary>
            /// Remove, Update and Add for logical roots each send one Root and return a
            /// ServerParkOperationResult; the order of these methods has no effect, since Invoke
            /// finds the operation by name.
            /// </summary>
            public ServerParkOperationResult RemoveLogicalRoot(Root rootToDelete)
            {
                var args = new object[]
                           {
                               rootToDelete
                           };
                return (ServerParkOperationResult)Invoke("RemoveLogicalRoot", args);
            }

            public ServerParkOperationResult UpdateLogicalRoot(Root rootToUpdate)
            {
                var args = new object[]
                           {
                               rootToUpdate
                           };
                return (ServerParkOperationResult)Invoke("UpdateLogicalRoot", args);
            }

            public ServerParkOperationResult AddLogicalRoot(Root rootToCreate)
            {
                var args = new object[]
                           {
                               rootToCreate
                           };
                return (ServerParkOperationResult)Invoke("AddLogicalRoot", args);
            }

            /// <summary>
            /// Parameterless; the reply is cast to Website[].
            /// </summary>
            public Website[] GetWebsites()
            {
                var args = new object[]
                           {
                           };
                return (Website[])Invoke("GetWebsites", args);
            }

            public Root[] GetRemoteLogicalRoots(string remoteServer, int remotePort)
            {
                var args = new object[]
                           {
                               remoteServer,
                               remotePort
                           };
                return (Root[])Invoke("GetRemoteLogicalRoots", args);
            }

            /// <summary>
            /// Opens the 2 family: every call in it takes a ServerParkDefinition2, and
            /// GetServerParkDefinition2 casts its reply back to that type.
            /// </summary>
            public ServerParkOperationResult AddServerParkDefinition2(ServerParkDefinition2 definitionToCreate)
            {
                var args = new object[]
                           {
                               definitionToCreate
                           };
                return (ServerParkOperationResult)Invoke("AddServerParkDefinition2", args);
            }

            public ServerParkOperationResult AddServerParkDefinitionReplicate2(ServerParkDefinition2 definitionToCreate)
            {
                var args = new object[]
                           {
                               definitionToCreate
                           };
                return (ServerParkOperationResult)Invoke("AddServerParkDefinitionReplicate2", args);
            }

            public ServerParkDefinition2 GetServerParkDefinition2(ServerParkDefinition2 filter)
            {
                var args = new object[]
                           {
                               filter
                           };
                return (ServerParkDefinition2)Invoke("GetServerParkDefinition2", args);
            }

            public ServerParkOperationResult UpdateServerParkDefinition2(ServerParkDefinition2 definitionToUpdate)
            {
                var args = new object[]
                           {
                               definitionToUpdate
                           };
                return (ServerParkOperationResult)Invoke("UpdateServerParkDefinition2", args);
            }

            public ServerParkOperationResult UpdateServerParkDefinitionReplicate2(ServerParkDefinition2 definitionToUpdate)
            {
                var args = new object[]
                           {
                               definitionToUpdate
                           };
                return (ServerParkOperationResult)Invoke("UpdateServerParkDefinitionReplicate2", args);
            }

            public ServerParkOperationResult RemoveServerParkDefinition2(ServerParkDefinition2 definitionToDelete)
            {
                var args = new object[]
                           {
                               definitionToDelete
                           };
                return (ServerParkOperationResult)Invoke("RemoveServerParkDefinition2", args);
            }

            public ServerParkOperationResult RemoveServerParkDefinitionReplicate2(ServerParkDefinition2 definitionToDelete)
            {
                var args = new object[]
                           {
                               definitionToDelete
                           };
                return (ServerParkOperationResult)Invoke("RemoveServerParkDefinitionReplicate2", args);
            }

            /// <summary>
            /// Void like DeployInstrument but with a ServerDefinition2 target; instrument stays at
            /// index 0 and target at index 1, and the reply is dropped.
            /// </summary>
            public void DeployInstrumentToTargetOnly2(InstrumentMeta instrument, ServerDefinition2 target)
            {
                var args = new object[]
                           {
                               instrument,
                               target
                           };
                Invoke("DeployInstrumentToTargetOnly2", args);
            }

            /// <summary>
            /// Opens the 3 family with its Replicate add; the plain AddServerParkDefinition3 comes
            /// last in this group, which is harmless because calls are matched by name, not by
            /// position.
            /// </summary>
            public ServerParkOperationResult AddServerParkDefinitionReplicate3(ServerParkDefinition3 definitionToCreate)
            {
                var args = new object[]
                           {
                               definitionToCreate
                           };
                return (ServerParkOperationResult)Invoke("AddServerParkDefinitionReplicate3", args);
            }

            /// <summary>
            /// Casts the reply to ServerParkDefinition3, the same type as the filter it sends.
            /// </summary>
            public ServerParkDefinition3 GetServerParkDefinition3(ServerParkDefinition3 filter)
            {
                var args = new object[]
                           {
                               filter
                           };
                return (ServerParkDefinition3)Invoke("GetServerParkDefinition3", args);
            }

            public ServerParkOperationResult UpdateServerParkDefinition3(ServerParkDefinition3 definitionToUpdate)
            {
                var args = new object[]
                           {
                               definitionToUpdate
                           };
                return (ServerParkOperationResult)Invoke("UpdateServerParkDefinition3", args);
            }

            public ServerParkOperationResult UpdateServerParkDefinitionReplicate3(ServerParkDefinition3 definitionToUpdate)
            {
                var args = new object[]
                           {
                               definitionToUpdate
                           };
                return (ServerParkOperationResult)Invoke("UpdateServerParkDefinitionReplicate3", args);
            }

            public ServerParkOperationResult RemoveServerParkDefinition3(ServerParkDefinition3 definitionToDelete)
            {
                var args = new object[]
                           {
                               definitionToDelete
                           };
                return (ServerParkOperationResult)Invoke("RemoveServerParkDefinition3", args);
            }

            public ServerParkOperationResult RemoveServerParkDefinitionReplicate3(ServerParkDefinition3 definitionToDelete)
            {
                var args = new object[]
                           {
                               definitionToDelete
                           };
                return (ServerParkOperationResult)Invoke("RemoveServerParkDefinitionReplicate3", args);
            }

            public ServerParkOperationResult AddServerParkDefinition3(ServerParkDefinition3 definitionToCreate)
            {
                var args = new object[]
                           {
                               definitionToCreate
                           };
                return (ServerParkOperationResult)Invoke("AddServerParkDefinition3", args);
            }

            /// <summary>
            /// Opens the 4 family; ValidateServerParkDefinition further down also takes a
            /// ServerParkDefinition4 but returns a string rather than a ServerParkOperationResult.
            /// </summary>
            public ServerParkOperationResult AddServerParkDefinition4(ServerParkDefinition4 definitionToCreate)
            {
                var args = new object[]
                           {
                               definitionToCreate
                           };
                return (ServerParkOperationResult)Invoke("AddServerParkDefinition4", args);
            }

            public ServerParkOperationResult AddServerParkDefinitionReplicate4(ServerParkDefinition4 definitionToCreate)
            {
                var args = new object[]
                           {
                               definitionToCreate
                           };
                return (ServerParkOperationResult)Invoke("AddServerParkDefinitionReplicate4", args);
            }

            public ServerParkDefinition4 GetServerParkDefinition4(ServerParkDefinition4 filter)
            {
                var args = new object[]
                           {
                               filter
                           };
                return (ServerParkDefinition4)Invoke("GetServerParkDefinition4", args);
            }

            public ServerParkOperationResult UpdateServerParkDefinition4(ServerParkDefinition4 definitionToUpdate)
            {
                var args = new object[]
                           {
                               definitionToUpdate
                           };
                return (ServerParkOperationResult)Invoke("UpdateServerParkDefinition4", args);
            }

            public ServerParkOperationResult UpdateServerParkDefinitionReplicate4(ServerParkDefinition4 definitionToUpdate)
            {
                var args = new object[]
                           {
                               definitionToUpdate
                           };
                return (ServerParkOperationResult)Invoke("UpdateServerParkDefinitionReplicate4", args);
            }

            public ServerParkOperationResult RemoveServerParkDefinition4(ServerParkDefinition4 definitionToDelete)
            {
                var args = new object[]
                           {
                               definitionToDelete
                           };
                return (ServerParkOperationResult)Invoke("RemoveServerParkDefinition4", args);
            }

            public ServerParkOperationResult RemoveServerParkDefinitionReplicate4(ServerParkDefinition4 definitionToDelete)
            {
                var args = new object[]
                           {
                               definitionToDelete
                           };
                return (ServerParkOperationResult)Invoke("RemoveServerParkDefinitionReplicate4", args);
            }

            /// <summary>
            /// Parameterless; the reply is cast to RoleInfo2[], a different element type from the
            /// RoleInfo[] of GetDefinedRoles.
            /// </summary>
            public RoleInfo2[] GetDefinedRoles2()
            {
                var args = new object[]
                           {
                           };
                return (RoleInfo2[])Invoke("GetDefinedRoles2", args);
            }

            /// <summary>
            /// Three arguments: host, port and a binding string at index 2; for host "h", port 8031
            /// and binding "net.tcp" the array is { "h", 8031, "net.tcp" }.
            /// </summary>
            public RoleInfo2[] GetRemoteDefinedRoles2(string remoteServer, int remotePort, string remoteBinding)
            {
                var args = new object[]
                           {
                               remoteServer,
                               remotePort,
                               remoteBinding
                           };
                return (RoleInfo2[])Invoke("GetRemoteDefinedRoles2", args);
            }

            /// <summary>
            /// The result is text; a null reply stays null after the cast.
            /// </summary>
            public string ValidateServerParkDefinition(ServerParkDefinition4 definitionToValidate)
            {
                var args = new object[]
                           {
                               definitionToValidate
                           };
                return (string)Invoke("ValidateServerParkDefinition", args);
            }

            /// <summary>
            /// Opens the 201603 family, whose calls all take a ServerParkDefinition201603 and,
            /// apart from ValidateServerParkDefinition201603, cast their reply to
            /// ServerParkOperationResult.
            /// </summary>
            public ServerParkOperationResult AddServerParkDefinition201603(ServerParkDefinition201603 definitionToCreate)
            {
                var args = new object[]
                           {
                               definitionToCreate
                           };
                return (ServerParkOperationResult)Invoke("AddServerParkDefinition201603", args);
            }

            public ServerParkOperationResult AddServerParkDefinitionReplicate201603(ServerParkDefinition201603 definitionToCreate)
            {
                var args = new object[]
                           {
                               definitionToCreate
                           };
                return (ServerParkOperationResult)Invoke("AddServerParkDefinitionReplicate201603", args);
            }

            public ServerParkOperationResult UpdateServerParkDefinition201603(ServerParkDefinition201603 definitionToUpdate)
            {
                var args = new object[]
                           {
                               definitionToUpdate
                           };
                return (ServerParkOperationResult)Invoke("UpdateServerParkDefinition201603", args);
            }

            public ServerParkOperationResult UpdateServerParkDefinitionReplicate201603(ServerParkDefinition201603 definitionToUpdate)
            {
                var args = new object[]
                           {
                               definitionToUpdate
                           };
                return (ServerParkOperationResult)Invoke("UpdateServerParkDefinitionReplicate201603", args);
            }

            public ServerParkOperationResult RemoveServerParkDefinition201603(ServerParkDefinition201603 definitionToDelete)
            {
                var args = new object[]
                           {
                               definitionToDelete
                           };
                return (ServerParkOperationResult)Invoke("RemoveServerParkDefinition201603", args);
            }

            public ServerParkOperationResult RemoveServerParkDefinitionReplicate201603(ServerParkDefinition201603 definitionToDelete)
            {
                var args = new object[]
                           {
                               definitionToDelete
                           };
                return (ServerParkOperationResult)Invoke("RemoveServerParkDefinitionReplicate201603", args);
            }

            /// <summary>
            /// Casts the reply to string, like ValidateServerParkDefinition does for the 4 family.
            /// </summary>
            public string ValidateServerParkDefinition201603(ServerParkDefinition201603 definitionToValidate)
            {
                var args = new object[]
                           {
                               definitionToValidate
                           };
                return (string)Invoke("ValidateServerParkDefinition201603", args);
            }

            /// <summary>
            /// Sends the role as its only argument and casts the reply to InstrumentMeta[], which
            /// stays null if the reply is null.
            /// </summary>
            public InstrumentMeta[] GetCatiInstruments(string role)
            {
                var args = new object[]
                           {
                               role
                           };
                return (InstrumentMeta[])Invoke("GetCatiInstruments", args);
            }
        }
    }
}
