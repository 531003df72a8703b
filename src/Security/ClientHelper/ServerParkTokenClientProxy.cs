using System;
using System.Linq;
using System.Diagnostics;

using PritaNor.Blaise.Administer.ServerPark.IServiceContract;
using PritaNor.Blaise.Security.Shared;
using PritaNor.Blaise.Security.ClientProxy;
using PritaNor.Blaise.Administer.DataContract.Deploy;
using PritaNor.Blaise.Administer.ServerParkLogic;
using PritaNor.Blaise.Shared.Util;


namespace PritaNor.Blaise.Security.ClientHelper
{
    /// <summary>
    /// Base for proxies for secure WCF services that do have additional serverpark configuration
    /// </summary>
    public abstract class ServerParkTokenClientProxy : ClientProxy.TokenClientProxy, PritaNor.Blaise.Administer.ServerPark.IServiceContract.IServerDefinition
    {
        /// <summary>
        /// Stays false for the two constructors that do not use a serverpark.
        /// </summary>
        bool _configuredWithServerPark { get; set; }


        /// <summary>
        /// Constructor that does not use a serverpark to configure it
        /// </summary>
        public ServerParkTokenClientProxy(string binding, string serverName, int port, string addressFormat, BlaiseTokens currentTokens)
            : base(binding, serverName, port, addressFormat, currentTokens)
        {
            _configuredWithServerPark = false;
        }


        /// <summary>
        /// Constructor that initializes the plain tokenclientproxy without configuring it from a serverpark.
        /// </summary>
        public ServerParkTokenClientProxy(string addressFormat, BlaiseTokens currentTokens)
            : base(addressFormat, currentTokens,true)
        {
            _configuredWithServerPark = false;
        }

        /// <summary>
        /// Unlike the other constructors, this one throws when the serverpark cannot supply a
        /// server for the role, so an instance never exists with an unconfigured address.
        /// </summary>
        public ServerParkTokenClientProxy(string serverPark, string serverRole, string addressFormat, bool useDeployService, BlaiseTokens currentTokens, bool allowInitToken = false)
            : base(addressFormat, currentTokens, false)
        {
            _configuredWithServerPark = TryConfigureAddressWithServerPark(serverPark, serverRole, useDeployService, allowInitToken);
            if (!_configuredWithServerPark)
                throw new ApplicationException(String.Format("Could not configure clientproxy with serverpark. Serverpark: {0}, ServerRole: {1}", serverPark, serverRole));
        }


        /// <summary>
        /// Indicates wether the clientproxy is configured with serverpark information, using a serverpark or local serverrole name
        /// </summary>
        public bool ConfiguredWithServerPark { get { return _configuredWithServerPark; } }


        /// <summary>
        /// Tries to configure the proxy with serverpark information, using a serverpark or local serverrole name
        /// </summary>
        /// <param name="serverRole">Role of the server to work with, for example "datamanager"</param>
        protected virtual bool TryConfigureAddressWithServerPark(string serverPark, string serverRole, bool useDeployService, bool allowInitToken )
        {
            // Any exception from loading the definition, configuring the address or refreshing
            // tokens is logged and turned into false, so the caller sees a single failure result.
            try
            {
                var definition = ServerParkDefinitionProvider.GetServerParkdefinition(serverPark, useDeployService);
                if (definition != null)
                {
                    var configured = ConfigureAddressWithDefinition(definition, serverRole);
                    // Tokens are only fetched once the address is set, because an anonymous token
                    // request uses the binding, server name and port just configured.
                    if (configured && allowInitToken)
                    {
                        RefreshTokens(useDeployService);
                    }
                    return configured;
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.TraceError(ex.ToString());
            }
            return false;
        }

        /// <summary>
        /// Retrieves new tokens from Authenticateservice
        /// </summary>
        public void RefreshTokens(bool useDeployService)
        {
            BlaiseTokens newTokens = null;
            // With the deploy service a service token is always fetched. Otherwise an anonymous
            // token is only requested when no access token exists yet and the server is not the
            // local machine.
            if (useDeployService)
            {
                newTokens = TokenProvider.GetServiceToken();
            }
            else if (!CurrentTokens.HasAccessToken && !Network.IsLocalmachine(ServerName))
            {
                newTokens = TokenProvider.GetAnonymousToken(Binding, ServerName, Port);
            }
            // When neither branch produced tokens, the current tokens stay as they were.
            if (newTokens != null)
            {
                CurrentTokens.UpdateTokens(newTokens.AccessToken, newTokens.RefreshToken);
            }
        }


        /// <summary>
        /// After determining the serverpark definition, this method can configure the correct binding, servername and port endpoint for a certain role of the service proxy
        /// </summary>
        /// <param name="serverRole">The role that we need a proxy for to call a certain service method</param>
        protected virtual bool ConfigureAddressWithDefinition(IServerParkDefinition definition, string serverRole)
        {
            // Only the first server in the definition's order that lists the role is used; any
            // later servers with the same role are ignored.
            var server = definition.GetServers().Where(x => x.Roles.Contains(serverRole)).FirstOrDefault();
            if (server == null) return false;
            ServerName = server.Name;
            Port = server.Port;
            // Servers that do not expose a binding fall back to "http".
            Binding = server is IHasBinding ? ((IHasBinding)server).Binding : "http";
            return true;
        }


        string PritaNor.Blaise.Administer.ServerPark.IServiceContract.IServerDefinition.ServerName { get { return ServerName; } }
        int PritaNor.Blaise.Administer.ServerPark.IServiceContract.IServerDefinition.Port { get { return Port; } }
    }
}
