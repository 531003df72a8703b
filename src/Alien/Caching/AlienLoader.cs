/*
 * Pairs one address with its own AppDomain, created as soon as the loader is built, and hands out
 * a single service client proxy for it. The proxy is built on first request from the address, the
 * meta file name and that domain. Dispose unloads the domain.
 */
using System;
using PritaNor.Blaise.Alien.Shared;

namespace PritaNor.Blaise.Alien.Caching
{
    internal class AlienLoader : IDisposable
    {
        private string _address;
        private string _metaFileName;
        private object _sync;
        private WcfServiceClientProxy _serviceClientProxy;
        private AppDomain _appDomain;
        private bool _disposed = false;

        internal AlienLoader(string address, string metaFileName)
        {
            _address = address;
            _metaFileName = metaFileName;
            _sync = new object();
            _appDomain = AppDomain.CreateDomain(address);
        }

        public IWcfServiceClientProxy ServiceClientProxy
        {
            get 
            {
                // Double-checked: the unlocked test skips the lock once the proxy exists, and the
                // locked test stops two first callers from each building one.
                if (_serviceClientProxy == null)
                {
                    lock (_sync)
                    {
                        if (_serviceClientProxy == null)
                        {
                            _serviceClientProxy = new WcfServiceClientProxy(_address, _metaFileName, _appDomain);
                        }
                    }
                }
                return _serviceClientProxy; 
            }
        }

        #region IDisposable Members

        public void Dispose()
        {
            if (!_disposed)
            {
                try
                {
                    // Unload failures are swallowed and _disposed is still set, so a second
                    // Dispose does nothing.
                    AppDomain.Unload(_appDomain);
                }
                catch { }
                _disposed = true;
            }
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
