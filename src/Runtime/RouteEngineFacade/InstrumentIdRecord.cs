/*
 * Plain data holder that groups an instrument id with a route data record, a server park, a
 * finished flag and caller-supplied state.
 */
using PritaNor.Blaise.Runtime.Routing;

namespace PritaNor.Blaise.Runtime.RouteEngineFacade
{
    internal class InstrumentIdRecord
    {
        public string InstrumentId { get; set; }
        public IRouteDataRecord DataRecord { get; set; }
        public string ServerPark { get; set; }
        public bool IsFinished { get; set; }
        public object UserState { get; set; }
    }
}
