/*
 * Forwards audit trail operations to a remote service over WCF. The constructor hands the binding
 * and endpoint address to ClientBase, which builds the Channel that every method calls. The class
 * implements four contract interfaces, but all calls go through the one channel typed as
 * IAuditTrailService, so each interface member must be reachable on it. No method adds logic,
 * checks arguments or catches exceptions, so service and communication faults reach the caller
 * unchanged.
 */
using System;
using System.ServiceModel;
using PritaNor.Blaise.Runtime.AuditTrail.IServiceContract;

using PritaNor.Blaise.Runtime.DataContract.AuditTrail;
using PritaNor.Blaise.Security.ClientHelper;
using PritaNor.Blaise.Constants;

namespace PritaNor.Blaise.Runtime.AuditTrail.ClientProxy
{
    /// <summary>
    /// Class wrapping the automatically generated service proxy for communication with the audit trail service 
    /// </summary>
    public class AuditTrailServiceClient : ClientBase<IAuditTrailService>, IAuditTrailService, IAuditTrailService201406, IAuditTrailServiceMarch2014, IAuditTrailServiceDecember
    {
        #region Constructor

        /// <summary>
        /// Constructor of class AuditTrailServiceClient
        /// </summary>
        public AuditTrailServiceClient(
            System.ServiceModel.Channels.Binding binding,
            EndpointAddress remoteAddress
            ) 
        : base (binding, remoteAddress)
        {
        }

        #endregion


        #region IAuditTrailServiceDecember Members

        /// <summary>
        /// Sends the whole collection in one call; any splitting or validation is left to the
        /// service.
        /// </summary>
        public void AddEvents(EventInfoCollection events)
        {
            this.Channel.AddEvents(events);
        }
        /// <summary>
        /// The filter is passed through, so the service decides which events match, and its array
        /// is returned as received.
        /// </summary>
        public EventInfo[] GetSessionEvents(System.Guid instrumentId, System.Guid sessionId, Condition filter)
        {
            return this.Channel.GetSessionEvents(instrumentId, sessionId, filter);
        }
        public Guid[] GetSessionIds(System.Guid instrumentId, Condition filter)
        {
            return this.Channel.GetSessionIds(instrumentId, filter);
        }

        #endregion

        #region IAuditTrailServiceMarch2014 Members

        /// <summary>
        /// The session is identified by the instrument and session pair, both passed unchanged.
        /// </summary>
        public void DeleteSessionEvents(Guid instrumentID, Guid sessionID)
        {
            this.Channel.DeleteSessionEvents(instrumentID, sessionID);
        }
        /// <summary>
        /// When the caller omits condition, null is sent as is, and the service decides what null
        /// selects.
        /// </summary>
        public void DeleteEvents(Guid instrumentID, Condition condition = null)
        {
            this.Channel.DeleteEvents(instrumentID, condition);
        }

        #endregion

        #region IAuditTrailService201406 Members

        /// <summary>
        /// Associates keyValue with one session; GetSessionIdsByKeyValue below looks sessions up by
        /// that value.
        /// </summary>
        public void SpecifyKeyValue(System.Guid instrumentID, System.Guid sessionID, string keyValue)
        {
            this.Channel.SpecifyKeyValue(instrumentID, sessionID, keyValue);
        }
        public Guid[] GetSessionIdsByKeyValue(System.Guid instrumentID, string keyValue)
        {
            return this.Channel.GetSessionIdsByKeyValue(instrumentID, keyValue);
        }

        /// <summary>
        /// Takes no instrument or session arguments, so nothing on the client side narrows the
        /// call.
        /// </summary>
        public void DeleteAll()
        {
            this.Channel.DeleteAll();
        }

        public string[] GetKeyValues(System.Guid instrumentID)
        {
            return this.Channel.GetKeyValues(instrumentID);
        }
        #endregion

        #region IAuditTrailService Members

        /// <summary>
        /// The 201606-suffixed members take the same parameters as the unsuffixed ones, but each
        /// calls its own distinct channel operation rather than the unsuffixed one.
        /// </summary>
        public void AddEvents201606(EventInfoCollection events)
        {
            this.Channel.AddEvents201606(events);
        }

        public void DeleteSessionEvents201606(Guid instrumentID, Guid sessionID)
        {
            this.Channel.DeleteSessionEvents201606(instrumentID, sessionID);
        }

        /// <summary>
        /// As with DeleteEvents, an omitted condition is sent as null, unchanged.
        /// </summary>
        public void DeleteEvents201606(Guid instrumentID, Condition condition = null)
        {
            this.Channel.DeleteEvents201606(instrumentID, condition);
        }

        public void SpecifyKeyValue201606(System.Guid instrumentID, System.Guid sessionID, string keyValue)
        {
            this.Channel.SpecifyKeyValue201606(instrumentID, sessionID, keyValue);
        }

        /// <summary>
        /// Like DeleteAll, it carries no arguments that could narrow the deletion.
        /// </summary>
        public void DeleteAll201606()
        {
            this.Channel.DeleteAll201606();
        }

        #endregion
    }
}
