using System;
using PritaNor.Blaise.Security;

namespace PritaNor.Blaise.Runtime.ClientLogic
{
    /// <summary>
    /// Defines the base class for services
    /// </summary>
    public abstract class ServiceLogic
    {
        private IServerDefinition _endpoint;

        /// <summary>
        /// Gets a value indicating the service address
        /// </summary>
        protected abstract string Address { get; }

        /// <summary>
        /// Occurs if a proxy has tried to set tokens after authentication
        /// the authentication/authorization has failed.
        /// </summary>
        public event EventHandler<LoginRequiredEventArgs> LoginRequired;

        /// <summary>
        /// Occurs if a proxy has tried to set tokens after first login request
        /// but authentication/authorization has still failed
        /// </summary>
        public event EventHandler<EventArgs> LoginFailed;

        /// <summary>
        /// Gets or sets the tokens used to authenticate the users in later requests
        /// </summary>
        public BlaiseTokens Tokens { get; set; }

        /// <summary>
        /// Gets the End point info
        /// </summary>
        protected IServerDefinition EndPoint
        {
            get { return _endpoint; }
        }

        /// <summary>
        /// Fires the LoginRequired event
        /// </summary>
        /// <param name="e"></param>
        protected void FireLoginRequired(LoginRequiredEventArgs e)
        {
            if (LoginRequired != null)
            {
                LoginRequired(this, e);
            }
        }

        /// <summary>
        /// Raised with this logic object as the sender and empty event arguments.
        /// </summary>
        protected void FireLoginFailed()
        {
            if (LoginFailed != null)
            {
                LoginFailed(this, new EventArgs());
            }
        }

        /// <summary>
        /// Allow derived classes to construct a proper initialized object.
        /// </summary>
        /// <param name="endpoint"></param>
        /// <param name="tokens"></param>
        protected ServiceLogic(IServerDefinition endpoint, BlaiseTokens tokens)
        {
            // The endpoint is fixed for the object's lifetime; Tokens can be replaced later
            // through the public setter.
            _endpoint = endpoint;
            Tokens = tokens;
        }
    }
}
