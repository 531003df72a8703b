/*
 * A public entry point that exposes the singleton proxy cache and builds providers bound to one
 * meta file name, both backed by AlienProxyFactoryCache.
 */
using PritaNor.Blaise.Alien.Shared;

namespace PritaNor.Blaise.Alien.Caching
{
    public static class CacheContext
    {
        public static IAlienProxyCache AlienProxyCache
        {
            get { return AlienProxyFactoryCache.Instance; }
        }

        public static IWcfServiceClientProxyProvider CreateProvider(string metafileName)
        {
            return new WcfServiceClientProxyProvider(metafileName);
        }
    }
}
