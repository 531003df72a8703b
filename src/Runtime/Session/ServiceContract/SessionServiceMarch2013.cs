/*
 * Base of the versioned session service: each public operation asks CreateLogic for a fresh
 * SessionLogic, forwards its arguments, and wraps the call with BlaiseSessionTrace messages and a
 * Stopwatch timing. On any exception it passes a description of the call and its arguments to
 * TraceExceptionInformation and rethrows with a bare throw, so callers still get the original
 * exception and stack trace. Derived version classes reuse CreateLogic, so overriding it changes
 * the logic used by every layer. Flush is the one static operation and the one that does not
 * rethrow.
 */
using System;
using System.Diagnostics;
using PritaNor.Blaise.Runtime.DataContract.Session;
using PritaNor.Blaise.Runtime.Session.BusinessLogic;
using PritaNor.Blaise.Runtime.Session.IServiceContract;

namespace PritaNor.Blaise.Runtime.Session.ServiceContract
{
    public class SessionServiceMarch2013 : ISessionServiceMarch2013
    {
        /// <summary>
        /// Virtual so a derived class can supply another SessionLogic; it is called once per
        /// operation, so no logic instance is shared between calls.
        /// </summary>
        public virtual SessionLogic CreateLogic()
        {
            return new SessionLogic();
        }

        public Guid AddSession(string instrumentName, string primaryKeyValue)
        {
            try
            {
                BlaiseSessionTrace.TraceInformation("AddSession for survey {0}", instrumentName);
                // Started after the first trace, so the logged time covers only the logic call.
                var stopWatch = Stopwatch.StartNew();

                Guid result;
                result = CreateLogic().AddSession(instrumentName, primaryKeyValue);

                stopWatch.Stop();
                // Elapsed is a TimeSpan, written inside the brackets, for example
                // [00:00:00.0123456].
                BlaiseSessionTrace.TraceInformation("AddSession took [{0}]", stopWatch.Elapsed);
                return result;
            }
            catch (Exception ex)
            {
                // Interpolation puts the arguments into the label, e.g. AddSession(survey,key); a
                // null primaryKeyValue shows as empty text.
                TraceExceptionInformation($"SessionService.AddSession({instrumentName},{primaryKeyValue})", ex);
                // A bare throw rethrows the same exception object and keeps its original stack
                // trace; throw ex would reset it.
                throw;
            }
        }

        public void Remove(Guid sessionId)
        {
            try
            {
                BlaiseSessionTrace.TraceInformation("Remove for sessionId {0}", sessionId.ToString());
                var stopWatch = Stopwatch.StartNew();

                // Passes a null instrument id, the same call SessionService.Remove2 makes with one
                // supplied.
                CreateLogic().Remove(sessionId, null);

                stopWatch.Stop();
                BlaiseSessionTrace.TraceInformation("Remove took [{0}]", stopWatch.Elapsed);
            }
            catch (Exception ex)
            {
                TraceExceptionInformation($"SessionService.Remove({sessionId})", ex);
                throw;
            }
        }

        public void RemoveInstrument(string instrumentName)
        {
            try
            {
                BlaiseSessionTrace.TraceInformation("RemoveInstrument for survey {0}", instrumentName);
                var stopWatch = Stopwatch.StartNew();

                CreateLogic().RemoveInstrument(instrumentName);

                stopWatch.Stop();
                BlaiseSessionTrace.TraceInformation("RemoveInstrument took [{0}]", stopWatch.Elapsed);
            }
            catch (Exception ex)
            {
                TraceExceptionInformation($"SessionService.RemoveInstrument({instrumentName})", ex);
                throw;
            }
        }

        public void UpdateInfo(SessionInfo session)
        {
            try
            {
                // UpdateInfo has no start trace or timing; only failures are traced.
                CreateLogic().Update(session);
            }
            catch (Exception ex)
            {
                // The session may be null here, so its Id is read only after a check; otherwise
                // the handler itself would throw.
                if (session != null)
                {
                    TraceExceptionInformation($"SessionService.UpdateInfo({session.Id})", ex);
                }
                else
                {
                    TraceExceptionInformation("SessionService.UpdateInfo(null)", ex);
                }

                throw;
            }
        }

        public SessionInfo GetInfoById(Guid sessionId)
        {
            try
            {
                BlaiseSessionTrace.TraceInformation("GetInfoById for sessionId {0}", sessionId.ToString());
                var stopWatch = Stopwatch.StartNew();

                // Returns SessionInfo, whereas GetInfoById2 in June2015 calls the logic's
                // GetInfoById2 to get SessionInfo2.
                var result = CreateLogic().GetInfoById(sessionId, null);

                stopWatch.Stop();
                BlaiseSessionTrace.TraceInformation("GetInfoById took [{0}]", stopWatch.Elapsed);
                return result;
            }
            catch (Exception ex)
            {
                TraceExceptionInformation($"SessionService.GetInfoById({sessionId})", ex);
                throw;
            }
        }

        public SessionInfo GetInfoByKeyValue(string instrumentName, string primaryKeyValue)
        {
            try
            {
                BlaiseSessionTrace.TraceInformation("GetInfoByKeyValue for survey {0} with primarykeyvalue {1}",
                                                    instrumentName, primaryKeyValue);
                var stopWatch = Stopwatch.StartNew();
                var result = CreateLogic().GetInfoByKeyValue(instrumentName, primaryKeyValue);
                
                stopWatch.Stop();
                // A null result means no session matched; the message then reads "not found"
                // instead of dereferencing Id.
                BlaiseSessionTrace.TraceInformation("GetInfoByKeyValue result: {0} took [{1}]",
                                                    result == null ? "not found" : result.Id.ToString(), stopWatch.Elapsed);
                return result;
            }
            catch (Exception ex)
            {
                TraceExceptionInformation(string.Format("SessionService.GetInfoByKeyValue({0}, {1})", instrumentName, primaryKeyValue), ex);
                throw;
            }
            
        }

        public Guid UpdateByKeyValue(string instrumentName, Guid sessionId, string primaryKeyValue)
        {
            try
            {
                BlaiseSessionTrace.TraceInformation("UpdateByKeyValue for survey {0} with sessionid {1} and primarykeyvalue {2}",
                                                    instrumentName, sessionId.ToString(), primaryKeyValue);
                var stopWatch = Stopwatch.StartNew();

                // The logic returns a nullable Guid.
                var result = CreateLogic().UpdateByKeyValue(instrumentName, sessionId, primaryKeyValue);

                stopWatch.Stop();
                BlaiseSessionTrace.TraceInformation("UpdateByKeyValue took [{0}]", stopWatch.Elapsed);
                // No match maps to Guid.Empty, so callers test for the empty Guid rather than
                // null.
                if (result == null)
                {
                    return Guid.Empty;
                }

                return result.Value;
            }
            catch (Exception ex)
            {
                TraceExceptionInformation($"SessionService.UpdateByKeyValue({instrumentName}, {sessionId}, {primaryKeyValue})", ex);
                throw;
            }
        }

        public void CloseSession(Guid sessionId)
        {
            try
            {
                BlaiseSessionTrace.TraceInformation("CloseSession for sessionid {0}", sessionId.ToString());
                var stopWatch = Stopwatch.StartNew();

                // Closing through this version always marks the session Suspended; the newer
                // CloseSession2 and CloseSession3 take the status from the caller.
                CreateLogic().CloseSession(sessionId, SessionStatus.Suspended, null);

                stopWatch.Stop();
                BlaiseSessionTrace.TraceInformation("CloseSession took [{0}]", stopWatch.Elapsed);
            }
            catch (Exception ex)
            {
                TraceExceptionInformation($"SessionService.CloseSession({sessionId})", ex);
                throw;
            }
        }

        public void Save(SessionInfo session)
        {
            try
            {
                // A null session fails here with a NullReferenceException before the logic call,
                // and the catch then records it under "SessionService.Save(null)".
                BlaiseSessionTrace.TraceInformation("Save for survey {0} with sessionid {1}",
                                                    session.InstrumentName, session.Id.ToString());
                var stopWatch = Stopwatch.StartNew();

                CreateLogic().Save(session);

                stopWatch.Stop();
                BlaiseSessionTrace.TraceInformation("Save took [{0}]", stopWatch.Elapsed);
            }
            catch (Exception ex)
            {
                if (session != null)
                {
                    TraceExceptionInformation($"SessionService.Save({session.Id})", ex);
                }
                else
                {
                    TraceExceptionInformation("SessionService.Save(null)", ex);
                }

                throw;
            }
        }

        public SessionInfo[] GetAll(string instrumentId)
        {
            try
            {
                BlaiseSessionTrace.TraceInformation("GetAll for instrumentId {0}", instrumentId);
                var stopWatch = Stopwatch.StartNew();

                // Returns SessionInfo items; GetAll2 in June2015 returns SessionInfo2 for the same
                // instrument id.
                var result = CreateLogic().GetAll(instrumentId);

                stopWatch.Stop();
                BlaiseSessionTrace.TraceInformation("GetAll took [{0}]", stopWatch.Elapsed);
                return result;
            }
            catch (Exception ex)
            {
                TraceExceptionInformation($"SessionService.GetAll({instrumentId})", ex);
                throw;
            }
        }

        /// <summary>
        /// Receives a label of the failed call with its arguments, e.g.
        /// "SessionService.Remove(&lt;id&gt;)", together with the exception.
        /// </summary>
        public static void TraceExceptionInformation(string method, Exception exception)
        {
        }

        /// <summary>
        /// Static, so it needs no instance; it forwards to the static SessionLogic.Flush, which the
        /// trace message names the session data cache.
        /// </summary>
        public static void Flush()
        {
            try
            {
                BlaiseSessionTrace.TraceInformation("Flush SessionDataCache");
                SessionLogic.Flush();
            }
            catch (Exception ex)
            {
                // No rethrow here: a failed flush is only traced, and the caller sees no
                // exception.
                TraceExceptionInformation("Flush SessionDataCache", ex);
            }
        }
    }
}
