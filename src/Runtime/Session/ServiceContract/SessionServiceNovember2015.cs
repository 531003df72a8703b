/*
 * Third layer: it reports month 11 while keeping year 2015 from June2015, and adds GetSessions,
 * which forwards the instrument id, key value and result limit to fresh logic.
 */
using PritaNor.Blaise.Runtime.DataContract.Session;
using PritaNor.Blaise.Runtime.Session.IServiceContract;

namespace PritaNor.Blaise.Runtime.Session.ServiceContract
{
    public class SessionServiceNovember2015 : SessionServiceJune2015, ISessionServiceNovember2015
    {
        protected override int CurrentMonth => 11;

        public SessionInfo2[] GetSessions(string instrumentId, string primaryKeyValue, int maxResults)
        {
            return CreateLogic().GetSessions(instrumentId, primaryKeyValue, maxResults);
        }
    }
}
