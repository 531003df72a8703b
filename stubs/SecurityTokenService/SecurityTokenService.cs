// Stand-in for the server park's security token service (STS), which is not part of this project.
// It implements ISecurityTokenService for one configured user and is hosted in WCF's ServiceHost on
// this machine at Constants.ServiceNames.SecurityTokenServiceAddress. Tokens are random strings, not
// signed JWTs: only this service can tell which ones it issued.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using PritaNor.Blaise.Constants;
using PritaNor.Blaise.Security.DataContract.Management;
using PritaNor.Blaise.Security.DataContract.Tokens;
using PritaNor.Blaise.Security.Tokens.IServiceContract;

namespace PritaNor.Blaise.Stubs.SecurityTokenService
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class SecurityTokenService : ISecurityTokenService, IDisposable
    {
        private readonly object _syncLock = new object();
        private readonly HashSet<string> _refreshTokens = new HashSet<string>(StringComparer.Ordinal);
        private readonly List<ServiceHost> _hosts = new List<ServiceHost>();

        public SecurityTokenService(string userName, string password)
        {
            this.UserName = userName;
            this.Password = password;
        }

        /// <summary>
        /// The only user that gets tokens; the match ignores case, the password does not.
        /// </summary>
        public string UserName { get; private set; }

        public string Password { get; private set; }

        /// <summary>
        /// Starts listening on localhost at the given port with a plain basic http binding; each call adds a
        /// port (a host of its own: Mono's ServiceHost listens only on the port of its first http endpoint).
        /// </summary>
        public void Open(int port)
        {
            var host = new ServiceHost(this);
            host.AddServiceEndpoint(typeof(ISecurityTokenService), new BasicHttpBinding(BasicHttpSecurityMode.None), string.Format(ServiceNames.SecurityTokenServiceAddress, "localhost", port));
            host.Description.Behaviors.Add(new FaultCodeBehavior());
            host.Open();
            _hosts.Add(host);
        }

        public void Dispose()
        {
            foreach (ServiceHost host in _hosts)
            {
                host.Close();
            }
            _hosts.Clear();
        }

        /// <summary>
        /// A wrong user name or password gets a response without tokens, which the clients read as
        /// a failed login.
        /// </summary>
        public TokenResponse RequestToken(AccessTokenRequest request)
        {
            if (request == null || !StringComparer.OrdinalIgnoreCase.Equals(request.Username, this.UserName) || request.Password != this.Password)
            {
                return new TokenResponse();
            }

            return this.IssueTokens();
        }

        /// <summary>
        /// A refresh token is used once; an unknown one is refused with the fault code the clients
        /// look for ("refresh_token_invalid").
        /// </summary>
        public TokenResponse RefreshToken(RefreshTokenRequest request)
        {
            lock (_syncLock)
            {
                if (request == null || request.RefreshToken == null || !_refreshTokens.Remove(request.RefreshToken))
                {
                    throw new FaultException("The refresh token is not valid.", new FaultCode("refresh_token_invalid"));
                }
            }

            return this.IssueTokens();
        }

        public TokenResponse GetServiceToken(ServiceTokenRequest request)
        {
            return this.IssueTokens();
        }

        /// <summary>
        /// Anonymous access gets an access token only.
        /// </summary>
        public TokenResponse GetAnonymousToken()
        {
            return new TokenResponse { AccessToken = Guid.NewGuid().ToString("N") };
        }

        private TokenResponse IssueTokens()
        {
            var response = new TokenResponse { AccessToken = Guid.NewGuid().ToString("N"), RefreshToken = Guid.NewGuid().ToString("N") };
            lock (_syncLock)
            {
                _refreshTokens.Add(response.RefreshToken);
            }

            return response;
        }

        /// <summary>
        /// Mono's dispatcher sends every untyped FaultException as an internal fault; this sends it
        /// with its own code, as the real service does.
        /// </summary>
        private class FaultCodeBehavior : IServiceBehavior, IErrorHandler
        {
            public void AddBindingParameters(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase, Collection<ServiceEndpoint> endpoints, BindingParameterCollection bindingParameters)
            {
            }

            public void ApplyDispatchBehavior(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
            {
                foreach (ChannelDispatcher dispatcher in serviceHostBase.ChannelDispatchers)
                {
                    dispatcher.ErrorHandlers.Add(this);
                }
            }

            public void Validate(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
            {
            }

            public bool HandleError(Exception error)
            {
                return error is FaultException;
            }

            public void ProvideFault(Exception error, MessageVersion version, ref Message fault)
            {
                var faultException = error as FaultException;
                if (faultException != null)
                {
                    fault = Message.CreateMessage(version, faultException.CreateMessageFault(), faultException.Action);
                }
            }
        }
    }
}
