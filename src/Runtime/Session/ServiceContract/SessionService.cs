/*
 * Newest class in the chain March2013, June2015, November2015 and then this one, adding calls that
 * take an instrument id. Each call builds fresh logic through the inherited CreateLogic and
 * forwards its arguments unchanged.
 */
using System;
using PritaNor.Blaise.Runtime.DataContract.Session;
using PritaNor.Blaise.Runtime.Session.IServiceContract;

namespace PritaNor.Blaise.Runtime.Session.ServiceContract
{
    public class SessionService : SessionServiceNovember2015, ISessionService
    {
        public SessionInfo2 GetInfoById3(Guid sessionId, string instrumentId)
        {
            return CreateLogic().GetInfoById2(sessionId, instrumentId);
        }
    
        public void Remove2(Guid sessionId, string instrumentId)
        {
            CreateLogic().Remove(sessionId, instrumentId);
        }

        public void CloseSession3(Guid sessionId, SessionStatus status, string instrumentId)
        {
            CreateLogic().CloseSession(sessionId, status, instrumentId);
        }

        /// <summary>
        /// Overriding both year and month makes GetVersionResponse report 3/2016 as current, while
        /// the minimum stays 3/2013.
        /// </summary>
        protected override int CurrentYear => 2016;

        protected override int CurrentMonth => 3;

        public void Copy(string newDataInterfaceFileName, string instrumentId)
        {
            CreateLogic().Copy(newDataInterfaceFileName, instrumentId);
        }
    }
}
