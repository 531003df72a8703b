/*
 * Pairs an ICatiDataService proxy with a fallback flag and a CatiServerVersion value; it holds
 * state only, with no logic.
 */
using PritaNor.Blaise.Runtime.Cati.ClientProxy;
using PritaNor.Blaise.Runtime.Cati.IServiceContract;

namespace PritaNor.Blaise.Runtime.DataEntry.BusinessLogic
{
    internal class CatiInfo
    {
        public ICatiDataService Proxy { get;  set; }

        public bool UseFallBack { get;  set; }

        public CatiServerVersion Version { get;  set; }
    }
}
