/*
 * Holds the address, the AppDomain of its loader and the path of the proxy assembly file for one
 * service; that file sits in the same directory as the meta file.
 */
using System;
using System.IO;
using PritaNor.Blaise.Alien.Shared;

namespace PritaNor.Blaise.Alien.Caching
{
    internal partial class WcfServiceClientProxy : IWcfServiceClientProxy
    {
        private string _proxyFileName;
        private string _address;
        private AppDomain _appDomain;

        internal WcfServiceClientProxy(string address, string metaFileName, AppDomain appdomain)
        {
            string path = Path.GetDirectoryName(metaFileName);
            string metaName = Path.GetFileName(metaFileName);
            _address = address;
            _proxyFileName = Path.Combine(path, AlienProxyHelper.GetLocalProxyFileName(address, metaName));
            _appDomain = appdomain;
        }

        #region IWcfServiceClientProxy Members

        public string ProxyFileName
        {
            get { return _proxyFileName; }
        }

        #endregion
    }
}
