/*
 * Abstract base for synchronous proxies to a token-secured service: it holds server name, port,
 * binding scheme and address format, and builds the endpoint address and WCF binding from them.
 * Subclasses pick their configured port by implementing ServiceConfigurationPortKind, which the
 * local-host constructor uses to read the port from app settings. RefreshTokenAction hands back a
 * delegate instead of running, so the caller chooses when to refresh, and the new pair is written
 * into the same BlaiseTokens instance given at construction.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using PritaNor.Blaise.Constants;
using PritaNor.Blaise.Security.DataContract.Tokens;
using PritaNor.Blaise.Security.Shared;
using PritaNor.Blaise.Security.Tokens.ClientProxy;
using PritaNor.Blaise.Security.Tokens.IServiceContract;
using PritaNor.Blaise.Shared.ServiceModelEx;
using PritaNor.Blaise.Shared.Util;

namespace PritaNor.Blaise.Security.ClientProxy
{
    public abstract class TokenClientProxy : ITokenClientProxy
    {
        protected TokenClientProxy(string serverName, int port, string addressFormat, BlaiseTokens currentTokens)
            : this(string.Empty, serverName, port, addressFormat, currentTokens)
        {
        }

        protected TokenClientProxy(string binding, string serverName, int port, string addressFormat,
                                   BlaiseTokens currentTokens)
            : base()
        {
            Binding = binding;
            ServerName = serverName;
            AddressFormat = addressFormat;
            Port = port;
            CurrentTokens = currentTokens;
        }

        /// <summary>
        /// With isLocalHost false, ServerName, Port and Binding keep their defaults (null, 0, null)
        /// and must be set through the properties before Address is usable. The abstract
        /// ServiceConfigurationPortKind is called from here, so a subclass override runs before the
        /// subclass constructor body and must not rely on its fields.
        /// </summary>
        protected TokenClientProxy(string addressFormat,
                                   BlaiseTokens currentTokens, bool isLocalHost)
            : base()
        {
            CurrentTokens = currentTokens;
            AddressFormat = addressFormat;
            if (isLocalHost)
            {
                ServerName = ServiceNames.LocalHost;
                Port = GetConfigurationPortNumber(this.ServiceConfigurationPortKind());
            }
        }


        /// <summary>
        /// The key is the enum name plus "CommunicationPort", so Internal reads
        /// "InternalCommunicationPort"; a missing or non-numeric value throws ApplicationException
        /// instead of returning 0.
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

        public abstract ServicePortKind ServiceConfigurationPortKind();

        /// <summary>
        /// The token service is contacted with the same binding, server and port as this proxy.
        /// </summary>
        public virtual ISecurityTokenService GetSecurityTokenService()
        {
            return new SecurityTokenServiceClientProxy(Binding, ServerName, Port);
        }

        private string AddressFormat { get; set; }
        public string ServerName { get; set; }
        public int Port { get; set; }
        public string Binding { get; set; }

        public string Address
        {
            get
            {
                string address = string.Format(AddressFormat, ServerName, Port);
                if (!string.IsNullOrEmpty(Binding))
                {
                    address = address.Replace("http", Binding);
                }
                return address;
            }
        }

        /// <summary>
        /// The instance is fixed at construction; refreshes change its contents in place.
        /// </summary>
        public BlaiseTokens CurrentTokens { get; private set; }

        /// <summary>
        /// Does nothing when no refresh token is held. A fault coded refresh_token_invalid falls
        /// back to an anonymous token, and any other fault propagates out of the delegate. Either
        /// response overwrites both tokens.
        /// </summary>
        protected Action RefreshTokenAction()
        {
            return () =>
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
            };
        }

        /// <summary>
        /// A case-insensitive "https" selects transport security; any other value, including null
        /// or empty, gives an unsecured large-message binding. Both raise every size and reader
        /// quota to Int32.MaxValue so that large payloads are not rejected.
        /// </summary>
        protected virtual Binding CreateBinding()
        {
            if (StringComparer.InvariantCultureIgnoreCase.Equals(Binding, "https"))
            {
                BasicHttpBinding binding = new BasicHttpBinding(BasicHttpSecurityMode.Transport);
                binding.MaxReceivedMessageSize = Int32.MaxValue;
                binding.MaxBufferSize = Int32.MaxValue;
                binding.ReaderQuotas = new System.Xml.XmlDictionaryReaderQuotas();
                binding.ReaderQuotas.MaxArrayLength = Int32.MaxValue;
                binding.ReaderQuotas.MaxBytesPerRead = Int32.MaxValue;
                binding.ReaderQuotas.MaxDepth = Int32.MaxValue;
                binding.ReaderQuotas.MaxNameTableCharCount = Int32.MaxValue;
                binding.ReaderQuotas.MaxStringContentLength = Int32.MaxValue;
                
                return binding;
            }
            else
            {
                LargeMessageBasicHttpBinding binding = new LargeMessageBasicHttpBinding(BasicHttpSecurityMode.None);
                binding.MaxReceivedMessageSize = Int32.MaxValue;
                binding.MaxBufferSize = Int32.MaxValue;
                binding.ReaderQuotas = new System.Xml.XmlDictionaryReaderQuotas();
                binding.ReaderQuotas.MaxArrayLength = Int32.MaxValue;
                binding.ReaderQuotas.MaxBytesPerRead = Int32.MaxValue;
                binding.ReaderQuotas.MaxDepth = Int32.MaxValue;
                binding.ReaderQuotas.MaxNameTableCharCount = Int32.MaxValue;
                binding.ReaderQuotas.MaxStringContentLength = Int32.MaxValue;
                return binding;
            }
        }

        /// <summary>
        /// Uses the computed Address, so ServerName, Port and Binding must be set first.
        /// </summary>
        protected virtual EndpointAddress CreateEndpoint()
        {
            return new EndpointAddress(Address);
        }

        #region ITokenClientProxy implementation

        /// <summary>
        /// Both expiry checks return false unconditionally, so callers never see an expired token
        /// from this class.
        /// </summary>
        public bool IsAccessTokenExpired()
        {
            return false;
        }

        public bool IsRefreshTokenExpired()
        {
            return false;
        }
        #endregion
    }
}
