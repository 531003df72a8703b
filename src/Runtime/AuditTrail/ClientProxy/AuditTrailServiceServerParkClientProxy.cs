namespace PritaNor.Blaise.Runtime.AuditTrail.ClientProxy
{
    using System;
    using System.ServiceModel;
    using System.ServiceModel.Channels;
    using PritaNor.Blaise.Constants;
    using PritaNor.Blaise.Runtime.AuditTrail.IServiceContract;
    using PritaNor.Blaise.Runtime.DataContract.AuditTrail;
    using PritaNor.Blaise.Security;
    using PritaNor.Blaise.Security.ClientHelper;
    using PritaNor.Blaise.Security.ClientProxy;
    using PritaNor.Blaise.Shared.ServiceModelEx;

    /// <summary>
    /// The client proxy for the serverpark Audit trail service, use this class to interaction with the auditservice.
    /// </summary>
    public partial class AuditTrailServiceServerParkClientProxy : ServerParkTokenClientProxy,
        IAuditTrailService,
        IAuditTrailService201406,
        IAuditTrailServiceMarch2014,
        IAuditTrailServiceDecember
    {
        #region Constructors

        /// <summary>
        /// The server park name and the "AUDITTRAIL" service name are used to find the service,
        /// instead of a fixed server name and port as in the direct proxy.
        /// </summary>
        public AuditTrailServiceServerParkClientProxy(string serverPark, BlaiseTokens currentTokens)
            : base(serverPark, "AUDITTRAIL", ServiceNames.AuditTrailAddress, true, currentTokens, false) 
        {
        }

        #endregion //Constructors

        /// <summary>
        /// This must return the same port kind as AuditTrailServiceClientProxy, or the server park
        /// path would ask for a different service configuration than the direct path.
        /// </summary>
        public override ServicePortKind ServiceConfigurationPortKind()
        {
            return ServicePortKind.External;
        }

        /// <summary>
        /// Create the WCF desired client proxy object instance.
        /// </summary>
        /// <returns>Returns the strong type client proxy object for AuditTrailServiceClient.</returns>
        internal AuditTrailServiceClient CreateProxy()
        {
            // As in the direct proxy, binding and endpoint come from the base class, which here is
            // aimed at the server park.
            var binding = this.CreateBinding();
            var endpoint = this.CreateEndpoint();
            var client = new AuditTrailServiceClient(binding, endpoint);

            // The behaviour is given this proxy, so its server park tokens are attached to every
            // message this client sends.
            var behavior = new BlaiseClientEndpointBehavior(this);
            client.Endpoint.Behaviors.Add(behavior);

            return client;
        }

        /// <summary>
        /// Add event to audit trail
        /// </summary>
        /// <param name="events">events to add</param>
        public void AddEvents(EventInfoCollection events)
        {
            // All calls in this class go through Using with RefreshTokenAction, so the park's
            // tokens are refreshed after each call, just as on a direct server.
            ClientCommunicationAction.Using<AuditTrailServiceClient>(CreateProxy(),
                client => client.AddEvents(events), RefreshTokenAction());
        }

        /// <summary>
        /// Gets session events 
        /// </summary>
        /// <param name="instrumentId">instrument containing filter</param>
        /// <param name="sessionId">session id</param>
        /// <param name="filter">filter</param>
        /// <returns>list of events</returns>
        public EventInfo[] GetSessionEvents(Guid instrumentId, Guid sessionId, Condition filter)
        {
            // Stays null unless the lambda assigns it, so the caller must allow for a null result.
            EventInfo[] result = null;
            ClientCommunicationAction.Using<AuditTrailServiceClient>(CreateProxy(),
                client => result = client.GetSessionEvents(instrumentId, sessionId, filter), RefreshTokenAction());
            return result;
        }

        /// <summary>
        /// Gets session ids of sessions in the audit trail
        /// </summary>
        /// <param name="instrumentId">specifies the instrument to retrieve the sessions for</param>
        /// <param name="filter">filter</param>
        /// <returns>session ids</returns>
        public Guid[] GetSessionIds(Guid instrumentId, Condition filter)
        {
            Guid[] result = null;
            ClientCommunicationAction.Using<AuditTrailServiceClient>(CreateProxy(),
                client => result = client.GetSessionIds(instrumentId, filter), RefreshTokenAction());
            return result;
        }

        /// <summary>
        /// Deletes a session from the audit trail
        /// </summary>
        /// <param name="instrumentID">instrument to delete the event from</param>
        /// <param name="sessionID">session id of the event</param>
        public void DeleteSessionEvents(Guid instrumentID, Guid sessionID)
        {
            ClientCommunicationAction.Using<AuditTrailServiceClient>(CreateProxy(),
                client => client.DeleteSessionEvents(instrumentID, sessionID), RefreshTokenAction());
        }

        /// <summary>
        /// Deletes events in the specified instrument where the filter applies to.
        /// </summary>
        /// <param name="instrumentID">instrument instrument id</param>
        /// <param name="condition">condition on which events to delete, if empty then all events will be deleted</param>
        public void DeleteEvents(Guid instrumentID, Condition condition = null)
        {
            // A null condition is passed through unchanged to the service.
            ClientCommunicationAction.Using<AuditTrailServiceClient>(CreateProxy(),
                client => client.DeleteEvents(instrumentID, condition), RefreshTokenAction());
        }

        /// <summary>
        /// Sets the keyvalue of the session in the specified instrument
        /// </summary>
        /// <param name="instrumentID">instrument id</param>
        /// <param name="sessionID">session id</param>
        /// <param name="keyValue">keyvalue for the session</param>
        public void SpecifyKeyValue(Guid instrumentID, Guid sessionID, string keyValue)
        {
            ClientCommunicationAction.Using<AuditTrailServiceClient>(CreateProxy(),
                client => client.SpecifyKeyValue(instrumentID, sessionID, keyValue), RefreshTokenAction());
        }

        /// <summary>
        /// Gets session ids based on the specified keyvalue
        /// </summary>
        /// <param name="instrumentID">instrument id</param>
        /// <param name="keyValue">keyvalue</param>
        /// <returns>session ids</returns>
        public Guid[] GetSessionIdsByKeyValue(Guid instrumentID, string keyValue)
        {
            Guid[] result = null;
            ClientCommunicationAction.Using<AuditTrailServiceClient>(CreateProxy(),
                client => result = client.GetSessionIdsByKeyValue(instrumentID, keyValue), RefreshTokenAction());
            return result;
        }

        /// <summary>
        /// Deletes complete Audit Trail
        /// </summary>
        public void DeleteAll()
        {
            // This deletes the whole audit trail reached through the server park, not the trail of
            // one instrument.
            ClientCommunicationAction.Using<AuditTrailServiceClient>(CreateProxy(),
                client => client.DeleteAll(), RefreshTokenAction());
        }

        /// <summary>
        /// Gets key values
        /// </summary>
        /// <param name="instrumentID">instrument id</param>
        /// <returns>key values</returns>
        public string[] GetKeyValues(Guid instrumentID)
        {
            string[] result = null;
            ClientCommunicationAction.Using<AuditTrailServiceClient>(CreateProxy(),
                client => result = client.GetKeyValues(instrumentID), RefreshTokenAction());
            return result;
        }

        /// <summary>
        /// Add event to audit trail
        /// </summary>
        /// <param name="events">events to add</param>
        public void AddEvents201606(EventInfoCollection events)
        {
            // Of the 201606 operations, only AddEvents201606 appears in this class; the other
            // 201606 methods are found on the direct proxy.
            ClientCommunicationAction.Using<AuditTrailServiceClient>(CreateProxy(),
                client => client.AddEvents201606(events), RefreshTokenAction());
        }
    }
}
