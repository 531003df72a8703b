/*
 * Pairs an IDataService proxy with a fallback flag and a DataServerVersion value; it holds state
 * only, with no logic.
 */
using PritaNor.Blaise.Runtime.Data.ClientProxy;
using PritaNor.Blaise.Runtime.Data.IServiceContract;

namespace PritaNor.Blaise.Runtime.DataEntry.BusinessLogic
{
    internal class DataInfo
    {
        public IDataService Proxy { get; set; }

        public bool UseFallBack { get; set; }

        public DataServerVersion Version { get; set; }
    }
}
