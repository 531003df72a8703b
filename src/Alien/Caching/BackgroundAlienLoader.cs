/*
 * Warms the shared cache on a BackgroundWorker thread: RunAsync asks AlienProxyFactoryCache for
 * the proxy of the given address, so a later request finds the loader and proxy already built.
 */
using PritaNor.Blaise.Alien.Shared;
using System.ComponentModel;

namespace PritaNor.Blaise.Alien.Caching
{
    internal class BackgroundAlienLoader 
    {
        private BackgroundWorker _worker;
        private string _address;
        private string _metaFileName;

        internal BackgroundAlienLoader(string address, string metaFileName)
        {
            _address = address;
            _metaFileName = metaFileName;

            _worker = new BackgroundWorker() { WorkerReportsProgress=false, WorkerSupportsCancellation=false };
            _worker.DoWork += new DoWorkEventHandler(_worker_DoWork);            
        }

        void _worker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // Any exception is discarded, so a failed warm-up is silent to the caller.
                AlienProxyFactoryCache.Instance.GetServiceClientProxy(_address, _metaFileName);
            }
            catch {}
        }

        public void RunAsync()
        {
            // Calling this again while the earlier run is still busy makes BackgroundWorker throw
            // InvalidOperationException.
            _worker.RunWorkerAsync();
        }
    }
}
