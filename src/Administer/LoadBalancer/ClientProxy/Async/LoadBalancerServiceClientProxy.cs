/*
 * A client proxy for the load balancer service that turns its Begin/End operation pairs into calls
 * that report back through events. A caller starts one of the XxxAsync methods, which gives
 * base.Execute an OnBeginXxx delegate, the packed arguments, an OnEndXxx delegate and an
 * OnXxxCompleted callback. OnBeginXxx unpacks the arguments and starts the call on the channel.
 * OnEndXxx collects the result and closes the proxy, or aborts it if it did not close.
 * OnXxxCompleted raises the typed event. The nested channel sends each operation by its name, and
 * two event-args classes unwrap the one-element result arrays.
 */
using System;
using System.ServiceModel.Channels;
using PritaNor.Blaise.Administer.LoadBalancer.IServiceContract.Async;
using PritaNor.Blaise.Administer.DataContract.Deploy;
using PritaNor.Blaise.Security;
using System.ComponentModel;
using System.Threading;
using System.ServiceModel;
using PritaNor.Blaise.Shared.ServiceModelEx;
using PritaNor.Blaise.Runtime.DataContract.Common.State;
using PritaNor.Blaise.Constants;
using PritaNor.Blaise.Security.ClientProxy;

namespace PritaNor.Blaise.Administer.LoadBalancer.ClientProxy.Async {
	/// <summary>
	/// Implements both service contracts so that its channel, created in CreateChannel, can be cast
	/// to either. Each completed XxxAsync call closes or aborts the proxy, so it cannot be reused
	/// after that.
	/// </summary>
	public class LoadBalancerServiceClientProxy : TokenClientProxyAsync<ILoadBalancerService>, ILoadBalancerService, ILoadBalancerServiceMarch {

        /// <summary>
        /// ServiceNames.LoadBalancerAddress is used as a composite format whose placeholder
        /// receives communicationAddress to build the endpoint address. The same constant is also
        /// passed to the base without formatting, together with the tokens.
        /// </summary>
        public LoadBalancerServiceClientProxy(Binding binding, string communicationAddress, BlaiseTokens tokens)
            : base(binding, new EndpointAddress(String.Format(ServiceNames.LoadBalancerAddress, communicationAddress)),
            ServiceNames.LoadBalancerAddress, tokens) {
        }

        public void LoadCertificate () {
        }

        /// <summary>
        /// Raised by OnGetAllEndpointInfoCompleted when the call started by GetAllEndpointInfoAsync
        /// finishes. If nothing is subscribed, the result is discarded.
        /// </summary>
        public event System.EventHandler<GetAllEndpointInfoCompletedEventArgs> GetAllEndpointInfoCompleted;

        public event System.EventHandler<GetAllSurveyInfoCompletedEventArgs> GetAllSurveyInfoCompleted;

        public event System.EventHandler<GetAllEndpointInfo2CompletedEventArgs> GetAllEndpointInfo2Completed;

        public event System.EventHandler<GetAllEndpointInfo3CompletedEventArgs> GetAllEndpointInfo3Completed;

        public event System.EventHandler<GetVersionResponseCompletedEventArgs> GetVersionResponseCompleted;

        public IAsyncResult BeginGetAllEndpointInfo(string nameOfServerPark, System.AsyncCallback callback, object stateArgs) {
            // These Begin/End methods are called through ILoadBalancerServiceMarch, so Channel,
            // which is typed as ILoadBalancerService, is cast to it. The cast works because
            // CreateChannel returns ConsumerServiceClientChannel, which implements both contracts.
            // Any other channel type would throw InvalidCastException here.
            return ((ILoadBalancerServiceMarch)(base.Channel)).BeginGetAllEndpointInfo(nameOfServerPark, callback, stateArgs);
        }

        public PritaNor.Blaise.Administer.DataContract.Deploy.EndPointInfo[] EndGetAllEndpointInfo(IAsyncResult result) {
            return ((ILoadBalancerServiceMarch)(base.Channel)).EndGetAllEndpointInfo(result);
        }

        /// <summary>
        /// inValues is the one-element array built in GetAllEndpointInfoAsync. If the element is
        /// not a string, `as` turns it into null, and null is what gets sent.
        /// </summary>
        private System.IAsyncResult OnBeginGetAllEndpointInfo(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string nameOfServerPark = inValues[0] as string;
            return ((ILoadBalancerServiceMarch)(this)).BeginGetAllEndpointInfo(nameOfServerPark, callback, asyncState);
        }

        /// <summary>
        /// Runs when the call completes. It reads the result, then closes this proxy. The finally
        /// block aborts the proxy if it is not Closed, which covers an End that throws before Close
        /// is reached and a Close that throws itself. Either exception still propagates after the
        /// abort.
        /// </summary>
        private object[] OnEndGetAllEndpointInfo(System.IAsyncResult asyncResult)
        {
            PritaNor.Blaise.Administer.DataContract.Deploy.EndPointInfo[] result = null;
            try
            {
                result = ((ILoadBalancerServiceMarch)(this)).EndGetAllEndpointInfo(asyncResult);
                ((System.ServiceModel.ICommunicationObject)(this)).Close();
            }
            finally
            {
                if ((((System.ServiceModel.ICommunicationObject)(this)).State != System.ServiceModel.CommunicationState.Closed))
                {
                    ((System.ServiceModel.ICommunicationObject)(this)).Abort();
                }
            }
            // The result is wrapped as element 0.
            // GetAllEndpointInfoCompletedEventArgs.AllEndPointInfo reads it back from that
            // position.
            return new object[] {
                    result};
        }

        /// <summary>
        /// state is expected to be the ClientBase InvokeAsyncCompletedEventArgs produced for this
        /// call. The direct cast throws if it is anything else.
        /// </summary>
        private void OnGetAllEndpointInfoCompleted(object state) {
            if ((this.GetAllEndpointInfoCompleted != null)) {
                System.ServiceModel.ClientBase<ILoadBalancerService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ILoadBalancerService>.InvokeAsyncCompletedEventArgs)(state));
                // The results, error, cancellation flag and user state are copied unchanged into
                // the typed args for subscribers.
                this.GetAllEndpointInfoCompleted(this, new GetAllEndpointInfoCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public IAsyncResult BeginGetAllSurveyInfo(string nameOfServerPark, System.AsyncCallback callback, object stateArgs) {
            // Uses the same ILoadBalancerServiceMarch cast on Channel as BeginGetAllEndpointInfo,
            // and has the same dependency on CreateChannel.
            return ((ILoadBalancerServiceMarch)(base.Channel)).BeginGetAllSurveyInfo(nameOfServerPark, callback, stateArgs);
        }

        public PritaNor.Blaise.Administer.DataContract.Deploy.SurveyInfo[] EndGetAllSurveyInfo(IAsyncResult result)
        {
            return ((ILoadBalancerServiceMarch)(base.Channel)).EndGetAllSurveyInfo(result);
        }

        private System.IAsyncResult OnBeginGetAllSurveyInfo(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            // The argument layout matches the array built in GetAllSurveyInfoAsync, where index 0
            // holds the server park name.
            string nameOfServerPark = inValues[0] as string;
            return ((ILoadBalancerServiceMarch)(this)).BeginGetAllSurveyInfo(nameOfServerPark, callback, asyncState);
        }

        /// <summary>
        /// Uses the same close-then-abort-if-not-Closed sequence as OnEndGetAllEndpointInfo. The
        /// single result becomes element 0 of the returned array.
        /// </summary>
        private object[] OnEndGetAllSurveyInfo(System.IAsyncResult asyncResult)
        {
            PritaNor.Blaise.Administer.DataContract.Deploy.SurveyInfo[] result = null;
            try
            {
                result = ((ILoadBalancerServiceMarch)(this)).EndGetAllSurveyInfo(asyncResult);
                ((System.ServiceModel.ICommunicationObject)(this)).Close();
            }
            finally
            {
                if ((((System.ServiceModel.ICommunicationObject)(this)).State != System.ServiceModel.CommunicationState.Closed))
                {
                    ((System.ServiceModel.ICommunicationObject)(this)).Abort();
                }
            }
            return new object[] {
                    result};
        }

        /// <summary>
        /// Casts the completion state and raises GetAllSurveyInfoCompleted, but only if there is a
        /// subscriber.
        /// </summary>
        private void OnGetAllSurveyInfoCompleted(object state)
        {
            if ((this.GetAllSurveyInfoCompleted != null))
            {
                System.ServiceModel.ClientBase<ILoadBalancerService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ILoadBalancerService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetAllSurveyInfoCompleted(this, new GetAllSurveyInfoCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public IAsyncResult BeginGetAllEndpointInfo2(string nameOfServerPark, System.AsyncCallback callback, object stateArgs)
        {
            // This operation belongs to ILoadBalancerService, so Channel is used without a cast.
            return base.Channel.BeginGetAllEndpointInfo2(nameOfServerPark, callback, stateArgs);
        }

        public PritaNor.Blaise.Administer.DataContract.Deploy.EndPointInfo2[] EndGetAllEndpointInfo2(IAsyncResult result)
        {
            return base.Channel.EndGetAllEndpointInfo2(result);
        }

        private System.IAsyncResult OnBeginGetAllEndpointInfo2(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            string nameOfServerPark = inValues[0] as string;
            // Calls back through this proxy's own public Begin method, which forwards to the
            // channel.
            return ((ILoadBalancerService)(this)).BeginGetAllEndpointInfo2(nameOfServerPark, callback, asyncState);
        }

        /// <summary>
        /// Uses the same close-then-abort-if-not-Closed sequence as the other OnEnd methods, with
        /// the EndPointInfo2 array wrapped as element 0.
        /// </summary>
        private object[] OnEndGetAllEndpointInfo2(System.IAsyncResult asyncResult)
        {
            PritaNor.Blaise.Administer.DataContract.Deploy.EndPointInfo2[] result = null;
            try
            {
                result = ((ILoadBalancerService)(this)).EndGetAllEndpointInfo2(asyncResult);
                ((System.ServiceModel.ICommunicationObject)(this)).Close();
            }
            finally
            {
                if ((((System.ServiceModel.ICommunicationObject)(this)).State != System.ServiceModel.CommunicationState.Closed))
                {
                    ((System.ServiceModel.ICommunicationObject)(this)).Abort();
                }
            }
            return new object[] {
                    result};
        }

        /// <summary>
        /// Casts the completion state and raises GetAllEndpointInfo2Completed, but only if there is
        /// a subscriber.
        /// </summary>
        private void OnGetAllEndpointInfo2Completed(object state)
        {
            if ((this.GetAllEndpointInfo2Completed != null))
            {
                System.ServiceModel.ClientBase<ILoadBalancerService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ILoadBalancerService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetAllEndpointInfo2Completed(this, new GetAllEndpointInfo2CompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public IAsyncResult BeginGetVersionResponse(System.AsyncCallback callback, object stateArgs)
        {
            // The operation takes no input, so only the callback and state are forwarded.
            return base.Channel.BeginGetVersionResponse(callback, stateArgs);
        }

        public VersionResponse EndGetVersionResponse(IAsyncResult result)
        {
            return base.Channel.EndGetVersionResponse(result);
        }

        private System.IAsyncResult OnBeginGetVersionResponse(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            // inValues is the empty array from GetVersionResponseAsync and is not read.
            return ((ILoadBalancerService)(this)).BeginGetVersionResponse(callback, asyncState);
        }

        /// <summary>
        /// Uses the same close-then-abort-if-not-Closed sequence as the other OnEnd methods, with
        /// the VersionResponse as element 0.
        /// </summary>
        private object[] OnEndGetVersionResponse(System.IAsyncResult asyncResult)
        {
            VersionResponse result = null;
            try
            {
                result = ((ILoadBalancerService)(this)).EndGetVersionResponse(asyncResult);
                ((System.ServiceModel.ICommunicationObject)(this)).Close();
            }
            finally
            {
                if ((((System.ServiceModel.ICommunicationObject)(this)).State != System.ServiceModel.CommunicationState.Closed))
                {
                    ((System.ServiceModel.ICommunicationObject)(this)).Abort();
                }
            }
            return new object[] {
                    result};
        }

		/// <summary>
		/// Casts the completion state and raises GetVersionResponseCompleted, but only if there is
		/// a subscriber.
		/// </summary>
		private void OnGetVersionResponseCompleted(object state)
		{
			if ((this.GetVersionResponseCompleted != null))
			{
				System.ServiceModel.ClientBase<ILoadBalancerService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ILoadBalancerService>.InvokeAsyncCompletedEventArgs)(state));
				this.GetVersionResponseCompleted (this, new GetVersionResponseCompletedEventArgs (e.Results, e.Error, e.Cancelled, e.UserState));
			}
        }

        /// <summary>
        /// Forwards all four inputs, in order, to the channel. The channel places them at the
        /// argument positions the GetAllEndpointInfo3 operation expects.
        /// </summary>
        public IAsyncResult BeginGetAllEndpointInfo3(string nameOfServerPark, PritaNor.Blaise.Administer.DataContract.Deploy.ClientType clientType, PritaNor.Blaise.Administer.DataContract.Deploy.ClientLocation clientLocation, PritaNor.Blaise.Administer.DataContract.Deploy.ClientPreferredBinding clientPreferedBinding, System.AsyncCallback callback, object stateArgs)
        {
            return base.Channel.BeginGetAllEndpointInfo3(nameOfServerPark, clientType, clientLocation, clientPreferedBinding, callback, stateArgs);
        }

        /// <summary>
        /// Returns EndPointInfo2 elements, the same element type as GetAllEndpointInfo2.
        /// </summary>
        public PritaNor.Blaise.Administer.DataContract.Deploy.EndPointInfo2[] EndGetAllEndpointInfo3(IAsyncResult result)
        {
            return base.Channel.EndGetAllEndpointInfo3(result);
        }

        /// <summary>
        /// The indexes 0 to 3 must match the order of the array built in GetAllEndpointInfo3Async.
        /// Elements 1 to 3 are cast directly, so a value of another type throws here instead of
        /// being sent.
        /// </summary>
        private System.IAsyncResult OnBeginGetAllEndpointInfo3(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string nameOfServerPark = inValues[0] as string;
            PritaNor.Blaise.Administer.DataContract.Deploy.ClientType clientType = ((PritaNor.Blaise.Administer.DataContract.Deploy.ClientType)(inValues[1]));
            PritaNor.Blaise.Administer.DataContract.Deploy.ClientLocation clientLocation = ((PritaNor.Blaise.Administer.DataContract.Deploy.ClientLocation)(inValues[2]));
            PritaNor.Blaise.Administer.DataContract.Deploy.ClientPreferredBinding clientPreferedBinding = ((PritaNor.Blaise.Administer.DataContract.Deploy.ClientPreferredBinding)(inValues[3]));
            return ((ILoadBalancerService)(this)).BeginGetAllEndpointInfo3(nameOfServerPark, clientType, clientLocation, clientPreferedBinding, callback, asyncState);
        }

        /// <summary>
        /// Uses the same close-then-abort-if-not-Closed sequence as the other OnEnd methods.
        /// </summary>
        private object[] OnEndGetAllEndpointInfo3(System.IAsyncResult asyncResult)
        {
            PritaNor.Blaise.Administer.DataContract.Deploy.EndPointInfo2[] result = null;
            try
            {
                result = ((ILoadBalancerService)(this)).EndGetAllEndpointInfo3(asyncResult);
                ((System.ServiceModel.ICommunicationObject)(this)).Close();
            }
            finally
            {
                if ((((System.ServiceModel.ICommunicationObject)(this)).State != System.ServiceModel.CommunicationState.Closed))
                {
                    ((System.ServiceModel.ICommunicationObject)(this)).Abort();
                }
            }
            return new object[] {
                    result};
        }

        /// <summary>
        /// Casts the completion state and raises GetAllEndpointInfo3Completed, but only if there is
        /// a subscriber.
        /// </summary>
        private void OnGetAllEndpointInfo3Completed (object state) {
            if ((this.GetAllEndpointInfo3Completed != null)) {
                System.ServiceModel.ClientBase<ILoadBalancerService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ILoadBalancerService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetAllEndpointInfo3Completed(this, new GetAllEndpointInfo3CompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <summary>
        /// Starts the call without blocking. base.Execute is given the begin delegate, the argument
        /// array, the end delegate, the completion callback and userState. The completion callback
        /// gets userState back through e.UserState.
        /// </summary>
        public void GetAllEndpointInfoAsync(string nameOfServerPark, object userState) {
            base.Execute(new ClientBaseEx<ILoadBalancerService>.BeginCallDelegate(OnBeginGetAllEndpointInfo), new object[] {
                        nameOfServerPark}, new ClientBaseEx<ILoadBalancerService>.EndCallDelegate(OnEndGetAllEndpointInfo), new SendOrPostCallback(OnGetAllEndpointInfoCompleted), userState);
        }

        /// <summary>
        /// Follows the same pattern as GetAllEndpointInfoAsync, with the server park name as the
        /// only packed argument.
        /// </summary>
        public void GetAllSurveyInfoAsync(string nameOfServerPark, object userState)
        {
            base.Execute(new ClientBaseEx<ILoadBalancerService>.BeginCallDelegate(OnBeginGetAllSurveyInfo), new object[] {
                        nameOfServerPark}, new ClientBaseEx<ILoadBalancerService>.EndCallDelegate(OnEndGetAllSurveyInfo), new SendOrPostCallback(OnGetAllSurveyInfoCompleted), userState);
        }

        /// <summary>
        /// Follows the same pattern, completing through GetAllEndpointInfo2Completed.
        /// </summary>
        public void GetAllEndpointInfo2Async(string nameOfServerPark, object userState)
        {
            base.Execute(new ClientBaseEx<ILoadBalancerService>.BeginCallDelegate(OnBeginGetAllEndpointInfo2), new object[] {
                        nameOfServerPark}, new ClientBaseEx<ILoadBalancerService>.EndCallDelegate(OnEndGetAllEndpointInfo2), new SendOrPostCallback(OnGetAllEndpointInfo2Completed), userState);
        }

        /// <summary>
        /// Packs four arguments. Their order here is the order in which OnBeginGetAllEndpointInfo3
        /// unpacks them.
        /// </summary>
        public void GetAllEndpointInfo3Async(string nameOfServerPark, ClientType clientType, ClientLocation clientLocation, ClientPreferredBinding clientPreferedBinding, object userState)
        {
            base.Execute(new ClientBaseEx<ILoadBalancerService>.BeginCallDelegate(OnBeginGetAllEndpointInfo3), new object[] {
                        nameOfServerPark, clientType, clientLocation, clientPreferedBinding}, new ClientBaseEx<ILoadBalancerService>.EndCallDelegate(OnEndGetAllEndpointInfo3), new SendOrPostCallback(OnGetAllEndpointInfo3Completed), userState);
        }

        /// <summary>
        /// The operation has no inputs, so an empty argument array is passed.
        /// </summary>
        public void GetVersionResponseAsync(object userState)
        {
            base.Execute(new ClientBaseEx<ILoadBalancerService>.BeginCallDelegate(OnBeginGetVersionResponse), new object[0], new ClientBaseEx<ILoadBalancerService>.EndCallDelegate(OnEndGetVersionResponse), new SendOrPostCallback(OnGetVersionResponseCompleted), userState);
        }

        /// <summary>
        /// Tells the base that this proxy uses the External service port kind.
        /// </summary>
        public override ServicePortKind ServiceConfigurationPortKind()
        {
            return ServicePortKind.External;
        }
        /// <summary>
        /// Replaces the default channel with the nested class below. Channel casts elsewhere in
        /// this class rely on this type.
        /// </summary>
        protected override ILoadBalancerService CreateChannel() {
			return new LoadBalancerServiceClientProxy.ConsumerServiceClientChannel(this);
		}

        /// <summary>
        /// Sends each operation through ChannelBase.BeginInvoke/EndInvoke by operation name. Each
        /// string must match an operation name on the service contract.
        /// </summary>
        private class ConsumerServiceClientChannel : ChannelBase<ILoadBalancerService>, ILoadBalancerService, ILoadBalancerServiceMarch {
            
            public ConsumerServiceClientChannel(ClientBase<ILoadBalancerService> client) :
                    base(client) {
            }
            
            public IAsyncResult BeginGetAllEndpointInfo3(string nameOfServerPark, ClientType clientType, ClientLocation clientLocation, ClientPreferredBinding clientPreferedBinding, System.AsyncCallback callback, object stateArgs)
            {
                // The array length and positions give the order of the operation's four
                // parameters.
                object[] _args = new object[4];
                _args[0] = nameOfServerPark;
                _args[1] = clientType;
                _args[2] = clientLocation;
                _args[3] = clientPreferedBinding;
                System.IAsyncResult _result = base.BeginInvoke("GetAllEndpointInfo3", _args, callback, stateArgs);
                return _result;
            }
            
            public PritaNor.Blaise.Administer.DataContract.Deploy.EndPointInfo2[] EndGetAllEndpointInfo3(System.IAsyncResult result)
            {
                // The operation has no out or ref parameters, so EndInvoke gets an empty array.
                // The returned object is cast to the declared result type.
                object[] _args = new object[0];
                return ((PritaNor.Blaise.Administer.DataContract.Deploy.EndPointInfo2[])(base.EndInvoke("GetAllEndpointInfo3", _args, result)));
            }

            public IAsyncResult BeginGetAllEndpointInfo2(string nameOfServerPark, System.AsyncCallback callback, object stateArgs)
            {
                // Uses a one-slot argument array that holds the server park name.
                object[] _args = new object[1];
                _args[0] = nameOfServerPark;
                System.IAsyncResult _result = base.BeginInvoke("GetAllEndpointInfo2", _args, callback, stateArgs);
                return _result;
            }

            public PritaNor.Blaise.Administer.DataContract.Deploy.EndPointInfo2[] EndGetAllEndpointInfo2(IAsyncResult result)
            {
                // Uses an empty out-argument array and casts the reply to EndPointInfo2[].
                object[] _args = new object[0];
                return ((PritaNor.Blaise.Administer.DataContract.Deploy.EndPointInfo2[])(base.EndInvoke("GetAllEndpointInfo2", _args, result)));
            }

            public IAsyncResult BeginGetVersionResponse(System.AsyncCallback callback, object asyncState)
            {
                // The operation takes no parameters, so the argument array is empty.
                object[] _args = new object[0];
                System.IAsyncResult _result = base.BeginInvoke("GetVersionResponse", _args, callback, asyncState);
                return _result;
            }

            public VersionResponse EndGetVersionResponse(IAsyncResult result)
            {
                // Casts the reply object to VersionResponse.
                object[] _args = new object[0];
                return ((VersionResponse)(base.EndInvoke("GetVersionResponse", _args, result)));
            }

            public IAsyncResult BeginGetAllEndpointInfo(string nameOfServerPark, System.AsyncCallback callback, object stateArgs)
            {
                // Sends the server park name as the only argument of GetAllEndpointInfo.
                object[] _args = new object[1];
                _args[0] = nameOfServerPark;
                System.IAsyncResult _result = base.BeginInvoke("GetAllEndpointInfo", _args, callback, stateArgs);
                return _result;
            }

            public PritaNor.Blaise.Administer.DataContract.Deploy.EndPointInfo[] EndGetAllEndpointInfo(IAsyncResult result)
            {
                // Casts the reply to EndPointInfo[]. This is the older element type, unlike the
                // EndPointInfo2 replies of versions 2 and 3.
                object[] _args = new object[0];
                return ((PritaNor.Blaise.Administer.DataContract.Deploy.EndPointInfo[])(base.EndInvoke("GetAllEndpointInfo", _args, result)));
            }
            
            public IAsyncResult BeginGetAllSurveyInfo(string nameOfServerPark, System.AsyncCallback callback, object stateArgs)
            {
                // Sends the server park name as the only argument of GetAllSurveyInfo.
                object[] _args = new object[1];
                _args[0] = nameOfServerPark;
                System.IAsyncResult _result = base.BeginInvoke("GetAllSurveyInfo", _args, callback, stateArgs);
                return _result;
            }
            
            public PritaNor.Blaise.Administer.DataContract.Deploy.SurveyInfo[] EndGetAllSurveyInfo(IAsyncResult result) {
                // Uses an empty out-argument array and casts the reply to SurveyInfo[].
                object[] _args = new object[0];
                return ((PritaNor.Blaise.Administer.DataContract.Deploy.SurveyInfo[])(base.EndInvoke("GetAllSurveyInfo", _args, result)));
            }
        }
	}

    /// <summary>
    /// Carries the one-element results array from OnEndGetAllEndpointInfo, along with the error,
    /// cancellation flag and user state handled by AsyncCompletedEventArgs.
    /// </summary>
    public class GetAllEndpointInfoCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public GetAllEndpointInfoCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }

        /// <summary>
        /// The getter does not look at Error or Cancelled. A caller that needs to tell a failed
        /// call from an empty reply checks those properties first.
        /// </summary>
        public PritaNor.Blaise.Administer.DataContract.Deploy.EndPointInfo[] AllEndPointInfo {
            get {
                // Both a null array and a zero-length array yield null. Otherwise element 0 is
                // cast, so a results array of {null} also yields null.
                if ((this.results == null) || (this.results.Length == 0)) return null;
                return ((PritaNor.Blaise.Administer.DataContract.Deploy.EndPointInfo[])(this.results[0]));
            }
        }
    }

    /// <summary>
    /// Carries the one-element results array from OnEndGetAllSurveyInfo, along with the error,
    /// cancellation flag and user state.
    /// </summary>
    public class GetAllSurveyInfoCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        public GetAllSurveyInfoCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public PritaNor.Blaise.Administer.DataContract.Deploy.SurveyInfo[] AllSurveyInfo {
            get {
                // Only a null array is mapped to null here. An empty array reaches results[0] and
                // throws IndexOutOfRangeException, because this getter has no length check, unlike
                // AllEndPointInfo.
                if ((this.results == null)) {
                    return null;
                }
                return ((PritaNor.Blaise.Administer.DataContract.Deploy.SurveyInfo[])(this.results[0]));
            }
        }
    }
}
