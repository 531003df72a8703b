using System.Collections.Generic;
using PritaNor.Blaise.Runtime.Data.ClientProxy;
using PritaNor.Blaise.Runtime.Data.IServiceContract;
using PritaNor.Blaise.Security;
using PritaNor.Blaise.Security.ClientProxy;

namespace PritaNor.Blaise.Data.DataStructure
{
	/// <summary>
	/// Shares one data proxy per server park name for the whole process.
	/// </summary>
	public class ProxyManager
	{
		private static ProxyManagerImplementation Implementation = new ProxyManagerImplementation();

		private static object _syncObject = new object();

		static private Dictionary<string, IDataService> ServerParkDataProxies = new Dictionary<string, IDataService>();

		public static IDataService CreateDataProxy(string serverPark)
		{
			// The proxy creation runs outside the lock, so two threads may each
			// build a proxy; only the first is stored, but each caller gets the proxy it built.
			lock (_syncObject)
			{
				if (ServerParkDataProxies.ContainsKey(serverPark))
				{
					return ServerParkDataProxies[serverPark];
				}
			}
			// A service token is fetched each time a new proxy is built, not when a cached one is
			// returned.
			var proxy = Implementation.CreateDataProxy(serverPark, TokenProvider.GetServiceToken());

			//it is possible we get here from a different thread...
			lock (_syncObject)
			{
				//check if for some reason one was added while we weren't thread safe ;)
				if (!ServerParkDataProxies.ContainsKey(serverPark))
				{
					ServerParkDataProxies.Add(serverPark, proxy);
				}
			}
			return proxy;
		}
	}
}
