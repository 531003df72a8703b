/*
 * Gathers the deploy service's dated contracts into one client proxy, so a caller can reach any of
 * their operations through a single object built from a binding, an address string and a token
 * set. Each public Begin method passes its arguments, callback and state to the channel, and the
 * matching End method takes back the IAsyncResult and returns the typed reply. The channel comes
 * from CreateChannel, which builds the nested ConsumerServiceClientChannel; that class turns an
 * operation name and an argument array into a message through ChannelBase BeginInvoke and
 * EndInvoke. Three event-based methods run through the base class's Execute, close or abort the
 * proxy once the reply is read, and raise one of two completion events.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using PritaNor.Blaise.Shared.ServiceModelEx;
using PritaNor.Blaise.Constants;
using PritaNor.Blaise.Administer.DataContract.Deploy;
using PritaNor.Blaise.Security;
using PritaNor.Blaise.Security.ClientProxy;
using System.Security.Cryptography.X509Certificates;
using PritaNor.Blaise.Security.Shared;
using PritaNor.Blaise.Administer.Deploy.IServiceContract.Async;
using PritaNor.Blaise.Runtime.DataContract.Common.State;


namespace PritaNor.Blaise.Administer.Deploy.ClientProxy.Async
{
    /// <summary>
    /// Client proxy that exposes every dated deploy contract through one object. Each public
    /// Begin/End pair forwards to the channel, cast to the contract interface that declares that
    /// operation. The casts hold because CreateChannel returns a ConsumerServiceClientChannel, and
    /// that class implements all of these interfaces.
    /// </summary>
    public class DeployServiceClientSuperProxy : TokenClientProxyAsync<IDeployService>, IDeployService, IDeployService201506, IDeployServiceDecember2, IDeployServiceSeptember2, IDeployServiceDecember, IDeployServiceSeptember, IDeployServiceJune, IDeployServiceMarch
    {
        /// <summary>
        /// The endpoint address is built from the caller's string. The base class also receives the
        /// deploy service name and the token set, which the token proxy base uses for the calls.
        /// </summary>
        public DeployServiceClientSuperProxy(Binding binding, string communicationAddress, BlaiseTokens tokens)
            : base(binding, new EndpointAddress(communicationAddress), ServiceNames.DeployAddress, tokens)
        {
        }

        /// <summary>
        /// Raised by GetAllServerParkDefinitions2Async when the call completes. The event arguments
        /// carry the returned array, or the error if the call failed.
        /// </summary>
        public event EventHandler<GetAllServerParkDefinitionsCompletedEventArgs> GetAllServerParkDefinitionsCompleted;
        /// <summary>
        /// Raised by GetListOfInstrumentsAsync and also by GetCatiInstrumentsAsync. A subscriber
        /// therefore receives the results of both calls on this one event.
        /// </summary>
        public event EventHandler<GetListOfInstrumentsCompletedEventArgs> GetListOfInstrumentsCompleted;

        #region DeployDecember 2017
        /// <summary>
        /// Begin and End must be used as a pair. The IAsyncResult returned here is the handle that
        /// EndDeployInstrumentToTargetOnly2 expects, callback runs when the call completes, and
        /// asyncState comes back as that result's AsyncState. The proxy checks neither instrument
        /// nor target for null and forwards both as given.
        /// </summary>
        public IAsyncResult BeginDeployInstrumentToTargetOnly2(InstrumentMeta instrument, ServerDefinition2 target, AsyncCallback callback, object asyncState)
        {
            // The cast succeeds only while Channel is the nested ConsumerServiceClientChannel. A
            // channel that lacks IDeployServiceDecember would throw InvalidCastException here.
            return ((IDeployServiceDecember)Channel).BeginDeployInstrumentToTargetOnly2(instrument, target, callback, asyncState);
        }

        /// <summary>
        /// Returns nothing, so the only outcome a caller can observe is whether this call throws.
        /// An error from the call is raised here and not in the Begin method.
        /// </summary>
        public void EndDeployInstrumentToTargetOnly2(IAsyncResult result)
        {
            ((IDeployServiceDecember)Channel).EndDeployInstrumentToTargetOnly2(result);
        }

        #endregion

        #region September 2017
        /// <summary>
        /// Add and AddReplicate take the same ServerParkDefinition2 argument and have the same
        /// result type. The proxy handles them identically, so the only difference between them is
        /// the operation name that each one reaches.
        /// </summary>
        public IAsyncResult BeginAddServerParkDefinition2(ServerParkDefinition2 definitionToCreate, AsyncCallback callback, object asyncState)
        {
            // This operation and the other "2" members below are declared on
            // IDeployServiceDecember, so they are cast to that interface.
            return ((IDeployServiceDecember)Channel).BeginAddServerParkDefinition2(definitionToCreate, callback, asyncState);
        }

        /// <summary>
        /// The ServerParkOperationResult is returned unchanged and is not inspected, so the caller
        /// must read success or failure from the returned object.
        /// </summary>
        public ServerParkOperationResult EndAddServerParkDefinition2(IAsyncResult result)
        {
            return ((IDeployServiceDecember)Channel).EndAddServerParkDefinition2(result);
        }

        /// <summary>
        /// The replicate variant of BeginAddServerParkDefinition2, with the same argument and the
        /// same forwarding path through the IDeployServiceDecember cast.
        /// </summary>
        public IAsyncResult BeginAddServerParkDefinitionReplicate2(ServerParkDefinition2 definitionToCreate, AsyncCallback callback, object asyncState)
        {
            return ((IDeployServiceDecember)Channel).BeginAddServerParkDefinitionReplicate2(definitionToCreate, callback, asyncState);
        }

        public ServerParkOperationResult EndAddServerParkDefinitionReplicate2(IAsyncResult result)
        {
            return ((IDeployServiceDecember)Channel).EndAddServerParkDefinitionReplicate2(result);
        }

        /// <summary>
        /// filter is a whole ServerParkDefinition2 rather than a name. The proxy sends the object
        /// as it is and sets no rule about which of its fields must be filled.
        /// </summary>
        public IAsyncResult BeginGetServerParkDefinition2(ServerParkDefinition2 filter, AsyncCallback callback, object asyncState)
        {
            return ((IDeployServiceDecember)Channel).BeginGetServerParkDefinition2(filter, callback, asyncState);
        }

        /// <summary>
        /// Whatever the channel yields is returned unchanged, including null. Unlike the later Get
        /// operations, the reply type here is the definition itself.
        /// </summary>
        public ServerParkDefinition2 EndGetServerParkDefinition2(IAsyncResult result)
        {
            return ((IDeployServiceDecember)Channel).EndGetServerParkDefinition2(result);
        }

        /// <summary>
        /// Event-based entry point. Execute runs the begin delegate, then the end delegate, then
        /// posts the completed delegate with userState. The empty input array matches a begin call
        /// that takes no arguments.
        /// </summary>
        public void GetAllServerParkDefinitions2Async(object userState)
        {
            // The three delegates must stay consistent with one another. The end delegate returns
            // a single-element array, and the completed delegate wraps that array into the event
            // arguments.
            this.Execute(this.OnBeginGetAllServerParkDefinitions2, new object[] { }, this.OnEndGetAllServerParkDefinitions2, this.OnGetAllServerParkDefinitionsCompleted, userState);
        }

        /// <summary>
        /// Used both by direct callers and by OnBeginGetAllServerParkDefinitions2, so the
        /// event-based path and the plain Begin/End path send the same request through the same
        /// cast.
        /// </summary>
        public IAsyncResult BeginGetAllServerParkDefinitions2(AsyncCallback callback, object asyncState)
        {
            return ((IDeployServiceDecember)Channel).BeginGetAllServerParkDefinitions2(callback, asyncState);
        }

        /// <summary>
        /// In the event-based path this method is reached from OnEndGetAllServerParkDefinitions2,
        /// which shuts the proxy down as soon as this returns.
        /// </summary>
        public ServerParkDefinition2[] EndGetAllServerParkDefinitions2(IAsyncResult result)
        {
            return ((IDeployServiceDecember)Channel).EndGetAllServerParkDefinitions2(result);
        }

        /// <summary>
        /// Adapter that gives Execute the delegate shape it expects. inValues is ignored because
        /// the operation has no parameters.
        /// </summary>
        private IAsyncResult OnBeginGetAllServerParkDefinitions2(object[] inValues, AsyncCallback callback, object asyncState)
        {
            // Calls the public Begin method on this object rather than the channel, so a change to
            // that method also changes the event-based path.
            return BeginGetAllServerParkDefinitions2(callback, asyncState);
        }

        /// <summary>
        /// Ends the call and then shuts the proxy down. After this runs, the proxy has been closed
        /// or aborted and cannot make further calls.
        /// </summary>
        private object[] OnEndGetAllServerParkDefinitions2(System.IAsyncResult asyncResult)
        {
            // The null start value exists only so the variable is definitely assigned. If the try
            // block throws, the return statement is never reached, so the array that is returned
            // always comes from the end call.
            ServerParkDefinition2[] retVal = null;

            // Close runs only after EndGetAllServerParkDefinitions2 returns. If the end call or
            // Close throws, the finally block aborts the proxy so it is not left open or faulted,
            // and the exception still reaches Execute as the call's error.
            try
            {
                // Runs before Close so that the reply is taken while the call is still being
                // served. Reversing the two steps would start Close while this call was still
                // pending.
                retVal = EndGetAllServerParkDefinitions2(asyncResult);
                // A successful Close sets State to Closed. The finally block reads that state to
                // decide that Abort is not needed.
                Close();
            }
            finally { if (State != CommunicationState.Closed) Abort(); }

            // Results holds exactly one element, the array, which may be null. The event arguments
            // read the value from this position.
            return new object[] {
                retVal
            };
        }

        /// <summary>
        /// Runs once the asynchronous call is complete. state is the InvokeAsyncCompletedEventArgs
        /// built by the base class.
        /// </summary>
        private void OnGetAllServerParkDefinitionsCompleted(object state)
        {
            // With no subscriber, the result is discarded. The proxy has already been closed or
            // aborted by this point in either case.
            if ((this.GetAllServerParkDefinitionsCompleted != null))
            {
                // Any object other than the base class's completion arguments would throw
                // InvalidCastException at this cast, before a handler runs.
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                // Error, Cancelled and UserState are passed through unchanged, so the handler must
                // check Error before it reads the result.
                this.GetAllServerParkDefinitionsCompleted(this, new GetAllServerParkDefinitionsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <summary>
        /// The full definition is sent as it is. Nothing in the proxy picks out which park is
        /// updated or checks the object first.
        /// </summary>
        public IAsyncResult BeginUpdateServerParkDefinition2(ServerParkDefinition2 definitionToUpdate, AsyncCallback callback, object asyncState)
        {
            return ((IDeployServiceDecember)Channel).BeginUpdateServerParkDefinition2(definitionToUpdate, callback, asyncState);
        }

        /// <summary>
        /// Returns the operation result from the reply unchanged, in the same way as the Add and
        /// Remove End methods in this region.
        /// </summary>
        public ServerParkOperationResult EndUpdateServerParkDefinition2(IAsyncResult result)
        {
            return ((IDeployServiceDecember)Channel).EndUpdateServerParkDefinition2(result);
        }

        /// <summary>
        /// The replicate form of the update. It takes the same ServerParkDefinition2 and is
        /// forwarded through the same interface cast.
        /// </summary>
        public IAsyncResult BeginUpdateServerParkDefinitionReplicate2(ServerParkDefinition2 definitionToUpdate, AsyncCallback callback, object asyncState)
        {
            return ((IDeployServiceDecember)Channel).BeginUpdateServerParkDefinitionReplicate2(definitionToUpdate, callback, asyncState);
        }

        public ServerParkOperationResult EndUpdateServerParkDefinitionReplicate2(IAsyncResult result)
        {
            return ((IDeployServiceDecember)Channel).EndUpdateServerParkDefinitionReplicate2(result);
        }

        /// <summary>
        /// The caller removes a park by passing a whole ServerParkDefinition2 object, not a name. A
        /// null argument is forwarded without a check.
        /// </summary>
        public IAsyncResult BeginRemoveServerParkDefinition2(ServerParkDefinition2 definitionToDelete, AsyncCallback callback, object asyncState)
        {
            return ((IDeployServiceDecember)Channel).BeginRemoveServerParkDefinition2(definitionToDelete, callback, asyncState);
        }

        public ServerParkOperationResult EndRemoveServerParkDefinition2(IAsyncResult result)
        {
            return ((IDeployServiceDecember)Channel).EndRemoveServerParkDefinition2(result);
        }

        /// <summary>
        /// The replicate form of the remove, with the same argument and result types as
        /// BeginRemoveServerParkDefinition2.
        /// </summary>
        public IAsyncResult BeginRemoveServerParkDefinitionReplicate2(ServerParkDefinition2 definitionToDelete, AsyncCallback callback, object asyncState)
        {
            return ((IDeployServiceDecember)Channel).BeginRemoveServerParkDefinitionReplicate2(definitionToDelete, callback, asyncState);
        }

        public ServerParkOperationResult EndRemoveServerParkDefinitionReplicate2(IAsyncResult result)
        {
            return ((IDeployServiceDecember)Channel).EndRemoveServerParkDefinitionReplicate2(result);
        }

        /// <summary>
        /// serverPark names the park whose master address is asked for. A null or empty name is
        /// forwarded without a check.
        /// </summary>
        public IAsyncResult BeginGetMasterAddress2(string serverPark, AsyncCallback callback, object asyncState)
        {
            return ((IDeployServiceDecember)Channel).BeginGetMasterAddress2(serverPark, callback, asyncState);
        }

        /// <summary>
        /// The address comes back as a plain string, and the proxy does no parsing or validation of
        /// it.
        /// </summary>
        public string EndGetMasterAddress2(IAsyncResult result)
        {
            return ((IDeployServiceDecember)Channel).EndGetMasterAddress2(result);
        }

        /// <summary>
        /// The park name, server and port are forwarded in that order. The proxy does not
        /// range-check the port, so values such as 0 or -1 reach the channel unchanged.
        /// </summary>
        public IAsyncResult BeginGetRemoteMasterAddress2(string serverPark, string remoteServer, int remotePort, AsyncCallback callback, object asyncState)
        {
            return ((IDeployServiceDecember)Channel).BeginGetRemoteMasterAddress2(serverPark, remoteServer, remotePort, callback, asyncState);
        }

        public string EndGetRemoteMasterAddress2(IAsyncResult result)
        {
            return ((IDeployServiceDecember)Channel).EndGetRemoteMasterAddress2(result);
        }

        /// <summary>
        /// The park-scoped form of BeginGetCommercialWebserver in the March region, which takes no
        /// park name.
        /// </summary>
        public IAsyncResult BeginGetCommercialWebserver2(string serverPark, AsyncCallback callback, object asyncState)
        {
            return ((IDeployServiceDecember)Channel).BeginGetCommercialWebserver2(serverPark, callback, asyncState);
        }

        public string EndGetCommercialWebserver2(IAsyncResult result)
        {
            return ((IDeployServiceDecember)Channel).EndGetCommercialWebserver2(result);
        }

        /// <summary>
        /// Combines a park name with a remote server and port. As with the other remote calls, the
        /// port is forwarded without a range check.
        /// </summary>
        public IAsyncResult BeginGetRemoteCommercialWebserver2(string serverPark, string remoteServer, int remotePort, AsyncCallback callback, object asyncState)
        {
            return ((IDeployServiceDecember)Channel).BeginGetRemoteCommercialWebserver2(serverPark, remoteServer, remotePort, callback, asyncState);
        }

        public string EndGetRemoteCommercialWebserver2(IAsyncResult result)
        {
            return ((IDeployServiceDecember)Channel).EndGetRemoteCommercialWebserver2(result);
        }

        /// <summary>
        /// Takes no arguments. The roots arrive as a Root array from EndGetLogicalRoots.
        /// </summary>
        public IAsyncResult BeginGetLogicalRoots(AsyncCallback callback, object asyncState)
        {
            return ((IDeployServiceDecember)Channel).BeginGetLogicalRoots(callback, asyncState);
        }

        public Root[] EndGetLogicalRoots(IAsyncResult result)
        {
            return ((IDeployServiceDecember)Channel).EndGetLogicalRoots(result);
        }

        /// <summary>
        /// The remote counterpart of BeginGetLogicalRoots, addressed by server name and port
        /// instead of this proxy's own endpoint alone.
        /// </summary>
        public IAsyncResult BeginGetRemoteLogicalRoots(string remoteServer, int remotePort, AsyncCallback callback, object asyncState)
        {
            return ((IDeployServiceDecember)Channel).BeginGetRemoteLogicalRoots(remoteServer, remotePort, callback, asyncState);
        }

        public Root[] EndGetRemoteLogicalRoots(IAsyncResult result)
        {
            return ((IDeployServiceDecember)Channel).EndGetRemoteLogicalRoots(result);
        }

        /// <summary>
        /// The update, remove and add calls for logical roots each pass one Root object, and each
        /// End returns a ServerParkOperationResult.
        /// </summary>
        public IAsyncResult BeginUpdateLogicalRoot(Root rootToUpdate, AsyncCallback callback, object asyncState)
        {
            return ((IDeployServiceDecember)Channel).BeginUpdateLogicalRoot(rootToUpdate, callback, asyncState);
        }

        public ServerParkOperationResult EndUpdateLogicalRoot(IAsyncResult result)
        {
            return ((IDeployServiceDecember)Channel).EndUpdateLogicalRoot(result);
        }

        /// <summary>
        /// The Root is passed whole, so the caller builds or fetches the object to remove instead
        /// of naming it.
        /// </summary>
        public IAsyncResult BeginRemoveLogicalRoot(Root rootToDelete, AsyncCallback callback, object asyncState)
        {
            return ((IDeployServiceDecember)Channel).BeginRemoveLogicalRoot(rootToDelete, callback, asyncState);
        }

        public ServerParkOperationResult EndRemoveLogicalRoot(IAsyncResult result)
        {
            return ((IDeployServiceDecember)Channel).EndRemoveLogicalRoot(result);
        }

        /// <summary>
        /// Uses the same Root argument shape as the update and remove calls above. A null root is
        /// forwarded without a check.
        /// </summary>
        public IAsyncResult BeginAddLogicalRoot(Root rootToCreate, AsyncCallback callback, object asyncState)
        {
            return ((IDeployServiceDecember)Channel).BeginAddLogicalRoot(rootToCreate, callback, asyncState);
        }

        public ServerParkOperationResult EndAddLogicalRoot(IAsyncResult result)
        {
            return ((IDeployServiceDecember)Channel).EndAddLogicalRoot(result);
        }

        /// <summary>
        /// Takes no arguments. The websites come back as a Website array from EndGetWebsites.
        /// </summary>
        public IAsyncResult BeginGetWebsites(AsyncCallback callback, object asyncState)
        {
            return ((IDeployServiceDecember)Channel).BeginGetWebsites(callback, asyncState);
        }

        public Website[] EndGetWebsites(IAsyncResult result)
        {
            return ((IDeployServiceDecember)Channel).EndGetWebsites(result);
        }
        #endregion

        #region DeployService September 2016
        /// <summary>
        /// Throws synchronously, before any message is sent. Callers must use
        /// BeginGetRemoteMasterAddress2, which also takes a server park name.
        /// </summary>
        public IAsyncResult BeginGetRemoteMasterAddress(string remoteServer, int remotePort, AsyncCallback callback, object asyncState)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Still forwards to the channel even though the matching Begin method above always throws.
        /// Because of that, no result from this proxy can reach this method.
        /// </summary>
        public string EndGetRemoteMasterAddress(IAsyncResult result)
        {
            // Cast to IDeployServiceSeptember, the interface that declares the port and remote
            // master operations in this region.
            return ((IDeployServiceSeptember)Channel).EndGetRemoteMasterAddress(result);
        }

        /// <summary>
        /// Every End method in this region returns a string, and the proxy does not interpret its
        /// content.
        /// </summary>
        public IAsyncResult BeginVerifyPorts(AsyncCallback callback, object asyncState)
        {
            return ((IDeployServiceSeptember)Channel).BeginVerifyPorts(callback, asyncState);
        }

        public string EndVerifyPorts(IAsyncResult result)
        {
            return ((IDeployServiceSeptember)Channel).EndVerifyPorts(result);
        }

        /// <summary>
        /// Like BeginVerifyPorts, this carries no server or port. The Remote variants below take
        /// those as arguments.
        /// </summary>
        public IAsyncResult BeginSyncPorts(AsyncCallback callback, object asyncState)
        {
            return ((IDeployServiceSeptember)Channel).BeginSyncPorts(callback, asyncState);
        }

        public string EndSyncPorts(IAsyncResult result)
        {
            return ((IDeployServiceSeptember)Channel).EndSyncPorts(result);
        }

        /// <summary>
        /// remoteServer and remotePort are passed unchanged. No default port is supplied when zero
        /// is given.
        /// </summary>
        public IAsyncResult BeginRemoteVerifyPorts(string remoteServer, int remotePort, AsyncCallback callback, object asyncState)
        {
            return ((IDeployServiceSeptember)Channel).BeginRemoteVerifyPorts(remoteServer, remotePort, callback, asyncState);
        }

        public string EndRemoteVerifyPorts(IAsyncResult result)
        {
            return ((IDeployServiceSeptember)Channel).EndRemoteVerifyPorts(result);
        }

        /// <summary>
        /// The remote form of BeginSyncPorts, with the server and port forwarded in that order.
        /// </summary>
        public IAsyncResult BeginRemoteSyncPorts(string remoteServer, int remotePort, AsyncCallback callback, object asyncState)
        {
            return ((IDeployServiceSeptember)Channel).BeginRemoteSyncPorts(remoteServer, remotePort, callback, asyncState);
        }

        public string EndRemoteSyncPorts(IAsyncResult result)
        {
            return ((IDeployServiceSeptember)Channel).EndRemoteSyncPorts(result);
        }
        #endregion
        #region DeployService June2016
        /// <summary>
        /// Takes no arguments. The machine id comes back as a string from EndGetMachineId.
        /// </summary>
        public IAsyncResult BeginGetMachineId(AsyncCallback callback, object asyncState)
        {
            // Declared on IDeployServiceJune.
            return ((IDeployServiceJune)Channel).BeginGetMachineId(callback, asyncState);
        }

        public string EndGetMachineId(IAsyncResult result)
        {
            return ((IDeployServiceJune)Channel).EndGetMachineId(result);
        }
        #endregion

        #region DeployService March
        public IAsyncResult BeginDeployInstrument(InstrumentMeta instrument, ServerDefinition target, AsyncCallback callback, object asyncState)
        {
            // The March contract carries the original instrument and server park operations. Their
            // "2", "3", "4" and "201603" variants take newer definition types.
            return ((IDeployServiceMarch)Channel).BeginDeployInstrument(instrument, target, callback, asyncState);
        }

        /// <summary>
        /// Returns nothing, so a caller learns of failure only through an exception thrown here.
        /// </summary>
        public void EndDeployInstrument(IAsyncResult result)
        {
            ((IDeployServiceMarch)Channel).EndDeployInstrument(result);
        }

        /// <summary>
        /// The instrument is passed as InstrumentMeta. Unlike the deploy call, its End method
        /// returns a ServerParkOperationResult.
        /// </summary>
        public IAsyncResult BeginRemoveInstrument(InstrumentMeta instrument, AsyncCallback callback, object asyncState)
        {
            return ((IDeployServiceMarch)Channel).BeginRemoveInstrument(instrument, callback, asyncState);
        }

        public ServerParkOperationResult EndRemoveInstrument(IAsyncResult result)
        {
            return ((IDeployServiceMarch)Channel).EndRemoveInstrument(result);
        }

        /// <summary>
        /// Event-based listing of instruments, following the same Execute pattern as
        /// GetAllServerParkDefinitions2Async. The result arrives through
        /// GetListOfInstrumentsCompleted.
        /// </summary>
        public void GetListOfInstrumentsAsync(object userState)
        {
            // The operation takes no arguments, so inValues is empty and
            // OnBeginGetListOfInstruments never reads it. userState is handed to Execute so that
            // the completion event can report it back.
            this.Execute(this.OnBeginGetListOfInstruments, new object[] { }, this.OnEndGetListOfInstruments, this.OnGetListOfInstrumentsCompleted, userState);
        }

        /// <summary>
        /// Shared by direct callers and by the event-based path, which reaches this method through
        /// the IDeployServiceMarch cast in OnBeginGetListOfInstruments.
        /// </summary>
        public IAsyncResult BeginGetListOfInstruments(AsyncCallback callback, object asyncState)
        {
            return ((IDeployServiceMarch)Channel).BeginGetListOfInstruments(callback, asyncState);
        }

        /// <summary>
        /// Returns the InstrumentMeta array the channel yields. A null reply stays null.
        /// </summary>
        public InstrumentMeta[] EndGetListOfInstruments(IAsyncResult result)
        {
            return ((IDeployServiceMarch)Channel).EndGetListOfInstruments(result);
        }

        /// <summary>
        /// Calls through the IDeployServiceMarch view of this proxy. That resolves to the public
        /// BeginGetListOfInstruments above, which in turn forwards to the channel.
        /// </summary>
        private IAsyncResult OnBeginGetListOfInstruments(object[] inValues, AsyncCallback callback, object asyncState)
        {
            return ((IDeployServiceMarch)this).BeginGetListOfInstruments(callback, asyncState);
        }

        /// <summary>
        /// The proxy is closed after a successful end call and aborted otherwise, so it serves this
        /// one listing and no further calls.
        /// </summary>
        private object[] OnEndGetListOfInstruments(System.IAsyncResult asyncResult)
        {
            // Declared before the try block so that it is in scope for the return below. If the
            // try block throws, that return is skipped.
            InstrumentMeta[] retVal = null;

            try
            {
                // Any exception from the end call skips Close. The finally block then aborts the
                // proxy, and the exception propagates to Execute.
                retVal = ((IDeployServiceMarch)this).EndGetListOfInstruments(asyncResult);
                // Reached only when the end call returned without error. On success State becomes
                // Closed and the finally block leaves the proxy alone.
                Close();
            }
            finally { if (State != CommunicationState.Closed) Abort(); }

            // Results holds one element, the instrument array, which may be null.
            return new object[] {
                retVal
            };
        }

        /// <summary>
        /// The completion delegate that GetListOfInstrumentsAsync passes to Execute.
        /// OnGetCatiInstrumentsCompleted raises the same event with the same argument type.
        /// </summary>
        private void OnGetListOfInstrumentsCompleted(object state)
        {
            // With no subscriber, the listing is dropped. The proxy has already been shut down by
            // this point.
            if ((this.GetListOfInstrumentsCompleted != null))
            {
                // state must be the base class's completion arguments. Any other type throws
                // InvalidCastException before the event is raised.
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                // Results is the one-element array built by OnEndGetListOfInstruments, so the
                // instrument array is its only element. The proxy itself is passed as sender.
                this.GetListOfInstrumentsCompleted(this, new GetListOfInstrumentsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <summary>
        /// Activate and Deactivate take the same InstrumentMeta and return
        /// ServerParkOperationResult. They differ only in the operation they reach.
        /// </summary>
        public IAsyncResult BeginDeactivateInstrument(InstrumentMeta instrument, AsyncCallback callback, object asyncState)
        {
            return ((IDeployServiceMarch)Channel).BeginDeactivateInstrument(instrument, callback, asyncState);
        }

        public ServerParkOperationResult EndDeactivateInstrument(IAsyncResult result)
        {
            return ((IDeployServiceMarch)Channel).EndDeactivateInstrument(result);
        }

        /// <summary>
        /// The counterpart of BeginDeactivateInstrument, forwarded through the same
        /// IDeployServiceMarch cast.
        /// </summary>
        public IAsyncResult BeginActivateInstrument(InstrumentMeta instrument, AsyncCallback callback, object asyncState)
        {
            return ((IDeployServiceMarch)Channel).BeginActivateInstrument(instrument, callback, asyncState);
        }

        public ServerParkOperationResult EndActivateInstrument(IAsyncResult result)
        {
            return ((IDeployServiceMarch)Channel).EndActivateInstrument(result);
        }

        /// <summary>
        /// Takes the March-era ServerParkDefinition. A newer park object can be turned into one
        /// with ServerParkDefinition's copy constructor, which keeps the name, servers, location,
        /// website name and load balancer.
        /// </summary>
        public IAsyncResult BeginAddServerParkDefinition(ServerParkDefinition definitionToCreate, AsyncCallback callback, object asyncState)
        {
            return ((IDeployServiceMarch)Channel).BeginAddServerParkDefinition(definitionToCreate, callback, asyncState);
        }

        public ServerParkOperationResult EndAddServerParkDefinition(IAsyncResult result)
        {
            return ((IDeployServiceMarch)Channel).EndAddServerParkDefinition(result);
        }

        /// <summary>
        /// Has the same argument and result types as BeginAddServerParkDefinition. The proxy treats
        /// both calls the same way.
        /// </summary>
        public IAsyncResult BeginAddServerParkDefinitionReplicate(ServerParkDefinition definitionToCreate, AsyncCallback callback, object asyncState)
        {
            return ((IDeployServiceMarch)Channel).BeginAddServerParkDefinitionReplicate(definitionToCreate, callback, asyncState);
        }

        public ServerParkOperationResult EndAddServerParkDefinitionReplicate(IAsyncResult result)
        {
            return ((IDeployServiceMarch)Channel).EndAddServerParkDefinitionReplicate(result);
        }

        /// <summary>
        /// filter is a ServerParkDefinition. EndGetServerParkDefinition returns a definition, not
        /// an operation result.
        /// </summary>
        public IAsyncResult BeginGetServerParkDefinition(ServerParkDefinition filter, AsyncCallback callback, object asyncState)
        {
            return ((IDeployServiceMarch)Channel).BeginGetServerParkDefinition(filter, callback, asyncState);
        }

        public ServerParkDefinition EndGetServerParkDefinition(IAsyncResult result)
        {
            return ((IDeployServiceMarch)Channel).EndGetServerParkDefinition(result);
        }

        /// <summary>
        /// Returns ServerParkDefinition[] as received. A null reply is returned as null because
        /// nothing here replaces it with an empty array.
        /// </summary>
        public IAsyncResult BeginGetAllServerParkDefinitions(AsyncCallback callback, object asyncState)
        {
            return ((IDeployServiceMarch)Channel).BeginGetAllServerParkDefinitions(callback, asyncState);
        }

        public ServerParkDefinition[] EndGetAllServerParkDefinitions(IAsyncResult result)
        {
            return ((IDeployServiceMarch)Channel).EndGetAllServerParkDefinitions(result);
        }

        /// <summary>
        /// Returns park names only, as a string array, without the rest of each definition.
        /// </summary>
        public IAsyncResult BeginGetAllServerParkNames(AsyncCallback callback, object asyncState)
        {
            return ((IDeployServiceMarch)Channel).BeginGetAllServerParkNames(callback, asyncState);
        }

        public string[] EndGetAllServerParkNames(IAsyncResult result)
        {
            return ((IDeployServiceMarch)Channel).EndGetAllServerParkNames(result);
        }

        /// <summary>
        /// The update, remove and replicate calls in this region all take a whole
        /// ServerParkDefinition and return ServerParkOperationResult through their End methods.
        /// </summary>
        public IAsyncResult BeginUpdateServerParkDefinition(ServerParkDefinition definitionToUpdate, AsyncCallback callback, object asyncState)
        {
            return ((IDeployServiceMarch)Channel).BeginUpdateServerParkDefinition(definitionToUpdate, callback, asyncState);
        }

        public ServerParkOperationResult EndUpdateServerParkDefinition(IAsyncResult result)
        {
            return ((IDeployServiceMarch)Channel).EndUpdateServerParkDefinition(result);
        }

        /// <summary>
        /// The replicate form of BeginUpdateServerParkDefinition, with the same argument type.
        /// </summary>
        public IAsyncResult BeginUpdateServerParkDefinitionReplicate(ServerParkDefinition definitionToUpdate, AsyncCallback callback, object asyncState)
        {
            return ((IDeployServiceMarch)Channel).BeginUpdateServerParkDefinitionReplicate(definitionToUpdate, callback, asyncState);
        }

        public ServerParkOperationResult EndUpdateServerParkDefinitionReplicate(IAsyncResult result)
        {
            return ((IDeployServiceMarch)Channel).EndUpdateServerParkDefinitionReplicate(result);
        }

        /// <summary>
        /// Removal takes the definition object rather than a name, the same as in the newer
        /// regions.
        /// </summary>
        public IAsyncResult BeginRemoveServerParkDefinition(ServerParkDefinition definitionToDelete, AsyncCallback callback, object asyncState)
        {
            return ((IDeployServiceMarch)Channel).BeginRemoveServerParkDefinition(definitionToDelete, callback, asyncState);
        }

        public ServerParkOperationResult EndRemoveServerParkDefinition(IAsyncResult result)
        {
            return ((IDeployServiceMarch)Channel).EndRemoveServerParkDefinition(result);
        }

        /// <summary>
        /// The replicate form of the remove, forwarded through the same cast.
        /// </summary>
        public IAsyncResult BeginRemoveServerParkDefinitionReplicate(ServerParkDefinition definitionToDelete, AsyncCallback callback, object asyncState)
        {
            return ((IDeployServiceMarch)Channel).BeginRemoveServerParkDefinitionReplicate(definitionToDelete, callback, asyncState);
        }

        public ServerParkOperationResult EndRemoveServerParkDefinitionReplicate(IAsyncResult result)
        {
            return ((IDeployServiceMarch)Channel).EndRemoveServerParkDefinitionReplicate(result);
        }

        /// <summary>
        /// Returns a ServerType value for this endpoint. BeginGetRemoteServerType below asks about
        /// another server by name and port.
        /// </summary>
        public IAsyncResult BeginGetServerType(AsyncCallback callback, object asyncState)
        {
            return ((IDeployServiceMarch)Channel).BeginGetServerType(callback, asyncState);
        }

        public ServerType EndGetServerType(IAsyncResult result)
        {
            return ((IDeployServiceMarch)Channel).EndGetServerType(result);
        }

        /// <summary>
        /// This form takes no park name. BeginGetMasterAddress2 adds one.
        /// </summary>
        public IAsyncResult BeginGetMasterAddress(AsyncCallback callback, object asyncState)
        {
            return ((IDeployServiceMarch)Channel).BeginGetMasterAddress(callback, asyncState);
        }

        public string EndGetMasterAddress(IAsyncResult result)
        {
            return ((IDeployServiceMarch)Channel).EndGetMasterAddress(result);
        }

        /// <summary>
        /// master is sent together with the new server type in one call.
        /// </summary>
        public IAsyncResult BeginUpdateServerType(ServerType value, string master, AsyncCallback callback, object asyncState)
        {
            return ((IDeployServiceMarch)Channel).BeginUpdateServerType(value, master, callback, asyncState);
        }

        public ServerParkOperationResult EndUpdateServerType(IAsyncResult result)
        {
            return ((IDeployServiceMarch)Channel).EndUpdateServerType(result);
        }

        /// <summary>
        /// Returns RoleInfo[]. The newer BeginGetDefinedRoles2 returns RoleInfo2[] instead.
        /// </summary>
        public IAsyncResult BeginGetDefinedRoles(AsyncCallback callback, object asyncState)
        {
            return ((IDeployServiceMarch)Channel).BeginGetDefinedRoles(callback, asyncState);
        }

        public RoleInfo[] EndGetDefinedRoles(IAsyncResult result)
        {
            return ((IDeployServiceMarch)Channel).EndGetDefinedRoles(result);
        }

        /// <summary>
        /// Takes no park name, unlike BeginGetCommercialWebserver2.
        /// </summary>
        public IAsyncResult BeginGetCommercialWebserver(AsyncCallback callback, object asyncState)
        {
            return ((IDeployServiceMarch)Channel).BeginGetCommercialWebserver(callback, asyncState);
        }

        public string EndGetCommercialWebserver(IAsyncResult result)
        {
            return ((IDeployServiceMarch)Channel).EndGetCommercialWebserver(result);
        }

        /// <summary>
        /// type and port are both passed as strings.
        /// </summary>
        public IAsyncResult BeginUpdateCommercialWebserver(string type, string port, AsyncCallback callback, object asyncState)
        {
            return ((IDeployServiceMarch)Channel).BeginUpdateCommercialWebserver(type, port, callback, asyncState);
        }

        /// <summary>
        /// Returns nothing, so success is only the absence of an exception.
        /// </summary>
        public void EndUpdateCommercialWebserver(IAsyncResult result)
        {
            ((IDeployServiceMarch)Channel).EndUpdateCommercialWebserver(result);
        }

        /// <summary>
        /// roles is sent as one string array. A null or empty array is forwarded unchanged, and the
        /// outcome comes back as a ServerParkOperationResult.
        /// </summary>
        public IAsyncResult BeginUpdateDefinedRoles(string[] roles, AsyncCallback callback, object asyncState)
        {
            return ((IDeployServiceMarch)Channel).BeginUpdateDefinedRoles(roles, callback, asyncState);
        }

        public ServerParkOperationResult EndUpdateDefinedRoles(IAsyncResult result)
        {
            return ((IDeployServiceMarch)Channel).EndUpdateDefinedRoles(result);
        }

        /// <summary>
        /// One of the operations that the nested channel sends as a message, under the operation
        /// name IsInteractiveConnectionAllowed.
        /// </summary>
        public IAsyncResult BeginIsInteractiveConnectionAllowed(AsyncCallback callback, object asyncState)
        {
            return ((IDeployServiceMarch)Channel).BeginIsInteractiveConnectionAllowed(callback, asyncState);
        }

        /// <summary>
        /// Returns the bool that the channel unboxes from the reply.
        /// </summary>
        public bool EndIsInteractiveConnectionAllowed(IAsyncResult result)
        {
            return ((IDeployServiceMarch)Channel).EndIsInteractiveConnectionAllowed(result);
        }

        /// <summary>
        /// serverparkname is forwarded as it is, and the path comes back as an unparsed string.
        /// </summary>
        public IAsyncResult BeginGetSurveyPath(string serverparkname, AsyncCallback callback, object asyncState)
        {
            return ((IDeployServiceMarch)Channel).BeginGetSurveyPath(serverparkname, callback, asyncState);
        }

        public string EndGetSurveyPath(IAsyncResult result)
        {
            return ((IDeployServiceMarch)Channel).EndGetSurveyPath(result);
        }

        /// <summary>
        /// The remote form of BeginGetDefinedRoles, addressed by server name and port, and
        /// returning RoleInfo[].
        /// </summary>
        public IAsyncResult BeginGetRemoteDefinedRoles(string remoteServer, int remotePort, AsyncCallback callback, object asyncState)
        {
            return ((IDeployServiceMarch)Channel).BeginGetRemoteDefinedRoles(remoteServer, remotePort, callback, asyncState);
        }

        public RoleInfo[] EndGetRemoteDefinedRoles(IAsyncResult result)
        {
            return ((IDeployServiceMarch)Channel).EndGetRemoteDefinedRoles(result);
        }

        /// <summary>
        /// The remote form of BeginGetCommercialWebserver. The server and port are forwarded
        /// without a check.
        /// </summary>
        public IAsyncResult BeginGetRemoteCommercialWebserver(string remoteServer, int remotePort, AsyncCallback callback, object asyncState)
        {
            return ((IDeployServiceMarch)Channel).BeginGetRemoteCommercialWebserver(remoteServer, remotePort, callback, asyncState);
        }

        public string EndGetRemoteCommercialWebserver(IAsyncResult result)
        {
            return ((IDeployServiceMarch)Channel).EndGetRemoteCommercialWebserver(result);
        }

        /// <summary>
        /// Asks for the server type of another server. The port is not range-checked.
        /// </summary>
        public IAsyncResult BeginGetRemoteServerType(string remoteServer, int remotePort, AsyncCallback callback, object asyncState)
        {
            return ((IDeployServiceMarch)Channel).BeginGetRemoteServerType(remoteServer, remotePort, callback, asyncState);
        }

        public ServerType EndGetRemoteServerType(IAsyncResult result)
        {
            return ((IDeployServiceMarch)Channel).EndGetRemoteServerType(result);
        }

        /// <summary>
        /// Takes only a server name, with no port. The addresses come back as a string array.
        /// </summary>
        public IAsyncResult BeginGetIpAddresses(string remoteServer, AsyncCallback callback, object asyncState)
        {
            return ((IDeployServiceMarch)Channel).BeginGetIpAddresses(remoteServer, callback, asyncState);
        }

        public string[] EndGetIpAddresses(IAsyncResult result)
        {
            return ((IDeployServiceMarch)Channel).EndGetIpAddresses(result);
        }
        #endregion

        #region DeployService September 2017
        /// <summary>
        /// Declared on IDeployServiceSeptember2. The "3" members take ServerParkDefinition3.
        /// </summary>
        public IAsyncResult BeginAddServerParkDefinition3(ServerParkDefinition3 definitionToCreate, AsyncCallback callback, object asyncState)
        {
            return ((IDeployServiceSeptember2)Channel).BeginAddServerParkDefinition3(definitionToCreate, callback, asyncState);
        }

        public ServerParkOperationResult EndAddServerParkDefinition3(IAsyncResult result)
        {
            return ((IDeployServiceSeptember2)Channel).EndAddServerParkDefinition3(result);
        }

        /// <summary>
        /// The replicate variant, with the same argument and result types as
        /// BeginAddServerParkDefinition3.
        /// </summary>
        public IAsyncResult BeginAddServerParkDefinitionReplicate3(ServerParkDefinition3 definitionToCreate, AsyncCallback callback, object asyncState)
        {
            return ((IDeployServiceSeptember2)Channel).BeginAddServerParkDefinitionReplicate3(definitionToCreate, callback, asyncState);
        }

        public ServerParkOperationResult EndAddServerParkDefinitionReplicate3(IAsyncResult result)
        {
            return ((IDeployServiceSeptember2)Channel).EndAddServerParkDefinitionReplicate3(result);
        }

        public IAsyncResult BeginGetServerParkDefinition3(ServerParkDefinition3 filter, AsyncCallback callback, object asyncState)
        {
            return ((IDeployServiceSeptember2)Channel).BeginGetServerParkDefinition3(filter, callback, asyncState);
        }

        /// <summary>
        /// Unlike EndGetServerParkDefinition2, this returns ServerParkOperationResult rather than
        /// the definition itself.
        /// </summary>
        public ServerParkOperationResult EndGetServerParkDefinition3(IAsyncResult result)
        {
            return ((IDeployServiceSeptember2)Channel).EndGetServerParkDefinition3(result);
        }

        /// <summary>
        /// Takes no arguments. EndGetAllServerParkDefinitions3 returns ServerParkDefinition3[]
        /// directly, not an operation result.
        /// </summary>
        public IAsyncResult BeginGetAllServerParkDefinitions3(AsyncCallback callback, object asyncState)
        {
            return ((IDeployServiceSeptember2)Channel).BeginGetAllServerParkDefinitions3(callback, asyncState);
        }

        public ServerParkDefinition3[] EndGetAllServerParkDefinitions3(IAsyncResult result)
        {
            return ((IDeployServiceSeptember2)Channel).EndGetAllServerParkDefinitions3(result);
        }

        /// <summary>
        /// Both the update and the replicate update in this region take ServerParkDefinition3.
        /// </summary>
        public IAsyncResult BeginUpdateServerParkDefinition3(ServerParkDefinition3 definitionToUpdate, AsyncCallback callback, object asyncState)
        {
            return ((IDeployServiceSeptember2)Channel).BeginUpdateServerParkDefinition3(definitionToUpdate, callback, asyncState);
        }

        public ServerParkOperationResult EndUpdateServerParkDefinition3(IAsyncResult result)
        {
            return ((IDeployServiceSeptember2)Channel).EndUpdateServerParkDefinition3(result);
        }

        /// <summary>
        /// The replicate form of BeginUpdateServerParkDefinition3, forwarded through the same
        /// IDeployServiceSeptember2 cast.
        /// </summary>
        public IAsyncResult BeginUpdateServerParkDefinitionReplicate3(ServerParkDefinition3 definitionToUpdate, AsyncCallback callback, object asyncState)
        {
            return ((IDeployServiceSeptember2)Channel).BeginUpdateServerParkDefinitionReplicate3(definitionToUpdate, callback, asyncState);
        }

        public ServerParkOperationResult EndUpdateServerParkDefinitionReplicate3(IAsyncResult result)
        {
            return ((IDeployServiceSeptember2)Channel).EndUpdateServerParkDefinitionReplicate3(result);
        }

        /// <summary>
        /// The remove calls in this region take a whole ServerParkDefinition3 object.
        /// </summary>
        public IAsyncResult BeginRemoveServerParkDefinition3(ServerParkDefinition3 definitionToDelete, AsyncCallback callback, object asyncState)
        {
            return ((IDeployServiceSeptember2)Channel).BeginRemoveServerParkDefinition3(definitionToDelete, callback, asyncState);
        }

        public ServerParkOperationResult EndRemoveServerParkDefinition3(IAsyncResult result)
        {
            return ((IDeployServiceSeptember2)Channel).EndRemoveServerParkDefinition3(result);
        }

        public IAsyncResult BeginRemoveServerParkDefinitionReplicate3(ServerParkDefinition3 definitionToDelete, AsyncCallback callback, object asyncState)
        {
            return ((IDeployServiceSeptember2)Channel).BeginRemoveServerParkDefinitionReplicate3(definitionToDelete, callback, asyncState);
        }

        public ServerParkOperationResult EndRemoveServerParkDefinitionReplicate3(IAsyncResult result)
        {
            return ((IDeployServiceSeptember2)Channel).EndRemoveServerParkDefinitionReplicate3(result);
        }

        /// <summary>
        /// Takes no arguments. The reply is a VersionResponse object returned unchanged.
        /// </summary>
        public IAsyncResult BeginGetVersionResponse(AsyncCallback callback, object asyncState)
        {
            return ((IDeployServiceSeptember2)Channel).BeginGetVersionResponse(callback, asyncState);
        }

        public VersionResponse EndGetVersionResponse(IAsyncResult result)
        {
            return ((IDeployServiceSeptember2)Channel).EndGetVersionResponse(result);
        }
        #endregion
        #region DeployService September 2018
        /// <summary>
        /// Declared on IDeployServiceDecember2. Most "4" members take ServerParkDefinition4.
        /// </summary>
        public IAsyncResult BeginAddServerParkDefinition4(ServerParkDefinition4 definitionToCreate, AsyncCallback callback, object asyncState)
        {
            return ((IDeployServiceDecember2)Channel).BeginAddServerParkDefinition4(definitionToCreate, callback, asyncState);
        }

        public ServerParkOperationResult EndAddServerParkDefinition4(IAsyncResult result)
        {
            return ((IDeployServiceDecember2)Channel).EndAddServerParkDefinition4(result);
        }

        /// <summary>
        /// The replicate variant of the "4" add, with the same ServerParkDefinition4 argument.
        /// </summary>
        public IAsyncResult BeginAddServerParkDefinitionReplicate4(ServerParkDefinition4 definitionToCreate, AsyncCallback callback, object asyncState)
        {
            return ((IDeployServiceDecember2)Channel).BeginAddServerParkDefinitionReplicate4(definitionToCreate, callback, asyncState);
        }

        public ServerParkOperationResult EndAddServerParkDefinitionReplicate4(IAsyncResult result)
        {
            return ((IDeployServiceDecember2)Channel).EndAddServerParkDefinitionReplicate4(result);
        }

        /// <summary>
        /// As in the "3" region, the End method returns an operation result rather than the
        /// definition.
        /// </summary>
        public IAsyncResult BeginGetServerParkDefinition4(ServerParkDefinition4 filter, AsyncCallback callback, object asyncState)
        {
            return ((IDeployServiceDecember2)Channel).BeginGetServerParkDefinition4(filter, callback, asyncState);
        }

        public ServerParkOperationResult EndGetServerParkDefinition4(IAsyncResult result)
        {
            return ((IDeployServiceDecember2)Channel).EndGetServerParkDefinition4(result);
        }

        /// <summary>
        /// EndGetAllServerParkDefinitions4 returns ServerParkDefinition4[] as received.
        /// </summary>
        public IAsyncResult BeginGetAllServerParkDefinitions4(AsyncCallback callback, object asyncState)
        {
            return ((IDeployServiceDecember2)Channel).BeginGetAllServerParkDefinitions4(callback, asyncState);
        }

        public ServerParkDefinition4[] EndGetAllServerParkDefinitions4(IAsyncResult result)
        {
            return ((IDeployServiceDecember2)Channel).EndGetAllServerParkDefinitions4(result);
        }

        /// <summary>
        /// This update takes ServerParkDefinition3, while the other "4" operations take
        /// ServerParkDefinition4. The contract interface defines it that way.
        /// </summary>
        public IAsyncResult BeginUpdateServerParkDefinition4(ServerParkDefinition3 definitionToUpdate, AsyncCallback callback, object asyncState)
        {
            return ((IDeployServiceDecember2)Channel).BeginUpdateServerParkDefinition4(definitionToUpdate, callback, asyncState);
        }

        public ServerParkOperationResult EndUpdateServerParkDefinition4(IAsyncResult result)
        {
            return ((IDeployServiceDecember2)Channel).EndUpdateServerParkDefinition4(result);
        }

        /// <summary>
        /// Takes ServerParkDefinition4, unlike BeginUpdateServerParkDefinition4 above. A caller
        /// doing both kinds of update therefore needs two different objects.
        /// </summary>
        public IAsyncResult BeginUpdateServerParkDefinitionReplicate4(ServerParkDefinition4 definitionToUpdate, AsyncCallback callback, object asyncState)
        {
            return ((IDeployServiceDecember2)Channel).BeginUpdateServerParkDefinitionReplicate4(definitionToUpdate, callback, asyncState);
        }

        public ServerParkOperationResult EndUpdateServerParkDefinitionReplicate4(IAsyncResult result)
        {
            return ((IDeployServiceDecember2)Channel).EndUpdateServerParkDefinitionReplicate4(result);
        }

        /// <summary>
        /// Remove and its replicate form both take ServerParkDefinition4.
        /// </summary>
        public IAsyncResult BeginRemoveServerParkDefinition4(ServerParkDefinition4 definitionToDelete, AsyncCallback callback, object asyncState)
        {
            return ((IDeployServiceDecember2)Channel).BeginRemoveServerParkDefinition4(definitionToDelete, callback, asyncState);
        }

        public ServerParkOperationResult EndRemoveServerParkDefinition4(IAsyncResult result)
        {
            return ((IDeployServiceDecember2)Channel).EndRemoveServerParkDefinition4(result);
        }

        public IAsyncResult BeginRemoveServerParkDefinitionReplicate4(ServerParkDefinition4 definitionToDelete, AsyncCallback callback, object asyncState)
        {
            return ((IDeployServiceDecember2)Channel).BeginRemoveServerParkDefinitionReplicate4(definitionToDelete, callback, asyncState);
        }

        public ServerParkOperationResult EndRemoveServerParkDefinitionReplicate4(IAsyncResult result)
        {
            return ((IDeployServiceDecember2)Channel).EndRemoveServerParkDefinitionReplicate4(result);
        }

        /// <summary>
        /// Returns RoleInfo2[], where the March-era call returns RoleInfo[].
        /// </summary>
        public IAsyncResult BeginGetDefinedRoles2(AsyncCallback callback, object asyncState)
        {
            return ((IDeployServiceDecember2)Channel).BeginGetDefinedRoles2(callback, asyncState);
        }

        public RoleInfo2[] EndGetDefinedRoles2(IAsyncResult result)
        {
            return ((IDeployServiceDecember2)Channel).EndGetDefinedRoles2(result);
        }

        /// <summary>
        /// remoteBinding is an extra argument that the March-era GetRemoteDefinedRoles does not
        /// have.
        /// </summary>
        public IAsyncResult BeginGetRemoteDefinedRoles2(string remoteServer, int remotePort, string remoteBinding, AsyncCallback callback, object asyncState)
        {
            return ((IDeployServiceDecember2)Channel).BeginGetRemoteDefinedRoles2(remoteServer, remotePort, remoteBinding, callback, asyncState);
        }

        /// <summary>
        /// Returns the RoleInfo2 array from the remote call unchanged.
        /// </summary>
        public RoleInfo2[] EndGetRemoteDefinedRoles2(IAsyncResult result)
        {
            return ((IDeployServiceDecember2)Channel).EndGetRemoteDefinedRoles2(result);
        }
        #endregion 

        #region DeployService June 2019        

        public IAsyncResult BeginValidateServerParkDefinition(ServerParkDefinition4 definitionToCreate, AsyncCallback callback, object asyncState)
        {
            // Declared on IDeployService201506. The result is returned as a string.
            return ((IDeployService201506)Channel).BeginValidateServerParkDefinition(definitionToCreate, callback, asyncState);
        }

        /// <summary>
        /// The validation result is returned as received. Nothing here splits or parses the string.
        /// </summary>
        public string EndValidateServerParkDefinition(IAsyncResult result)
        {
            return ((IDeployService201506)Channel).EndValidateServerParkDefinition(result);
        }
        #endregion
        #region DeployService March 2020        

        public IAsyncResult BeginAddServerParkDefinition201603(ServerParkDefinition201603 definitionToCreate, AsyncCallback callback, object asyncState)
        {
            // These members are declared on IDeployService itself, which is Channel's static type,
            // so no cast is needed.
            return this.Channel.BeginAddServerParkDefinition201603(definitionToCreate, callback, asyncState);
        }

        /// <summary>
        /// Returns the ServerParkOperationResult unchanged, like the other End methods in this
        /// region.
        /// </summary>
        public ServerParkOperationResult EndAddServerParkDefinition201603(IAsyncResult result)
        {
            return this.Channel.EndAddServerParkDefinition201603(result);
        }

        /// <summary>
        /// The replicate form of the 201603 add, called on Channel directly.
        /// </summary>
        public IAsyncResult BeginAddServerParkDefinitionReplicate201603(ServerParkDefinition201603 definitionToCreate, AsyncCallback callback, object asyncState)
        {
            return this.Channel.BeginAddServerParkDefinitionReplicate201603(definitionToCreate, callback, asyncState);
        }

        public ServerParkOperationResult EndAddServerParkDefinitionReplicate201603(IAsyncResult result)
        {
            return this.Channel.EndAddServerParkDefinitionReplicate201603(result);
        }

        /// <summary>
        /// filter is sent as a ServerParkDefinition201603. That type's parameterless constructor
        /// starts Servers empty and both modes at Local, so a bare filter still carries those
        /// values.
        /// </summary>
        public IAsyncResult BeginGetServerParkDefinition201603(ServerParkDefinition201603 filter, AsyncCallback callback, object asyncState)
        {
            return this.Channel.BeginGetServerParkDefinition201603(filter, callback, asyncState);
        }

        public ServerParkOperationResult EndGetServerParkDefinition201603(IAsyncResult result)
        {
            return this.Channel.EndGetServerParkDefinition201603(result);
        }

        /// <summary>
        /// Takes no arguments. EndGetAllServerParkDefinitions201603 returns
        /// ServerParkDefinition201603[].
        /// </summary>
        public IAsyncResult BeginGetAllServerParkDefinitions201603(AsyncCallback callback, object asyncState)
        {
            return this.Channel.BeginGetAllServerParkDefinitions201603(callback, asyncState);
        }

        public ServerParkDefinition201603[] EndGetAllServerParkDefinitions201603(IAsyncResult result)
        {
            return this.Channel.EndGetAllServerParkDefinitions201603(result);
        }

        /// <summary>
        /// Update takes ServerParkDefinition3 here as well, even though its sibling operations use
        /// ServerParkDefinition201603.
        /// </summary>
        public IAsyncResult BeginUpdateServerParkDefinition201603(ServerParkDefinition3 definitionToUpdate, AsyncCallback callback, object asyncState)
        {
            return this.Channel.BeginUpdateServerParkDefinition201603(definitionToUpdate, callback, asyncState);
        }

        public ServerParkOperationResult EndUpdateServerParkDefinition201603(IAsyncResult result)
        {
            return this.Channel.EndUpdateServerParkDefinition201603(result);
        }

        /// <summary>
        /// Takes ServerParkDefinition201603, while BeginUpdateServerParkDefinition201603 takes
        /// ServerParkDefinition3, so the two update calls need different object types.
        /// </summary>
        public IAsyncResult BeginUpdateServerParkDefinitionReplicate201603(ServerParkDefinition201603 definitionToUpdate, AsyncCallback callback, object asyncState)
        {
            return this.Channel.BeginUpdateServerParkDefinitionReplicate201603(definitionToUpdate, callback, asyncState);
        }

        public ServerParkOperationResult EndUpdateServerParkDefinitionReplicate201603(IAsyncResult result)
        {
            return this.Channel.EndUpdateServerParkDefinitionReplicate201603(result);
        }

        /// <summary>
        /// The remove calls in this region take a whole ServerParkDefinition201603.
        /// </summary>
        public IAsyncResult BeginRemoveServerParkDefinition201603(ServerParkDefinition201603 definitionToDelete, AsyncCallback callback, object asyncState)
        {
            return this.Channel.BeginRemoveServerParkDefinition201603(definitionToDelete, callback, asyncState);
        }

        public ServerParkOperationResult EndRemoveServerParkDefinition201603(IAsyncResult result)
        {
            return this.Channel.EndRemoveServerParkDefinition201603(result);
        }

        public IAsyncResult BeginRemoveServerParkDefinitionReplicate201603(ServerParkDefinition201603 definitionToDelete, AsyncCallback callback, object asyncState)
        {
            return this.Channel.BeginRemoveServerParkDefinitionReplicate201603(definitionToDelete, callback, asyncState);
        }

        public ServerParkOperationResult EndRemoveServerParkDefinitionReplicate201603(IAsyncResult result)
        {
            return this.Channel.EndRemoveServerParkDefinitionReplicate201603(result);
        }

        /// <summary>
        /// Unlike BeginValidateServerParkDefinition, which takes ServerParkDefinition4 and returns
        /// a string, this takes ServerParkDefinition201603, and its End returns a
        /// ServerParkOperationResult.
        /// </summary>
        public IAsyncResult BeginValidateServerParkDefinition201603(ServerParkDefinition201603 definitionToCreate, AsyncCallback callback, object asyncState)
        {
            return this.Channel.BeginValidateServerParkDefinition201603(definitionToCreate, callback, asyncState);
        }

        public ServerParkOperationResult EndValidateServerParkDefinition201603(IAsyncResult result)
        {
            return this.Channel.EndValidateServerParkDefinition201603(result);
        }

        /// <summary>
        /// role is the only argument, and the channel places it at index 0 of the argument array it
        /// sends.
        /// </summary>
        public IAsyncResult BeginGetCatiInstruments(string role, AsyncCallback callback, object asyncState)
        {
            return this.Channel.BeginGetCatiInstruments(role, callback, asyncState);
        }

        /// <summary>
        /// Returns the InstrumentMeta array from the channel. A null reply stays null.
        /// </summary>
        public InstrumentMeta[] EndGetCatiInstruments(IAsyncResult result)
        {
            return this.Channel.EndGetCatiInstruments(result);
        }

        /// <summary>
        /// Event-based entry point. The results are raised on GetListOfInstrumentsCompleted, so
        /// they share a handler with GetListOfInstrumentsAsync.
        /// </summary>
        public void GetCatiInstrumentsAsync(string role, object userState)
        {
            // For example, GetCatiInstrumentsAsync("supervisor", 7) passes inValues = {
            // "supervisor" }. OnBeginGetCatiInstruments then sends that role, and a handler of
            // GetListOfInstrumentsCompleted later sees UserState 7.
            this.Execute(this.OnBeginGetCatiInstruments, new object[] { role }, this.OnEndGetCatiInstruments, this.OnGetCatiInstrumentsCompleted, userState);
        }

        /// <summary>
        /// The role is read from inValues[0], so the array passed to Execute determines which role
        /// is sent.
        /// </summary>
        private IAsyncResult OnBeginGetCatiInstruments(object[] inValues, AsyncCallback callback, object asyncState)
        {
            // A null role is passed on as null, because casting null to string succeeds. A
            // non-string value at index 0 would throw InvalidCastException.
            return ((IDeployService)this).BeginGetCatiInstruments(((string)(inValues[0])), callback, asyncState);
        }

        /// <summary>
        /// The proxy is closed after a successful end call and aborted otherwise, the same as the
        /// other event-based calls.
        /// </summary>
        private object[] OnEndGetCatiInstruments(System.IAsyncResult asyncResult)
        {
            // Written with full qualification, but it is the same InstrumentMeta type used
            // elsewhere in this class.
            global::PritaNor.Blaise.Administer.DataContract.Deploy.InstrumentMeta[] retVal = null;
            try
            {
                // Goes through the IDeployService view of this proxy, which is the public
                // EndGetCatiInstruments above, and from there to the channel.
                retVal = ((IDeployService)this).EndGetCatiInstruments(asyncResult);
                // Reached only after a reply has been read. A successful close sets State to
                // Closed, so the finally block skips Abort.
                this.Close();
            }
            finally
            {
                // State is Closed only when Close completed. Any other state means an exception
                // interrupted the try block.
                if ((this.State != System.ServiceModel.CommunicationState.Closed))
                {
                    this.Abort();
                }
            }
            // One-element result array, read by the completed handler.
            return new object[] {
                    retVal};
        }

        /// <summary>
        /// The completion delegate for GetCatiInstrumentsAsync. It builds the same argument type as
        /// OnGetListOfInstrumentsCompleted and raises the same event.
        /// </summary>
        private void OnGetCatiInstrumentsCompleted(object state)
        {
            // Raises the instrument-list event. A handler that serves both listings must use
            // UserState to tell the calls apart.
            if ((this.GetListOfInstrumentsCompleted != null))
            {
                // Written with full qualification, but it is the same completion-argument type
                // that the other completion delegates cast to.
                System.ServiceModel.ClientBase<PritaNor.Blaise.Administer.Deploy.IServiceContract.Async.IDeployService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PritaNor.Blaise.Administer.Deploy.IServiceContract.Async.IDeployService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetListOfInstrumentsCompleted(this, new GetListOfInstrumentsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        #endregion 

        #region IBlaiseClientProxy Members

        /// <summary>
        /// Identifies this proxy to the base class as the deploy service, for port configuration.
        /// </summary>
        public override ServicePortKind ServiceConfigurationPortKind()
        {
            // Returned on every call. Each instance reports the Management kind, whatever binding
            // or address it was built with.
            return ServicePortKind.Management;
        }

        #endregion

        /// <summary>
        /// Called by the client base to build the channel. Every cast to a dated contract interface
        /// in this class depends on this returning ConsumerServiceClientChannel.
        /// </summary>
        protected override IDeployService CreateChannel()
        {
            // Each call creates a new channel bound to this proxy. No channel instance is kept
            // here.
            return new ConsumerServiceClientChannel(this);
        }

        #region NestedClass

        /// <summary>
        /// Hand-written channel that implements all deploy contracts. Only
        /// GetAllServerParkDefinitions2, GetListOfInstruments, IsInteractiveConnectionAllowed and
        /// GetCatiInstruments send a message through BeginInvoke and EndInvoke. Every other member throws
        /// NotImplementedException as soon as it is called.
        /// </summary>
        private class ConsumerServiceClientChannel : ChannelBase<IDeployService>, IDeployService, IDeployService201506, IDeployServiceDecember2, IDeployServiceSeptember2, IDeployServiceDecember, IDeployServiceSeptember, IDeployServiceJune, IDeployServiceMarch
        {
            /// <summary>
            /// Binds the channel to its owning client, which supplies the endpoint and the binding.
            /// </summary>
            public ConsumerServiceClientChannel(ClientBase<IDeployService> client)
                : base(client)
            {
            }
            /// <summary>
            /// The class implements its interfaces implicitly, so every member must match its
            /// interface signature exactly. A changed parameter or return type would break
            /// compilation.
            /// </summary>
            public IAsyncResult BeginGetDefinedRoles2(AsyncCallback callback, object asyncState)
            {
                throw new NotImplementedException();
            }

            public RoleInfo2[] EndGetDefinedRoles2(IAsyncResult result)
            {
                throw new NotImplementedException();
            }

            public IAsyncResult BeginGetRemoteDefinedRoles2(string remoteServer, int remotePort, string remoteBinding, AsyncCallback callback, object asyncState)
            {
                throw new NotImplementedException();
            }

            public RoleInfo2[] EndGetRemoteDefinedRoles2(IAsyncResult result)
            {
                throw new NotImplementedException();
            }
            public IAsyncResult BeginAddServerParkDefinition4(ServerParkDefinition4 definitionToCreate, AsyncCallback callback, object asyncState)
            {
                throw new NotImplementedException();
            }

            public ServerParkOperationResult EndAddServerParkDefinition4(IAsyncResult result)
            {
                throw new NotImplementedException();
            }

            public IAsyncResult BeginAddServerParkDefinitionReplicate4(ServerParkDefinition4 definitionToCreate, AsyncCallback callback, object asyncState)
            {
                throw new NotImplementedException();
            }

            public ServerParkOperationResult EndAddServerParkDefinitionReplicate4(IAsyncResult result)
            {
                throw new NotImplementedException();
            }

            public IAsyncResult BeginGetServerParkDefinition4(ServerParkDefinition4 filter, AsyncCallback callback, object asyncState)
            {
                throw new NotImplementedException();
            }

            public ServerParkOperationResult EndGetServerParkDefinition4(IAsyncResult result)
            {
                throw new NotImplementedException();
            }

            public IAsyncResult BeginGetAllServerParkDefinitions4(AsyncCallback callback, object asyncState)
            {
                throw new NotImplementedException();
            }

            public ServerParkDefinition4[] EndGetAllServerParkDefinitions4(IAsyncResult result)
            {
                throw new NotImplementedException();
            }

            /// <summary>
            /// Takes ServerParkDefinition3, matching the interface's update signature, not
            /// ServerParkDefinition4.
            /// </summary>
            public IAsyncResult BeginUpdateServerParkDefinition4(ServerParkDefinition3 definitionToUpdate, AsyncCallback callback, object asyncState)
            {
                throw new NotImplementedException();
            }

            public ServerParkOperationResult EndUpdateServerParkDefinition4(IAsyncResult result)
            {
                throw new NotImplementedException();
            }

            public IAsyncResult BeginUpdateServerParkDefinitionReplicate4(ServerParkDefinition4 definitionToUpdate, AsyncCallback callback, object asyncState)
            {
                throw new NotImplementedException();
            }

            public ServerParkOperationResult EndUpdateServerParkDefinitionReplicate4(IAsyncResult result)
            {
                throw new NotImplementedException();
            }

            public IAsyncResult BeginRemoveServerParkDefinition4(ServerParkDefinition4 definitionToDelete, AsyncCallback callback, object asyncState)
            {
                throw new NotImplementedException();
            }

            public ServerParkOperationResult EndRemoveServerParkDefinition4(IAsyncResult result)
            {
                throw new NotImplementedException();
            }

            public IAsyncResult BeginRemoveServerParkDefinitionReplicate4(ServerParkDefinition4 definitionToDelete, AsyncCallback callback, object asyncState)
            {
                throw new NotImplementedException();
            }

            public ServerParkOperationResult EndRemoveServerParkDefinitionReplicate4(IAsyncResult result)
            {
                throw new NotImplementedException();
            }
            #region September 2017
            /// <summary>
            /// These members complete the IDeployServiceSeptember2 implementation that the proxy's
            /// "3" casts rely on.
            /// </summary>
            public IAsyncResult BeginAddServerParkDefinition3(ServerParkDefinition3 definitionToCreate, AsyncCallback callback, object asyncState)
            {
                throw new NotImplementedException();
            }

            public ServerParkOperationResult EndAddServerParkDefinition3(IAsyncResult result)
            {
                throw new NotImplementedException();
            }

            public IAsyncResult BeginAddServerParkDefinitionReplicate3(ServerParkDefinition3 definitionToCreate, AsyncCallback callback, object asyncState)
            {
                throw new NotImplementedException();
            }

            public ServerParkOperationResult EndAddServerParkDefinitionReplicate3(IAsyncResult result)
            {
                throw new NotImplementedException();
            }

            public IAsyncResult BeginGetServerParkDefinition3(ServerParkDefinition3 filter, AsyncCallback callback, object asyncState)
            {
                throw new NotImplementedException();
            }

            public ServerParkOperationResult EndGetServerParkDefinition3(IAsyncResult result)
            {
                throw new NotImplementedException();
            }

            public IAsyncResult BeginGetAllServerParkDefinitions3(AsyncCallback callback, object asyncState)
            {
                throw new NotImplementedException();
            }

            public ServerParkDefinition3[] EndGetAllServerParkDefinitions3(IAsyncResult result)
            {
                throw new NotImplementedException();
            }

            public IAsyncResult BeginUpdateServerParkDefinition3(ServerParkDefinition3 definitionToUpdate, AsyncCallback callback, object asyncState)
            {
                throw new NotImplementedException();
            }

            public ServerParkOperationResult EndUpdateServerParkDefinition3(IAsyncResult result)
            {
                throw new NotImplementedException();
            }

            public IAsyncResult BeginUpdateServerParkDefinitionReplicate3(ServerParkDefinition3 definitionToUpdate, AsyncCallback callback, object asyncState)
            {
                throw new NotImplementedException();
            }

            public ServerParkOperationResult EndUpdateServerParkDefinitionReplicate3(IAsyncResult result)
            {
                throw new NotImplementedException();
            }

            public IAsyncResult BeginRemoveServerParkDefinition3(ServerParkDefinition3 definitionToDelete, AsyncCallback callback, object asyncState)
            {
                throw new NotImplementedException();
            }

            public ServerParkOperationResult EndRemoveServerParkDefinition3(IAsyncResult result)
            {
                throw new NotImplementedException();
            }

            public IAsyncResult BeginRemoveServerParkDefinitionReplicate3(ServerParkDefinition3 definitionToDelete, AsyncCallback callback, object asyncState)
            {
                throw new NotImplementedException();
            }

            public ServerParkOperationResult EndRemoveServerParkDefinitionReplicate3(IAsyncResult result)
            {
                throw new NotImplementedException();
            }

            public IAsyncResult BeginGetVersionResponse(AsyncCallback callback, object asyncState)
            {
                throw new NotImplementedException();
            }

            public VersionResponse EndGetVersionResponse(IAsyncResult result)
            {
                throw new NotImplementedException();
            }
            #endregion
            #region December 2017
            /// <summary>
            /// Completes the IDeployServiceDecember implementation that the proxy's cast for this
            /// operation requires.
            /// </summary>
            public IAsyncResult BeginDeployInstrumentToTargetOnly2(InstrumentMeta instrument, ServerDefinition2 target, AsyncCallback callback, object asyncState)
            {
                throw new NotImplementedException();
            }

            public void EndDeployInstrumentToTargetOnly2(IAsyncResult result)
            {
                throw new NotImplementedException();
            }
            #endregion
            #region September 2017
            /// <summary>
            /// The members of this region implement IDeployServiceDecember, the interface the proxy
            /// casts to for its "2" operations.
            /// </summary>
            public IAsyncResult BeginAddServerParkDefinition2(ServerParkDefinition2 definitionToCreate, AsyncCallback callback, object asyncState)
            {
                throw new NotImplementedException();
            }

            public ServerParkOperationResult EndAddServerParkDefinition2(IAsyncResult result)
            {
                throw new NotImplementedException();
            }

            public IAsyncResult BeginAddServerParkDefinitionReplicate2(ServerParkDefinition2 definitionToCreate, AsyncCallback callback, object asyncState)
            {
                throw new NotImplementedException();
            }

            public ServerParkOperationResult EndAddServerParkDefinitionReplicate2(IAsyncResult result)
            {
                throw new NotImplementedException();
            }

            public IAsyncResult BeginGetServerParkDefinition2(ServerParkDefinition2 filter, AsyncCallback callback, object asyncState)
            {
                throw new NotImplementedException();
            }

            public ServerParkDefinition2 EndGetServerParkDefinition2(IAsyncResult result)
            {
                throw new NotImplementedException();
            }

            public IAsyncResult BeginGetAllServerParkDefinitions2(System.AsyncCallback callback, object asyncState)
            {
                // Empty argument array because the operation has no parameters. The same empty
                // array shape must be passed to EndInvoke.
                object[] _args = new object[0];
                // The operation name string must match the contract's operation name exactly. A
                // mismatch is not caught at compile time.
                System.IAsyncResult _result = base.BeginInvoke("GetAllServerParkDefinitions2", _args, callback, asyncState);
                // The returned IAsyncResult is the one the proxy later passes to
                // EndGetAllServerParkDefinitions2.
                return _result;
            }

            /// <summary>
            /// Must receive the IAsyncResult returned by BeginGetAllServerParkDefinitions2 on this
            /// channel.
            /// </summary>
            public ServerParkDefinition2[] EndGetAllServerParkDefinitions2(System.IAsyncResult result)
            {
                // Empty because the operation has no out or ref parameters for EndInvoke to fill.
                object[] _args = new object[0];
                // EndInvoke returns object. The cast fixes the expected reply type, and a null
                // reply stays null.
                ServerParkDefinition2[] _result = ((ServerParkDefinition2[])(base.EndInvoke("GetAllServerParkDefinitions2", _args, result)));
                return _result;
            }

            public IAsyncResult BeginUpdateServerParkDefinition2(ServerParkDefinition2 definitionToUpdate, AsyncCallback callback, object asyncState)
            {
                throw new NotImplementedException();
            }

            public ServerParkOperationResult EndUpdateServerParkDefinition2(IAsyncResult result)
            {
                throw new NotImplementedException();
            }

            public IAsyncResult BeginUpdateServerParkDefinitionReplicate2(ServerParkDefinition2 definitionToUpdate, AsyncCallback callback, object asyncState)
            {
                throw new NotImplementedException();
            }

            public ServerParkOperationResult EndUpdateServerParkDefinitionReplicate2(IAsyncResult result)
            {
                throw new NotImplementedException();
            }

            public IAsyncResult BeginRemoveServerParkDefinition2(ServerParkDefinition2 definitionToDelete, AsyncCallback callback, object asyncState)
            {
                throw new NotImplementedException();
            }

            public ServerParkOperationResult EndRemoveServerParkDefinition2(IAsyncResult result)
            {
                throw new NotImplementedException();
            }

            public IAsyncResult BeginRemoveServerParkDefinitionReplicate2(ServerParkDefinition2 definitionToDelete, AsyncCallback callback, object asyncState)
            {
                throw new NotImplementedException();
            }

            public ServerParkOperationResult EndRemoveServerParkDefinitionReplicate2(IAsyncResult result)
            {
                throw new NotImplementedException();
            }

            public IAsyncResult BeginGetMasterAddress2(string serverPark, AsyncCallback callback, object asyncState)
            {
                throw new NotImplementedException();
            }

            public string EndGetMasterAddress2(IAsyncResult result)
            {
                throw new NotImplementedException();
            }

            public IAsyncResult BeginGetRemoteMasterAddress2(string serverPark, string remoteServer, int remotePort, AsyncCallback callback, object asyncState)
            {
                throw new NotImplementedException();
            }

            public string EndGetRemoteMasterAddress2(IAsyncResult result)
            {
                throw new NotImplementedException();
            }

            public IAsyncResult BeginGetCommercialWebserver2(string serverPark, AsyncCallback callback, object asyncState)
            {
                throw new NotImplementedException();
            }

            public string EndGetCommercialWebserver2(IAsyncResult result)
            {
                throw new NotImplementedException();
            }

            public IAsyncResult BeginGetRemoteCommercialWebserver2(string serverPark, string remoteServer, int remotePort, AsyncCallback callback, object asyncState)
            {
                throw new NotImplementedException();
            }

            public string EndGetRemoteCommercialWebserver2(IAsyncResult result)
            {
                throw new NotImplementedException();
            }

            public IAsyncResult BeginGetLogicalRoots(AsyncCallback callback, object asyncState)
            {
                throw new NotImplementedException();
            }

            public Root[] EndGetLogicalRoots(IAsyncResult result)
            {
                throw new NotImplementedException();
            }

            public IAsyncResult BeginGetRemoteLogicalRoots(string remoteServer, int remotePort, AsyncCallback callback, object asyncState)
            {
                throw new NotImplementedException();
            }

            public Root[] EndGetRemoteLogicalRoots(IAsyncResult result)
            {
                throw new NotImplementedException();
            }

            public IAsyncResult BeginUpdateLogicalRoot(Root rootToUpdate, AsyncCallback callback, object asyncState)
            {
                throw new NotImplementedException();
            }

            public ServerParkOperationResult EndUpdateLogicalRoot(IAsyncResult result)
            {
                throw new NotImplementedException();
            }

            public IAsyncResult BeginRemoveLogicalRoot(Root rootToDelete, AsyncCallback callback, object asyncState)
            {
                throw new NotImplementedException();
            }

            public ServerParkOperationResult EndRemoveLogicalRoot(IAsyncResult result)
            {
                throw new NotImplementedException();
            }

            public IAsyncResult BeginAddLogicalRoot(Root rootToCreate, AsyncCallback callback, object asyncState)
            {
                throw new NotImplementedException();
            }

            public ServerParkOperationResult EndAddLogicalRoot(IAsyncResult result)
            {
                throw new NotImplementedException();
            }

            public IAsyncResult BeginGetWebsites(AsyncCallback callback, object asyncState)
            {
                throw new NotImplementedException();
            }

            public Website[] EndGetWebsites(IAsyncResult result)
            {
                throw new NotImplementedException();
            }
            #endregion
            #region DeployService September 2016
            /// <summary>
            /// Required by the interface. The proxy's BeginGetRemoteMasterAddress throws before it
            /// reaches the channel, so that path never calls this member.
            /// </summary>
            public IAsyncResult BeginGetRemoteMasterAddress(string remoteServer, int remotePort, AsyncCallback callback, object asyncState)
            {
                throw new NotImplementedException();
            }

            public string EndGetRemoteMasterAddress(IAsyncResult result)
            {
                throw new NotImplementedException();
            }

            public IAsyncResult BeginVerifyPorts(AsyncCallback callback, object asyncState)
            {
                throw new NotImplementedException();
            }

            public string EndVerifyPorts(IAsyncResult result)
            {
                throw new NotImplementedException();
            }

            public IAsyncResult BeginSyncPorts(AsyncCallback callback, object asyncState)
            {
                throw new NotImplementedException();
            }

            public string EndSyncPorts(IAsyncResult result)
            {
                throw new NotImplementedException();
            }

            public IAsyncResult BeginRemoteVerifyPorts(string remoteServer, int remotePort, AsyncCallback callback, object asyncState)
            {
                throw new NotImplementedException();
            }

            public string EndRemoteVerifyPorts(IAsyncResult result)
            {
                throw new NotImplementedException();
            }

            public IAsyncResult BeginRemoteSyncPorts(string remoteServer, int remotePort, AsyncCallback callback, object asyncState)
            {
                throw new NotImplementedException();
            }

            public string EndRemoteSyncPorts(IAsyncResult result)
            {
                throw new NotImplementedException();
            }
            #endregion
            #region 
            /// <summary>
            /// The members of this unnamed region implement IDeployServiceJune.
            /// </summary>
            public IAsyncResult BeginGetMachineId(AsyncCallback callback, object asyncState)
            {
                throw new NotImplementedException();
            }

            public string EndGetMachineId(IAsyncResult result)
            {
                throw new NotImplementedException();
            }
            #endregion
            #region DeployService March
            /// <summary>
            /// The members of this region implement IDeployServiceMarch, the interface the proxy
            /// casts to for its March operations.
            /// </summary>
            public IAsyncResult BeginDeployInstrument(InstrumentMeta instrument, ServerDefinition target, AsyncCallback callback, object asyncState)
            {
                throw new NotImplementedException();
            }

            public void EndDeployInstrument(IAsyncResult result)
            {
                throw new NotImplementedException();
            }

            public IAsyncResult BeginRemoveInstrument(InstrumentMeta instrument, AsyncCallback callback, object asyncState)
            {
                throw new NotImplementedException();
            }

            public ServerParkOperationResult EndRemoveInstrument(IAsyncResult result)
            {
                throw new NotImplementedException();
            }

            public IAsyncResult BeginGetListOfInstruments(AsyncCallback callback, object asyncState)
            {
                // The operation takes no parameters, so both the begin and end calls pass an empty
                // argument array.
                object[] _args = new object[0];
                // The name must match the contract operation "GetListOfInstruments" exactly.
                IAsyncResult _result = base.BeginInvoke("GetListOfInstruments", _args, callback, asyncState);
                // OnEndGetListOfInstruments later passes this result back through
                // EndGetListOfInstruments.
                return _result;
            }

            public InstrumentMeta[] EndGetListOfInstruments(IAsyncResult result)
            {
                // No out parameters, so EndInvoke receives an empty array.
                object[] _args = new object[0];
                // Casts the untyped reply to the instrument array. A null reply passes through as
                // null.
                InstrumentMeta[] _result = ((InstrumentMeta[])(base.EndInvoke("GetListOfInstruments", _args, result)));
                return _result;
            }

            public IAsyncResult BeginDeactivateInstrument(InstrumentMeta instrument, AsyncCallback callback, object asyncState)
            {
                throw new NotImplementedException();
            }

            public ServerParkOperationResult EndDeactivateInstrument(IAsyncResult result)
            {
                throw new NotImplementedException();
            }

            public IAsyncResult BeginActivateInstrument(InstrumentMeta instrument, AsyncCallback callback, object asyncState)
            {
                throw new NotImplementedException();
            }

            public ServerParkOperationResult EndActivateInstrument(IAsyncResult result)
            {
                throw new NotImplementedException();
            }

            public IAsyncResult BeginAddServerParkDefinition(ServerParkDefinition definitionToCreate, AsyncCallback callback, object asyncState)
            {
                throw new NotImplementedException();
            }

            public ServerParkOperationResult EndAddServerParkDefinition(IAsyncResult result)
            {
                throw new NotImplementedException();
            }

            public IAsyncResult BeginAddServerParkDefinitionReplicate(ServerParkDefinition definitionToCreate, AsyncCallback callback, object asyncState)
            {
                throw new NotImplementedException();
            }

            public ServerParkOperationResult EndAddServerParkDefinitionReplicate(IAsyncResult result)
            {
                throw new NotImplementedException();
            }

            public IAsyncResult BeginGetServerParkDefinition(ServerParkDefinition filter, AsyncCallback callback, object asyncState)
            {
                throw new NotImplementedException();
            }

            public ServerParkDefinition EndGetServerParkDefinition(IAsyncResult result)
            {
                throw new NotImplementedException();
            }

            public IAsyncResult BeginGetAllServerParkDefinitions(AsyncCallback callback, object asyncState)
            {
                throw new NotImplementedException();
            }

            public ServerParkDefinition[] EndGetAllServerParkDefinitions(IAsyncResult result)
            {
                throw new NotImplementedException();
            }

            public IAsyncResult BeginGetAllServerParkNames(AsyncCallback callback, object asyncState)
            {
                throw new NotImplementedException();
            }

            public string[] EndGetAllServerParkNames(IAsyncResult result)
            {
                throw new NotImplementedException();
            }

            public IAsyncResult BeginUpdateServerParkDefinition(ServerParkDefinition definitionToUpdate, AsyncCallback callback, object asyncState)
            {
                throw new NotImplementedException();
            }

            public ServerParkOperationResult EndUpdateServerParkDefinition(IAsyncResult result)
            {
                throw new NotImplementedException();
            }

            public IAsyncResult BeginUpdateServerParkDefinitionReplicate(ServerParkDefinition definitionToUpdate, AsyncCallback callback, object asyncState)
            {
                throw new NotImplementedException();
            }

            public ServerParkOperationResult EndUpdateServerParkDefinitionReplicate(IAsyncResult result)
            {
                throw new NotImplementedException();
            }

            public IAsyncResult BeginRemoveServerParkDefinition(ServerParkDefinition definitionToDelete, AsyncCallback callback, object asyncState)
            {
                throw new NotImplementedException();
            }

            public ServerParkOperationResult EndRemoveServerParkDefinition(IAsyncResult result)
            {
                throw new NotImplementedException();
            }

            public IAsyncResult BeginRemoveServerParkDefinitionReplicate(ServerParkDefinition definitionToDelete, AsyncCallback callback, object asyncState)
            {
                throw new NotImplementedException();
            }

            public ServerParkOperationResult EndRemoveServerParkDefinitionReplicate(IAsyncResult result)
            {
                throw new NotImplementedException();
            }

            public IAsyncResult BeginGetServerType(AsyncCallback callback, object asyncState)
            {
                throw new NotImplementedException();
            }

            public ServerType EndGetServerType(IAsyncResult result)
            {
                throw new NotImplementedException();
            }

            public IAsyncResult BeginGetMasterAddress(AsyncCallback callback, object asyncState)
            {
                throw new NotImplementedException();
            }

            public string EndGetMasterAddress(IAsyncResult result)
            {
                throw new NotImplementedException();
            }

            public IAsyncResult BeginUpdateServerType(ServerType value, string master, AsyncCallback callback, object asyncState)
            {
                throw new NotImplementedException();
            }

            public ServerParkOperationResult EndUpdateServerType(IAsyncResult result)
            {
                throw new NotImplementedException();
            }

            public IAsyncResult BeginGetDefinedRoles(AsyncCallback callback, object asyncState)
            {
                throw new NotImplementedException();
            }

            public RoleInfo[] EndGetDefinedRoles(IAsyncResult result)
            {
                throw new NotImplementedException();
            }

            public IAsyncResult BeginGetCommercialWebserver(AsyncCallback callback, object asyncState)
            {
                throw new NotImplementedException();
            }

            public string EndGetCommercialWebserver(IAsyncResult result)
            {
                throw new NotImplementedException();
            }

            public IAsyncResult BeginUpdateCommercialWebserver(string type, string port, AsyncCallback callback, object asyncState)
            {
                throw new NotImplementedException();
            }

            public void EndUpdateCommercialWebserver(IAsyncResult result)
            {
                throw new NotImplementedException();
            }

            public IAsyncResult BeginUpdateDefinedRoles(string[] roles, AsyncCallback callback, object asyncState)
            {
                throw new NotImplementedException();
            }

            public ServerParkOperationResult EndUpdateDefinedRoles(IAsyncResult result)
            {
                throw new NotImplementedException();
            }

            public IAsyncResult BeginIsInteractiveConnectionAllowed(AsyncCallback callback, object asyncState)
            {
                // The operation takes no parameters, so the argument array is empty.
                object[] _args = new object[0];
                // The name must match the contract operation exactly. A misspelling shows up only
                // at run time.
                IAsyncResult _result = base.BeginInvoke("IsInteractiveConnectionAllowed", _args, callback, asyncState);
                return _result;
            }

            /// <summary>
            /// A null reply cannot be unboxed to bool and would throw NullReferenceException, so
            /// this method never turns a missing reply into false.
            /// </summary>
            public bool EndIsInteractiveConnectionAllowed(IAsyncResult result)
            {
                object[] _args = new object[0];
                // Unboxes the reply to bool.
                bool _result = ((bool)(base.EndInvoke("IsInteractiveConnectionAllowed", _args, result)));
                return _result;
            }

            public IAsyncResult BeginGetSurveyPath(string serverparkname, AsyncCallback callback, object asyncState)
            {
                throw new NotImplementedException();
            }

            public string EndGetSurveyPath(IAsyncResult result)
            {
                throw new NotImplementedException();
            }

            public IAsyncResult BeginGetRemoteDefinedRoles(string remoteServer, int remotePort, AsyncCallback callback, object asyncState)
            {
                throw new NotImplementedException();
            }

            public RoleInfo[] EndGetRemoteDefinedRoles(IAsyncResult result)
            {
                throw new NotImplementedException();
            }

            public IAsyncResult BeginGetRemoteCommercialWebserver(string remoteServer, int remotePort, AsyncCallback callback, object asyncState)
            {
                throw new NotImplementedException();
            }

            public string EndGetRemoteCommercialWebserver(IAsyncResult result)
            {
                throw new NotImplementedException();
            }

            public IAsyncResult BeginGetRemoteServerType(string remoteServer, int remotePort, AsyncCallback callback, object asyncState)
            {
                throw new NotImplementedException();
            }

            public ServerType EndGetRemoteServerType(IAsyncResult result)
            {
                throw new NotImplementedException();
            }

            public IAsyncResult BeginGetIpAddresses(string remoteServer, AsyncCallback callback, object asyncState)
            {
                throw new NotImplementedException();
            }

            public string[] EndGetIpAddresses(IAsyncResult result)
            {
                throw new NotImplementedException();
            }
            #endregion
            #region DeployService June 2019

            /// <summary>
            /// Matches the IDeployService201506 validate signature, with ServerParkDefinition4
            /// going in and a string coming out.
            /// </summary>
            public IAsyncResult BeginValidateServerParkDefinition(ServerParkDefinition4 definitionToCreate, AsyncCallback callback, object asyncState)
            {
                throw new NotImplementedException();
            }

            public string EndValidateServerParkDefinition(IAsyncResult result)
            {
                throw new NotImplementedException();
            }
            #endregion 


            #region DeployService March 2020

            public IAsyncResult BeginAddServerParkDefinition201603(ServerParkDefinition201603 definitionToCreate, AsyncCallback callback, object asyncState)
            {
                throw new NotImplementedException();
            }

            public ServerParkOperationResult EndAddServerParkDefinition201603(IAsyncResult result)
            {
                throw new NotImplementedException();
            }

            public IAsyncResult BeginAddServerParkDefinitionReplicate201603(ServerParkDefinition201603 definitionToCreate, AsyncCallback callback, object asyncState)
            {
                throw new NotImplementedException();
            }

            public ServerParkOperationResult EndAddServerParkDefinitionReplicate201603(IAsyncResult result)
            {
                throw new NotImplementedException();
            }

            public IAsyncResult BeginGetServerParkDefinition201603(ServerParkDefinition201603 filter, AsyncCallback callback, object asyncState)
            {
                throw new NotImplementedException();
            }

            public ServerParkOperationResult EndGetServerParkDefinition201603(IAsyncResult result)
            {
                throw new NotImplementedException();
            }

            public IAsyncResult BeginGetAllServerParkDefinitions201603(AsyncCallback callback, object asyncState)
            {
                throw new NotImplementedException();
            }

            public ServerParkDefinition201603[] EndGetAllServerParkDefinitions201603(IAsyncResult result)
            {
                throw new NotImplementedException();
            }

            /// <summary>
            /// ServerParkDefinition3 here matches the proxy's BeginUpdateServerParkDefinition201603
            /// signature.
            /// </summary>
            public IAsyncResult BeginUpdateServerParkDefinition201603(ServerParkDefinition3 definitionToUpdate, AsyncCallback callback, object asyncState)
            {
                throw new NotImplementedException();
            }

            public ServerParkOperationResult EndUpdateServerParkDefinition201603(IAsyncResult result)
            {
                throw new NotImplementedException();
            }

            public IAsyncResult BeginUpdateServerParkDefinitionReplicate201603(ServerParkDefinition201603 definitionToUpdate, AsyncCallback callback, object asyncState)
            {
                throw new NotImplementedException();
            }

            public ServerParkOperationResult EndUpdateServerParkDefinitionReplicate201603(IAsyncResult result)
            {
                throw new NotImplementedException();
            }

            public IAsyncResult BeginRemoveServerParkDefinition201603(ServerParkDefinition201603 definitionToDelete, AsyncCallback callback, object asyncState)
            {
                throw new NotImplementedException();
            }

            public ServerParkOperationResult EndRemoveServerParkDefinition201603(IAsyncResult result)
            {
                throw new NotImplementedException();
            }

            public IAsyncResult BeginRemoveServerParkDefinitionReplicate201603(ServerParkDefinition201603 definitionToDelete, AsyncCallback callback, object asyncState)
            {
                throw new NotImplementedException();
            }

            public ServerParkOperationResult EndRemoveServerParkDefinitionReplicate201603(IAsyncResult result)
            {
                throw new NotImplementedException();
            }

            public IAsyncResult BeginValidateServerParkDefinition201603(ServerParkDefinition201603 definitionToCreate, AsyncCallback callback, object asyncState)
            {
                throw new NotImplementedException();
            }

            public ServerParkOperationResult EndValidateServerParkDefinition201603(IAsyncResult result)
            {
                throw new NotImplementedException();
            }

            /// <summary>
            /// The only member of this channel that both sends a message and carries an argument.
            /// </summary>
            public IAsyncResult BeginGetCatiInstruments(string role, AsyncCallback callback, object asyncState)
            {
                // Argument order must follow the contract's parameter order. With one parameter,
                // role sits at index 0, so role "interviewer" becomes { "interviewer" }.
                object[] _args = new object[] { role };
                // The operation name must match the contract exactly for the call to reach the
                // right operation.
                IAsyncResult _result = base.BeginInvoke("GetCatiInstruments", _args, callback, asyncState);
                return _result;
            }

            public InstrumentMeta[] EndGetCatiInstruments(System.IAsyncResult result)
            {
                // Empty, since role is only an input and no out values come back.
                object[] _args = new object[0];
                // A null reply passes through the cast as null, so both direct callers and the
                // event handler may receive a null array.
                InstrumentMeta[] _result = ((InstrumentMeta[])(base.EndInvoke("GetCatiInstruments", _args, result)));
                return _result;
            }

            #endregion

        }
        #endregion
    }
}
