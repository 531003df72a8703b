/*
 * Builds service proxies for the data entry runtime, choosing for each service between an
 * in-process service and a remote client proxy. ProxyManager is a static facade: rules, resource
 * and instrument definition proxies are delegated to the replaceable Implementation object, while
 * data and CATI proxies are built here. A proxy whose server is the current machine is swapped for
 * the in-process service. CreateDataProxy records per server park whether it went local, or which
 * remote proxy, fallback flag and server version it found. Later calls reuse that decision from
 * the static cache.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Security;
using PritaNor.Blaise.Administer.DataContract.Deploy;
using PritaNor.Blaise.Administer.ServerParkLogic;
using PritaNor.Blaise.Runtime.Cati.ClientProxy;
using PritaNor.Blaise.Runtime.Cati.IServiceContract;
using PritaNor.Blaise.Runtime.Cati.ServiceContract;
using PritaNor.Blaise.Runtime.Configuration.BusinessLogic;
using PritaNor.Blaise.Runtime.Data.ClientProxy;
using PritaNor.Blaise.Runtime.Data.IServiceContract;
using PritaNor.Blaise.Runtime.Data.ServiceContract;
using PritaNor.Blaise.Runtime.InstrumentDefinition.IServiceContract;
using PritaNor.Blaise.Runtime.InstrumentDefinition.ServiceContract;
using PritaNor.Blaise.Runtime.Resource.ClientProxy;
using PritaNor.Blaise.Runtime.Resource.IServiceContract;
using PritaNor.Blaise.Runtime.Resource.ServiceContract;
using PritaNor.Blaise.Runtime.Rules.IServiceContract;
using PritaNor.Blaise.Runtime.Rules.ServiceContract;
using PritaNor.Blaise.Runtime.Services.Shared;
using PritaNor.Blaise.Security;
using PritaNor.Blaise.Security.ClientProxy;
using PritaNor.Blaise.Shared.Util;

namespace PritaNor.Blaise.Runtime.DataEntry.BusinessLogic
{
	/// <summary>
	/// Default proxy factory; its methods are virtual, so a subclass assigned to
	/// ProxyManager.Implementation can supply other services.
	/// </summary>
	public class ProxyManagerImplementation
	{
		public ProxyManagerImplementation()
		{
		}

		public virtual IRulesService CreateRulesProxy(bool disallowLocalService)
		{
			return new RulesService
			{ DisallowLocalServices = disallowLocalService };
		}

		public virtual IResourceService CreateResourceProxy(string serverPark)
		{
			bool isInitialized = false;

			// Only servers in the park that carry the RESOURCE role are candidates.
			var server = ServerParkDefinitionProvider.GetServerParkdefinition(serverPark, false).GetServers()
				.Where(x => x.Roles.Contains("RESOURCE"))
				.ToList();

			IServerDefinition detailedInfo = null;

			// A single candidate is used as is. Among several, the one on the local machine is
			// preferred, otherwise the first. With no candidate, First throws
			// InvalidOperationException.
			if (server.Count == 1)
			{
				detailedInfo = server.First();
			}
			else
			{
				detailedInfo = server.Where(x => Network.IsLocalmachine(x.Name)).FirstOrDefault();
				if (detailedInfo == null)
				{
					detailedInfo = server.First();
				}
			}

			IResourceService proxy = null;



			// A local server gets the in-process ResourceService; a remote one gets a client proxy
			// addressed by name and port and authenticated with the service token.
			if (isInitialized || Network.IsLocalmachine(detailedInfo.Name))
			{
				proxy = new ResourceService();
			}
			else
			{
				var resourceProxy = new ResourceServiceClientProxy(detailedInfo.Name, detailedInfo.Port, TokenProvider.GetServiceToken());
				// A server definition that does not expose a binding defaults to http.
				resourceProxy.Binding = (detailedInfo is IHasBinding) ? (detailedInfo as IHasBinding).Binding : "http";
				proxy = resourceProxy;
			}
			return proxy;
		}

		public virtual IInstrumentDefinitionService CreateInstrumentDefinitionServiceClientProxy()
		{
			return new InstrumentDefinitionService();
		}
	}


	public class ProxyManager
	{
		public static ProxyManagerImplementation Implementation;

		/// <summary>
		/// Keys are a short prefix plus the server park name (see the Get...Key helpers), so data
		/// and CATI entries, local and remote, for the same park stay distinct. Values are either a
		/// true marker for local access or a DataInfo or CatiInfo record.
		/// </summary>
		private static Dictionary<string, object> _parkCache;

		static ProxyManager()
		{
			Implementation = new ProxyManagerImplementation();
			_parkCache = new Dictionary<string, object>();
			_parkCache.Add("Park", null);
		}

		public static IRulesService CreateRulesProxy(bool disallowLocalServices)
		{
			return Implementation.CreateRulesProxy(disallowLocalServices);
		}

		public static IResourceService CreateResourceProxy(string serverPark)
		{
			return Implementation.CreateResourceProxy(serverPark);
		}

		public static RunMode RunMode;

		/// <summary>
		/// Creates a data proxy.
		/// This means depending on the data access configured it will either: 
		/// 1.) Use a local service.
		/// 2.) Use a client proxy with the data server running within a servicehost.
		/// </summary>
		public static IDataService CreateDataProxy(string serverPark, bool useDirectAccess, out bool useFallBack, out DataServerVersion serverVersion)
		{
			useFallBack = false;

			IDataService proxy = null;
			serverVersion = DataServerVersion.Null;

			// A cached local decision yields a new in-process DataService on each call. A cached
			// remote decision returns the same stored proxy instance with its stored fallback flag
			// and version.
			if (_parkCache.ContainsKey(GetLocalDataKey(serverPark)))
			{
				serverVersion = DataServerVersion.Direct;
				return new DataService();
			}
			else if (_parkCache.ContainsKey(GetProxyDataKey(serverPark)))
			{
				var info = _parkCache[GetProxyDataKey(serverPark)] as DataInfo;

				useFallBack = info.UseFallBack;
				serverVersion = info.Version;
				return info.Proxy;
			}

			if (proxy == null)
			{
				bool useLocal = false;


				if (!useLocal)
				{
					IServerParkDefinition def = ServerParkDefinitionProvider.GetServerParkdefinition(serverPark, !useDirectAccess);


					// Run mode is read only for direct access: ThickClientWithFallback sets the
					// fallback flag, and URL switches to the in-process service.
					if (def != null && useDirectAccess)
					{
						var hasRunMode = def as IHasRunMode;

						if (hasRunMode != null && hasRunMode.RunMode == RunMode.ThickClientWithFallback)
						{
							useFallBack = true;
						}
						else if (hasRunMode != null && hasRunMode.RunMode == RunMode.URL)
						{
							useLocal = true;
						}
					}
				}

				if (!useLocal)
				{

					proxy = new DataServiceServerParkClientProxy(serverPark, BlaiseTokens.Current, !useDirectAccess);
					var clientProxy = proxy as PritaNor.Blaise.Administer.ServerPark.IServiceContract.IServerDefinition;

					// Without a URL run mode, a proxy whose server is this machine is still
					// replaced by the in-process service.
					if (clientProxy != null && Network.IsLocalmachine(clientProxy.ServerName))
					{
						useLocal = true;
					}
				}

				if (useLocal)
				{
					// Local access clears the fallback flag and reports Direct; caching the
					// decision lets later calls skip the server park lookup.
					useFallBack = false;
					serverVersion = DataServerVersion.Direct;
					AddToCache(GetLocalDataKey(serverPark), true);
					return new DataService();
				}

				serverVersion = DataServerVersion.Null;
				try
				{
					// Access-denied errors propagate to the caller. Any other failure while asking
					// for the version leaves Null, and the proxy is cached all the same.
					serverVersion = PritaNor.Blaise.Runtime.Data.ClientProxy.VersionHelper.GetServerVersion(proxy.GetVersionResponse());
				}
				catch (SecurityAccessDeniedException)
				{
					throw;
				}
				catch
				{
					serverVersion = DataServerVersion.Null;
				}

				AddToCache(GetProxyDataKey(serverPark), new DataInfo { Proxy = proxy, UseFallBack = useFallBack, Version = serverVersion });
			}
			return proxy;
		}

		/// <summary>
		/// Returns a new in-process DataService whatever server park is named.
		/// </summary>
		public static IDataService CreateDataProxyForFallback(string serverPark)
		{
			IDataService proxy = null;

			proxy = new DataService();
			return proxy;
		}

		/// <summary>
		/// Creates a cati data proxy.
		/// This means depending on the data access configured it will either: 
		/// 1.) Use a local service.
		/// 2.) Use a client proxy with the data server running within a servicehost.
		/// </summary>
		public static ICatiDataService CreateCatiProxy(string serverPark, bool useDirectAccess, out CatiServerVersion serverVersion)
		{
			serverVersion = CatiServerVersion.Unknown;
			ICatiDataService proxy = null;

			if (proxy == null)
			{
				bool useLocal = false;	


				if (!useLocal)
				{
					proxy = new CatiDataServiceClientProxy(serverPark, BlaiseTokens.Current, !useDirectAccess);
					var clientProxy = proxy as PritaNor.Blaise.Administer.ServerPark.IServiceContract.IServerDefinition;
					if (clientProxy != null && !useDirectAccess && Network.IsLocalmachine(clientProxy.ServerName))
					{
						useLocal = true;
					}
				}

				if (useLocal)
				{
					serverVersion = CatiServerVersion.Direct;
					AddToCache(GetLocalCatiKey(serverPark), true);
					return new CatiDataService();
				}

				serverVersion = CatiServerVersion.Unknown;
				// As with data proxies, access denied is rethrown and any other version failure
				// leaves Unknown before the result is cached.
				try
				{
					serverVersion = PritaNor.Blaise.Runtime.Cati.ClientProxy.VersionHelper.GetServerVersion(proxy.GetVersionResponse());
				}
				catch (SecurityAccessDeniedException)
				{
					throw;
				}
				catch
				{
					serverVersion = CatiServerVersion.Unknown;
				}

				AddToCache(GetProxyCatiKey(serverPark), new CatiInfo { Proxy = proxy, Version = serverVersion });
			}
			return proxy;
		}

		private static string GetLocalCatiKey(string serverpark)
		{
			return "lc." + serverpark;
		}

		private static string GetProxyCatiKey(string serverpark)
		{
			return "pc." + serverpark;
		}

		private static string GetLocalDataKey(string serverpark)
		{
			return "ld." + serverpark;
		}

		private static string GetProxyDataKey(string serverpark)
		{
			return "pd." + serverpark;
		}

		private static void AddToCache(string key, object item)
		{
			_parkCache[key] = item;
		}

		public static IInstrumentDefinitionService CreateInstrumentDefinitionServiceClientProxy()
		{
			return Implementation.CreateInstrumentDefinitionServiceClientProxy();
		}
	}
}
