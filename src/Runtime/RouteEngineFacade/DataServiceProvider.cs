/*
 * Hands out the data service for one server park: an in-process DataService when the park's server
 * is this machine, otherwise a cached remote proxy. Which parks are local and which proxies exist
 * is remembered in static state shared by every instance, so the first call for a park decides the
 * path that later calls take for the rest of the process.
 */
using PritaNor.Blaise.Administer.ServerPark.IServiceContract;
using PritaNor.Blaise.Runtime.Data.ClientProxy;
using PritaNor.Blaise.Runtime.Data.IServiceContract;
using PritaNor.Blaise.Runtime.Data.ServiceContract;
using PritaNor.Blaise.Security;

using System;
using System.Collections.Generic;
using System.Linq;

namespace PritaNor.Blaise.Runtime.RouteEngineFacade
{
  internal class DataServiceProvider  : IDataServiceProvider
  {
    /// <summary>
    /// Guards the static maps shared by all instances; reads of them are locked as well.
    /// </summary>
    private static object _syncObject;
    private string _serverPark;
    private bool _disallowLocalServices;
    private string _userName;
    private string _password;

    internal DataServiceProvider(string serverPark, bool disallowLocalServices, string userName, string password)
    {
      _serverPark = serverPark;
      _disallowLocalServices = disallowLocalServices;
      _userName = userName;
      _password = password;
    }

    static DataServiceProvider()
    {
      _syncObject = new object();
      ServerParkProxies = new Dictionary<string, IDataService>();
    }

    private static Dictionary<string, IDataService> ServerParkProxies = new Dictionary<string, IDataService>();
    private static List<string> LocalDataServerParks = new List<string>();

    public IDataService GetDataService()
    {
      IDataService proxy = null;
      bool isLocal = false;
      

      bool isKnownLocal;
      bool isCached;
      lock (_syncObject)
      {
        isKnownLocal = LocalDataServerParks.Contains(_serverPark);
        // Parks already known to be local never consult the proxy cache; both lookups compare park
        // names case-sensitively.
        isCached = !isKnownLocal && ServerParkProxies.TryGetValue(_serverPark, out proxy);
      }
      if (isKnownLocal)
      {
        // A new DataService is returned on each call; only remote proxies are reused.
        return new DataService();
      }

      if (isCached)
      {
         if (!_disallowLocalServices)
          {
            var tmpProxy = proxy as DataServiceServerParkClientProxy;
            if (tmpProxy != null)
            {
              // A reused proxy gets its tokens refreshed, but only when local services are
              // allowed.
              tmpProxy.RefreshTokens(true);
            }
          }

      }
      else
      {
        proxy = new DataServiceServerParkClientProxy(_serverPark, BlaiseTokens.Current, !_disallowLocalServices);

        if (proxy is IServerDefinition)
        {
          // The park counts as local when the proxy's server name matches this machine's name or
          // localhost, ignoring case; the new proxy is then dropped and a DataService is returned
          // instead.
          if (StringComparer.OrdinalIgnoreCase.Equals
              (Environment.MachineName, ((IServerDefinition)proxy).ServerName) ||
            StringComparer.OrdinalIgnoreCase.Equals(((IServerDefinition)proxy).ServerName, "localhost"))
          {
            isLocal = true;
          }
        }
        if (isLocal)
        {
          lock (_syncObject)
          {
            if (!LocalDataServerParks.Contains(_serverPark))
            {
              LocalDataServerParks.Add(_serverPark);
            }
          }
          return new DataService();
        }
        else
        {
          lock (_syncObject)
          {
            // If another thread cached a proxy first, that one is kept, and this call still
            // returns its own new proxy.
            if (!ServerParkProxies.ContainsKey(_serverPark))
            {
              ServerParkProxies.Add(_serverPark, proxy);
            }
          }
        }
      }
      return proxy;
    }
  }
}
