/*
 * Abstract generic proxy on ClientBaseEx that keeps the binding and endpoint it was created with,
 * takes server name and port from the endpoint URI, and attaches a BlaiseClientEndpointBehavior
 * that references itself. It overrides the base's token hooks: RefreshToken renews the pair
 * through the security token service on the same scheme, host and port, and RequestNewTokens logs
 * in with credentials. Both write into CurrentTokens, which is also exposed through
 * ITokenClientProxy.
 */
using System;
using System.Collections.ObjectModel;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using PritaNor.Blaise.Constants;
using PritaNor.Blaise.Security.DataContract.Tokens;
using PritaNor.Blaise.Security.Shared;
using PritaNor.Blaise.Security.Tokens.ClientProxy;
using PritaNor.Blaise.Security.Tokens.IServiceContract;
using PritaNor.Blaise.Shared.ServiceModelEx;
using PritaNor.Blaise.Shared.Util;
using System.Reflection;


namespace PritaNor.Blaise.Security.ClientProxy
{
    public abstract class TokenClientProxyAsync<T> : ClientBaseEx<T>, ITokenClientProxy where T:class
    {
        Binding binding;
        EndpointAddress remoteAddress;
        Binding _binding;
        EndpointAddress _endpoint;

        public abstract ServicePortKind ServiceConfigurationPortKind();

        protected Binding GetBinding()
        {
            return _binding;
        }

        protected EndpointAddress EndPointAddress
        {
            get
            {
                return _endpoint;
            }
        }

        /// <summary>
        /// Server name and port are read from remoteAddress.Uri, so it must not be null. The
        /// endpoint's Behaviors collection is reached by reflection on its runtime type and cast to
        /// a type-keyed collection before the behavior is added.
        /// </summary>
        public TokenClientProxyAsync(Binding binding, EndpointAddress remoteAddress, string addressFormat, BlaiseTokens tokens)
            : base(binding, remoteAddress, tokens)
        {
            _endpoint = remoteAddress;
            _binding = binding;

            AddressFormat = addressFormat;
            ServerName = remoteAddress.Uri.Host;
            Port = remoteAddress.Uri.Port;

            // Inject behavior property information
            BlaiseClientEndpointBehavior endbehavior = new BlaiseClientEndpointBehavior(this);
            PropertyInfo propInfo = this.Endpoint.GetType().GetTypeInfo().GetDeclaredProperty("Behaviors");
            KeyedCollection<Type, IEndpointBehavior> oBehaviors = ((KeyedCollection<Type, IEndpointBehavior>)propInfo.GetValue(this.Endpoint));
            oBehaviors.Add(endbehavior);
        }

        /// <summary>
        /// Uses the same lookup as the synchronous proxy: the enum name plus "CommunicationPort",
        /// throwing when the value is missing or not numeric.
        /// </summary>
        protected virtual int GetConfigurationPortNumber(ServicePortKind portKind)
        {
            int port = 0;
            string nameInConfig = portKind.ToString() + "CommunicationPort";

            if (!int.TryParse(ConfigurationManager.AppSettings[nameInConfig], out port))
            {
                throw new ApplicationException(string.Format("TokenClientProxy needs a valid port number. Couldn't find '{0}' in configuration.", nameInConfig));
            }
            return port;
        }

        /// <summary>
        /// Passes the binding's Scheme, such as http or https, with the host and port taken from
        /// the endpoint.
        /// </summary>
        public virtual ISecurityTokenService GetSecurityTokenService()
        {
            return new SecurityTokenServiceClientProxy(_binding.Scheme, ServerName, Port);
        }

        private string AddressFormat { get; set; }
        public string ServerName { get; set; }
        public int Port { get; set; }

        /// <summary>
        /// Unlike the synchronous proxy, it does no scheme replacement, so the format alone fixes
        /// the scheme.
        /// </summary>
        public string Address
        {
            get
            {
                return string.Format(AddressFormat, ServerName, Port);
            }
        }


        /// <summary>
        /// Skips the call when no refresh token is held. A fault coded refresh_token_invalid falls
        /// back to an anonymous token, and any other fault propagates. The new pair replaces both
        /// tokens in place.
        /// </summary>
        protected override void RefreshToken()
        {
            if (CurrentTokens.HasRefreshToken)
            {
                var request = new RefreshTokenRequest
                {
                    RefreshToken = CurrentTokens.RefreshToken
                };
                ISecurityTokenService stsProxy = GetSecurityTokenService();
                TokenResponse response;
                try
                {
                    response = stsProxy.RefreshToken(request);
                }
                catch (FaultException faultException)
                {
                    // If refresh didn't work out, try anonymously
                    if (faultException.Code.Name.Equals("refresh_token_invalid"))
                    {
                        response = stsProxy.GetAnonymousToken();
                    }
                    else
                    {
                        throw;
                    }
                }
                CurrentTokens.UpdateTokens(response.AccessToken, response.RefreshToken);
            }
        }

        #region Extra
        /// <summary>
        /// Returns false and leaves CurrentTokens unchanged when the service answers with an empty
        /// access token; otherwise it stores both new tokens and returns true.
        /// </summary>
        protected override bool RequestNewTokens(string userName, string password)
        {
            ISecurityTokenService stsProxy = GetSecurityTokenService();
            var response = stsProxy.RequestToken(new AccessTokenRequest { Username = userName, Password = password });

            if (!string.IsNullOrEmpty(response.AccessToken))
            {
                CurrentTokens.UpdateTokens(response.AccessToken, response.RefreshToken);
                return true;
            }
            return false;
        }
        #endregion

        #region ITokenClientProxy implementation

        /// <summary>
        /// Both expiry checks return false unconditionally.
        /// </summary>
        public bool IsAccessTokenExpired()
        {
            return false;
        }

        public bool IsRefreshTokenExpired()
        {
            return false;
        }

        /// <summary>
        /// The explicit implementation forwards to the CurrentTokens inherited from ClientBaseEx.
        /// </summary>
        BlaiseTokens ITokenClientProxy.CurrentTokens
        {
            get { return CurrentTokens; }
        }
        #endregion
    }
}
