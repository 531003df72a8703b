/*
 * Audit trail operations are exposed through a three-level class chain, where each level adds
 * methods for a newer service interface and inherits the older ones. Every instance method creates
 * its own AuditTrailLogic, makes one call on it and drops it, so calls share no object through
 * these classes; only the static Flush reaches AuditTrailLogic without an instance. What a failure
 * does depends on the method: adding events and deleting by instrument or session rethrow, queries
 * return an empty array, and SpecifyKeyValue and DeleteAll drop the error silently. The 201606
 * methods make the same AuditTrailLogic calls as their unsuffixed counterparts, with the same
 * error handling.
 */
using System;
using System.Diagnostics;
using PritaNor.Blaise.Runtime.AuditTrail.BusinessLogic;
using PritaNor.Blaise.Runtime.AuditTrail.IServiceContract;
using PritaNor.Blaise.Runtime.DataContract.AuditTrail;

namespace PritaNor.Blaise.Runtime.AuditTrail.ServiceContract
{
    /// <summary>
    /// Each call builds a fresh AuditTrailLogic and discards it, so no state is kept between calls
    /// on this class. AddEvents passes its exceptions to the caller; query methods swallow them and
    /// return an empty array, so callers cannot tell "no data" from a failure.
    /// </summary>
    public class AuditTrailServiceDecember : IAuditTrailServiceDecember
    {
        public void AddEvents(EventInfoCollection events)
        {
            // The catch only rethrows with throw;, which keeps the original stack trace, so a
            // failure in the constructor or in AddEvents reaches the caller unchanged, as if there
            // were no try block.
            try
            {
                var auditTrailLogic = new AuditTrailLogic();
                auditTrailLogic.AddEvents(events);
            }
            catch (Exception)
            { throw; }
        }

        public EventInfo[] GetSessionEvents(Guid instrumentId, Guid sessionId, Condition filter)
        {
            try
            {
                var auditTrailLogic = new AuditTrailLogic();
                return auditTrailLogic.GetSessionEvents(instrumentId, sessionId, filter);
            }
            catch (Exception)
            {
                // A failure gives a zero-length array rather than null, so callers can loop over
                // the result without a null check.
                return new EventInfo[0];
            }
        }

        public Guid[] GetSessionIds(Guid instrumentId, Condition filter)
        {
            try
            {
                var auditTrailLogic = new AuditTrailLogic();
                return auditTrailLogic.GetSessionIds(instrumentId, filter);
            }
            catch (Exception)
            {
                return new Guid[0];
            }
        }
    }

    /// <summary>
    /// Adds delete operations on top of the December contract; their errors are passed to the
    /// caller.
    /// </summary>
    public class AuditTrailServiceMarch : AuditTrailServiceDecember, IAuditTrailServiceMarch2014
    {
        public void DeleteSessionEvents(Guid instrumentID, Guid sessionID)
        {
            try
            {
                var auditTrailLogic = new AuditTrailLogic();
                auditTrailLogic.DeleteSessionEvents(instrumentID, sessionID);
            }
            catch (Exception)
            { throw; }
        }

        /// <summary>
        /// A missing condition is passed on as null; what a null condition selects is decided
        /// inside AuditTrailLogic.DeleteEvents.
        /// </summary>
        public void DeleteEvents(Guid instrumentID, Condition condition = null)
        {
            try
            {
                var auditTrailLogic = new AuditTrailLogic();
                auditTrailLogic.DeleteEvents(instrumentID, condition);
            }
            catch (Exception)
            { throw; }
        }
    }

    /// <summary>
    /// Implements the two interfaces named here and inherits the December and March members, so one
    /// instance answers all four interfaces declared on these classes.
    /// </summary>
    public class AuditTrailService : AuditTrailServiceMarch, IAuditTrailService, IAuditTrailService201406
    {
        #region Implementation of IAuditTrailService

        /// <summary>
        /// There is no return value and the catch is empty, so a failed call returns normally,
        /// exactly like a successful one.
        /// </summary>
        public void SpecifyKeyValue(Guid instrumentID, Guid sessionID, string keyValue)
        {
            try
            {
                var auditTrailLogic = new AuditTrailLogic();
                auditTrailLogic.SpecifyKeyValue(instrumentID, sessionID, keyValue);
            }
            catch (Exception)
            { }
        }

        public Guid[] GetSessionIdsByKeyValue(Guid instrumentId, string keyValue)
        {
            try
            {
                var auditTrailLogic = new AuditTrailLogic();
                return auditTrailLogic.GetSessionIdsByKeyValue(instrumentId, keyValue);
            }
            catch (Exception)
            {
                // For example, an error while looking up a key value returns Guid[0], the same
                // result as a key value that matches no session.
                return new Guid[0];
            }
        }

        /// <summary>
        /// The failure is dropped with no trace output, so a caller cannot tell whether anything
        /// was removed.
        /// </summary>
        public void DeleteAll()
        {
            try
            {
                var auditTrailLogic = new AuditTrailLogic();
                auditTrailLogic.DeleteAll();
            }
            catch (Exception)
            {}
        }

        public string[] GetKeyValues(Guid instrumentID)
        {
            try
            {
                var auditTrailLogic = new AuditTrailLogic();
                return auditTrailLogic.GetKeyValues(instrumentID);
            }
            catch (Exception)
            {
                return new string[0];
            }
        }

        #endregion

        /// <summary>
        /// Static, unlike the rest: it creates no AuditTrailLogic and calls the static
        /// AuditTrailLogic.Flush. It reports its failure only via Trace.TraceError with just the
        /// exception message; the caller is still never told.
        /// </summary>
        public static void Flush()
        {
            try
            {
                AuditTrailLogic.Flush();
            }
            catch (Exception exception)
            {
                // Only exception.Message is written; the exception type, stack trace and inner
                // exceptions are not.
                Trace.TraceError("Flush AuditTrail Buffer failed: {0}", exception.Message);
            }
        }

        /// <summary>
        /// Same call and rethrow as the inherited AddEvents; changing one without the other makes
        /// the two contract versions behave differently.
        /// </summary>
        public void AddEvents201606(EventInfoCollection events)
        {
            try
            {
                var auditTrailLogic = new AuditTrailLogic();
                auditTrailLogic.AddEvents(events);
            }
            catch (Exception)
            { throw; }
        }

        /// <summary>
        /// Mirrors DeleteSessionEvents and rethrows likewise.
        /// </summary>
        public void DeleteSessionEvents201606(Guid instrumentID, Guid sessionID)
        {
            try
            {
                var auditTrailLogic = new AuditTrailLogic();
                auditTrailLogic.DeleteSessionEvents(instrumentID, sessionID);
            }
            catch (Exception)
            { throw; }
        }

        public void DeleteEvents201606(Guid instrumentID, Condition condition = null)
        {
            try
            {
                var auditTrailLogic = new AuditTrailLogic();
                auditTrailLogic.DeleteEvents(instrumentID, condition);
            }
            catch (Exception)
            { throw; }
        }

        /// <summary>
        /// Swallows errors like SpecifyKeyValue, unlike the add and delete 201606 methods above it,
        /// which rethrow.
        /// </summary>
        public void SpecifyKeyValue201606(Guid instrumentID, Guid sessionID, string keyValue)
        {
            try
            {
                var auditTrailLogic = new AuditTrailLogic();
                auditTrailLogic.SpecifyKeyValue(instrumentID, sessionID, keyValue);
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// Mirrors DeleteAll, including the silent catch.
        /// </summary>
        public void DeleteAll201606()
        {
            try
            {
                var auditTrailLogic = new AuditTrailLogic();
                auditTrailLogic.DeleteAll();
            }
            catch (Exception)
            {}
        }
    }
}
