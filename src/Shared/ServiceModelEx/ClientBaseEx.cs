using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Threading;
using PritaNor.Blaise.Security;

namespace PritaNor.Blaise.Shared.ServiceModelEx
{
    /// <summary>
    /// Client base for the event-based asynchronous proxies. It holds the tokens the proxy calls
    /// with, and runs each call through Execute, which refreshes the tokens when the service
    /// refuses the access token. Channels come from ClientBase's ChannelBase, and the completed
    /// callbacks receive ClientBase's InvokeAsyncCompletedEventArgs.
    /// </summary>
    public abstract class ClientBaseEx<T> : ClientBase<T> where T : class
    {
        /// <summary>
        /// The fault code a service answers with when the access token it was sent is no longer
        /// valid.
        /// </summary>
        private const string AccessTokenInvalid = "access_token_invalid";

        /// <summary>
        /// Starts the call from the packed in-values.
        /// </summary>
        public delegate IAsyncResult BeginCallDelegate(object[] inValues, AsyncCallback callback, object asyncState);

        /// <summary>
        /// Ends the call and packs its results for the completed callback.
        /// </summary>
        public delegate object[] EndCallDelegate(IAsyncResult result);

        protected ClientBaseEx(Binding binding, EndpointAddress remoteAddress, BlaiseTokens tokens)
            : base(binding, remoteAddress)
        {
            CurrentTokens = tokens;
        }

        public BlaiseTokens CurrentTokens { get; private set; }

        /// <summary>
        /// Renews the access token through the token service.
        /// </summary>
        protected abstract void RefreshToken();

        /// <summary>
        /// Logs on again with user name and password; false when the service gives no token.
        /// </summary>
        protected abstract bool RequestNewTokens(string userName, string password);

        /// <summary>
        /// Runs beginCall, then endCall when the call finishes, and posts callCompleted with an
        /// InvokeAsyncCompletedEventArgs on the caller's synchronization context. When the service
        /// refuses the access token, the tokens are refreshed before the error is handed on: the
        /// change of tokens is what makes RetryPattern repeat the call on a new proxy.
        /// </summary>
        protected void Execute(BeginCallDelegate beginCall, object[] inValues, EndCallDelegate endCall,
                               SendOrPostCallback callCompleted, object userState)
        {
            InvokeAsync((values, callback, asyncState) => beginCall(values, callback, asyncState), inValues,
                        result =>
                        {
                            try
                            {
                                return endCall(result);
                            }
                            catch (FaultException faultException)
                            {
                                if (faultException.Code.Name == AccessTokenInvalid)
                                {
                                    RefreshToken();
                                }
                                throw;
                            }
                        },
                        callCompleted, userState);
        }
    }
}
