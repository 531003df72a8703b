/*
 * Builds a data service client proxy for a server park from the given tokens; ProxyManager calls
 * it and caches one proxy per server park.
 */
using PritaNor.Blaise.Runtime.Data.ClientProxy;
using PritaNor.Blaise.Runtime.Data.IServiceContract;
using PritaNor.Blaise.Security;
using PritaNor.Blaise.Security.ClientProxy;

namespace PritaNor.Blaise.Data.DataStructure
{
	internal class ProxyManagerImplementation
	{
		public IDataService CreateDataProxy(string serverPark, BlaiseTokens tokens)
		{
			return new DataServiceServerParkClientProxy(serverPark, tokens, true);
		}
	}
}
