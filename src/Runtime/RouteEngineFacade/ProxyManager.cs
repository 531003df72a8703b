/*
 * Hands out Session Service clients per server park. When direct access is allowed, a server park
 * whose server is this machine or localhost is served by an in-process SessionService. Other
 * server parks get a WCF client proxy, which is cached by server park name and reused. Two static
 * collections, guarded by one lock, record the server parks found to be local and the cached
 * proxies.
 */
using System.Collections.Generic;
using PritaNor.Blaise.Runtime.Session.IServiceContract;
using SessionServiceServerParkClientProxy = PritaNor.Blaise.Runtime.Session.ClientProxy.SessionServiceServerParkClientProxy;
using SessionServerVersion = PritaNor.Blaise.Runtime.Session.ClientProxy.SessionServerVersion;
using PritaNor.Blaise.Runtime.Data.IServiceContract;
using DataService = PritaNor.Blaise.Runtime.Data.ServiceContract.DataService;
using DataServiceClientProxy = PritaNor.Blaise.Runtime.Data.ClientProxy.DataServiceServerParkClientProxy;
using PritaNor.Blaise.Runtime.Data.ClientProxy;
using SessionService = PritaNor.Blaise.Runtime.Session.ServiceContract.SessionService;
using PritaNor.Blaise.Administer.ServerPark.IServiceContract;
using System;
using PritaNor.Blaise.Security.Shared;
using PritaNor.Blaise.Security.ClientHelper;


namespace PritaNor.Blaise.Runtime.RouteEngineFacade
{
    public class ProxyManagerImplementation
    {

    }


    /// <summary>
    /// This class is the factory for the wcf clients to the different ServerParks
    /// </summary>
    public class ProxyManager
    {
        public static ProxyManagerImplementation Implementation = new ProxyManagerImplementation();

        static Object _syncObject;
        /// <summary>
        /// Holds the ServerPark name and the proxy for that serverpark
        /// </summary>
        static Dictionary<string, SessionProxyInfo> ServerParkProxies;
        static List<string> LocalDataServerParks;

        static ProxyManager()
        {
            ServerParkProxies = new Dictionary<string, SessionProxyInfo>();
            LocalDataServerParks = new List<string>();
            _syncObject = new object();
        }

        /// <summary>
        /// Creates the WCF client to the Session Service
        /// </summary>
        /// <param name="serverPark">ServerPark</param>
        /// <returns>WCF client</returns>
        public static ISessionService CreateSessionServiceClientProxy(string serverPark, bool allowDirectAccess = true, bool useDeployService=true, string userName = null, string password = null)
        {
            SessionServerVersion version;
            // Same as the overload below, with the server version discarded.
            return CreateSessionServiceClientProxy(serverPark, out version, allowDirectAccess, useDeployService, userName, password);
        }

        /// <summary>
        /// Creates the WCF client to the Session Service
        /// </summary>
        /// <param name="serverPark">ServerPark</param>
        /// <returns>WCF client</returns>
        public static ISessionService CreateSessionServiceClientProxy(string serverPark, out SessionServerVersion version, bool allowDirectAccess = true, bool useDeployService=true, string userName = null, string password = null)
        {
            ISessionService sessionProxy = null;
            version = SessionServerVersion.Unknown;
            // A server park already found to be local skips proxy creation and runs the service in
            // this process.
            if (allowDirectAccess)
            {
                bool isKnownLocal;
                lock (_syncObject)
                {
                    isKnownLocal = LocalDataServerParks.Contains(serverPark);
                }
                if (isKnownLocal)
                {
                    version = SessionServerVersion.Single;
                    return new SessionService();
                }
            }
            // This lookup runs under the same lock as the additions further down.
            SessionProxyInfo proxyInfo = null;
            // Cached proxies are consulted only after the local check, and a hit returns the
            // stored version along with the proxy.
            bool isCached;
            lock (_syncObject)
            {
                isCached = ServerParkProxies.TryGetValue(serverPark, out proxyInfo);
            }
            if (isCached)
            {
                sessionProxy = proxyInfo.Proxy;
                version = proxyInfo.Version;
                // When the deploy service is in use, a cached proxy that holds server park tokens
                // refreshes them before it is reused.
                if (useDeployService)
                {
                    ServerParkTokenClientProxy tokenService = sessionProxy as ServerParkTokenClientProxy;
                    if (tokenService != null)
                        tokenService.RefreshTokens(useDeployService);
                }
                return sessionProxy;

            }

            bool isLocalDataServerPark = false;

            // The proxy is built outside the lock with the current tokens, so two threads asking
            // for the same new server park can each build one.
            sessionProxy = new SessionServiceServerParkClientProxy(serverPark,PritaNor.Blaise.Security.BlaiseTokens.Current, useDeployService);
            if (sessionProxy is IServerDefinition)
            {
                if (allowDirectAccess)
                {
                    // The comparison ignores case, so a ServerName of "LOCALHOST" or the machine
                    // name in any casing counts as local.
                    if (StringComparer.OrdinalIgnoreCase.Equals(System.Environment.MachineName, (sessionProxy as IServerDefinition).ServerName) || (StringComparer.OrdinalIgnoreCase.Equals((sessionProxy as IServerDefinition).ServerName,"localhost")))
                    {
                        isLocalDataServerPark = true;
                    }
                }
            }


            // The new client proxy is neither used nor cached here. The server park is remembered
            // as local, so later calls return at the earlier check.
            if (isLocalDataServerPark)
            {
                lock (_syncObject)
                {
                    if (!LocalDataServerParks.Contains(serverPark))
                    LocalDataServerParks.Add(serverPark);
                }
                version=SessionServerVersion.Single;
                return new SessionService();
            }
            
            lock (_syncObject)
            {
                // Only the first proxy stored for a server park is kept; a thread that loses the
                // race returns its own proxy uncached. On this path, version keeps the Unknown
                // value set at the start.
                if (!ServerParkProxies.ContainsKey(serverPark))
                {
                    ServerParkProxies.Add(serverPark, new SessionProxyInfo(sessionProxy));
                }
            }
            return sessionProxy;



        }
    }
}
