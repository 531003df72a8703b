/*
 * A process-wide cache that keeps one AlienLoader per address, so every caller asking for the same
 * address shares one proxy and one AppDomain. The key is the address with '/' and ':' replaced by
 * '_'. Entries stay until UnloadProxy maps a generated proxy file name back to that key, removes
 * the loader and disposes it. All access to the dictionary goes through _syncRoot.
 */
using System;
using System.Collections.Generic;
using PritaNor.Blaise.Alien.Shared;

namespace PritaNor.Blaise.Alien.Caching
{
    internal class AlienProxyFactoryCache : IAlienProxyCache
    {
        private object _syncRoot;
        private Dictionary<string, AlienLoader > _proxyFactoryCache;
        private TimeSpan _expirationTime;

        private AlienProxyFactoryCache()
        {
            _syncRoot = new object();
            _proxyFactoryCache = new Dictionary<string, AlienLoader>();
            // One hour by default; in this code it is only stored and returned through
            // ExpirationTime.
            _expirationTime = new TimeSpan(1, 0, 0);
        }

        #region Static

        private static AlienProxyFactoryCache _instance = new AlienProxyFactoryCache();

        public static IAlienProxyCache Instance
        {
            get { return _instance; }
        }

        #endregion


        public IWcfServiceClientProxy GetServiceClientProxy(string address, string metaFileName)
        {
            string key = AlienProxyHelper.ReplaceUnwantedFileChars(address);
            AlienLoader result = null;
            // All lookups run inside the lock; the inner one stops a duplicate Add, which
            // would throw.
            lock (_syncRoot)
            {
                if (!_proxyFactoryCache.TryGetValue(key, out result))
                {
                    if (!_proxyFactoryCache.TryGetValue(key, out result))
                    {
                        result = new AlienLoader(address, metaFileName);
                        _proxyFactoryCache.Add(key, result);
                    }
                }
            }
            // The proxy is read outside the cache lock; AlienLoader guards its own lazy creation.
            return result.ServiceClientProxy;
        }

        public void UnloadProxy(string proxyfilename, string metafilename)
        {
            // For Orders_http___host_8080_svc.dll with meta file Orders.xml this yields
            // http___host_8080_svc, the same key GetServiceClientProxy stored. A name without the
            // meta prefix yields an empty string, and nothing is removed.
            string filename = AlienProxyHelper.ExtractAddressPart(proxyfilename, metafilename);
            if (!string.IsNullOrEmpty(filename))
            {
                // The removed loader is disposed, which unloads its AppDomain.
                AlienLoader loader;
                lock (_syncRoot)
                {
                    if (_proxyFactoryCache.TryGetValue(filename, out loader))
                    {
                        _proxyFactoryCache.Remove(filename);
                        loader.Dispose();
                    }
                }
            }
        }

        public TimeSpan ExpirationTime
        {
            get { return _expirationTime; }
            set { _expirationTime = value; }
        }
    }
}
