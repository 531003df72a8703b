/*
 * The contract for the proxy cache: fetch a proxy by address and meta file, drop one by its
 * generated proxy file name, and hold an expiration time.
 */
using System;
using PritaNor.Blaise.Alien.Shared;

namespace PritaNor.Blaise.Alien.Caching
{
    public interface IAlienProxyCache
    {
        IWcfServiceClientProxy GetServiceClientProxy(string address, string metaFileName);

        void UnloadProxy(string proxyfilename, string metafilename);

        TimeSpan ExpirationTime
        {
            get;
            set;
        }
    }
}
