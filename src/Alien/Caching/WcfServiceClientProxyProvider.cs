/*
 * Binds one meta file name so callers need only pass an address. Each request goes to the shared
 * cache, whose key is the address alone, so providers asking for the same address share one proxy
 * even across different meta files.
 */
using PritaNor.Blaise.Alien.Shared;

namespace PritaNor.Blaise.Alien.Caching
{
    class WcfServiceClientProxyProvider : IWcfServiceClientProxyProvider
    {
        private string _metaFileName;

        public WcfServiceClientProxyProvider(string metafileName)
        {
            _metaFileName = metafileName;
        }

        #region IWcfServiceClientProxyProvider Members

        public IWcfServiceClientProxy GetServiceClientProxy(string address)
        {
            return AlienProxyFactoryCache.Instance.GetServiceClientProxy(address, _metaFileName);
        }

        #endregion
    }
}
