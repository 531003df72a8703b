/*
 * Second layer of the versioned service: it adds SessionInfo2 calls that forward to a new
 * SessionLogic per call, without the base class's tracing and rethrow wrapping, and reports
 * version data built from the overridable CurrentYear and CurrentMonth.
 */
using System;
using PritaNor.Blaise.Runtime.DataContract.Session;
using PritaNor.Blaise.Runtime.DataContract.Common.State;
using PritaNor.Blaise.Runtime.Session.IServiceContract;

namespace PritaNor.Blaise.Runtime.Session.ServiceContract
{
    public class SessionServiceJune2015 : SessionServiceMarch2013, ISessionServiceJune2015
    {
        public void UpdateInfo2(SessionInfo2 session)
        {
            CreateLogic().Update(session);
        }

        public SessionInfo2 GetInfoById2(Guid sessionId)
        {
            // With a null instrument id the lookup goes by session id alone, unlike GetInfoById3
            // in SessionService.
            return CreateLogic().GetInfoById2(sessionId, null);
        }

        public SessionInfo2 GetInfoByKeyValue2(string instrumentId, string primaryKeyValue)
        {
            return CreateLogic().GetInfoByKeyValue2(instrumentId, primaryKeyValue);
        }

        public void CloseSession2(Guid sessionId, SessionStatus status)
        {
            // Same logic call as CloseSession3, but with a null instrument id.
            CreateLogic().CloseSession(sessionId, status, null);
        }

        public void Save2(SessionInfo2 session)
        {
            CreateLogic().Save(session);
        }

        public SessionInfo2[] GetAll2(string instrumentId)
        {
            return CreateLogic().GetAll2(instrumentId);
        }

        protected virtual int CurrentMonth => 6;

        protected virtual int CurrentYear => 2015;

        public VersionResponse GetVersionResponse()
        {
            // The current version comes from the virtual properties, so a November2015 instance
            // reports 11/2015 and a SessionService reports 3/2016; the minimum is fixed at 3/2013.
            return new VersionResponse
                   {
                       CurrentVersion = new VersionInfo { Month = CurrentMonth, Year = CurrentYear },
                       MinimumVersion = new VersionInfo { Month = 3, Year = 2013 }
                   };
        }
    }
}
