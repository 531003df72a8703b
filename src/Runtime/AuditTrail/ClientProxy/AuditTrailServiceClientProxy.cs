namespace PritaNor.Blaise.Runtime.AuditTrail.ClientProxy
{
    using System;
    using System.ServiceModel;
    using System.ServiceModel.Channels;
    using PritaNor.Blaise.Constants;
    using PritaNor.Blaise.Runtime.AuditTrail.IServiceContract;
    using PritaNor.Blaise.Runtime.DataContract.AuditTrail;
    using PritaNor.Blaise.Security.ClientProxy;
    using PritaNor.Blaise.Shared.ServiceModelEx;

    /// <summary>
    /// The client proxy for the audit trail service, use this class to interaction with the audit trail service.
    /// </summary>
    public class AuditTrailServiceClientProxy : TokenClientProxy,
        IAuditTrailService,
        IAuditTrailService201406,
        IAuditTrailServiceMarch2014,
        IAuditTrailServiceDecember
    {
        #region Constructors

        /// <summary>
        /// Connects straight to one named server and port, whereas the server park proxy lets the
        /// park resolve the server; both send the same token set with every call.
        /// </summary>
        public AuditTrailServiceClientProxy(string serverName, int port, Security.BlaiseTokens currentTokens)
            : base(serverName, port, ServiceNames.AuditTrailAddress, currentTokens) 
        {
        }

        #endregion //Constructors

        /// <summary>
        /// Both proxies return the same port kind, so the direct and the server park path ask for
        /// the same service configuration.
        /// </summary>
        public override ServicePortKind ServiceConfigurationPortKind()
        {
            return ServicePortKind.External;
        }

        /// <summary>
        /// Create the WCF desired client proxy object instance.
        /// </summary>
        /// <returns>Returns the strong type client proxy object for AuditTrailServiceClient.</returns>
        public AuditTrailServiceClient CreateProxy()
        {
            // Binding and endpoint come from the base class, so address and transport settings for
            // this service are kept in one place rather than repeated in each call.
            var binding = CreateBinding();
            var endpoint = CreateEndpoint();
            // A new client object is built for every call, because each call hands its client to
            // ClientCommunicationAction.Using and that client is not kept afterwards.
            var client = new AuditTrailServiceClient(binding, endpoint);

            // The behaviour gets this proxy instance, so the outgoing messages carry this proxy's
            // current tokens; a client made without it would send none.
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
            // Each call runs through ClientCommunicationAction.Using with RefreshTokenAction, so
            // the tokens are refreshed after every call; calling the client directly would skip
            // that step.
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
            // The result stays null unless the lambda runs and assigns it, so callers can receive
            // null as well as an empty array.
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
            // The same null default applies here as in GetSessionEvents: the value is only set
            // inside the lambda passed to Using.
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
            // When condition is null, the null is sent on to the service as it is; this proxy adds
            // no default filter of its own.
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
            // A key value can point to more than one session, which is why this returns an array
            // of session ids.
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
            // This call takes no instrument id, so it deletes the audit trail of every instrument
            // and not of one.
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
            // The 201606 methods call the operations of the same name on the same client and keep
            // the same token refresh; they are separate operations from their older counterparts.
            ClientCommunicationAction.Using<AuditTrailServiceClient>(CreateProxy(),
                client => client.AddEvents201606(events), RefreshTokenAction());
        }

        /// <summary>
        /// Deletes a session from the audit trail
        /// </summary>
        /// <param name="instrumentID">instrument to delete the event from</param>
        /// <param name="sessionID">session id of the event</param>
        public void DeleteSessionEvents201606(Guid instrumentID, Guid sessionID)
        {
            ClientCommunicationAction.Using<AuditTrailServiceClient>(CreateProxy(),
                client => client.DeleteSessionEvents201606(instrumentID, sessionID), RefreshTokenAction());
        }

        /// <summary>
        /// Deletes events in the specified instrument where the filter applies to.
        /// </summary>
        /// <param name="instrumentID">instrument instrument id</param>
        /// <param name="condition">condition on which events to delete, if empty then all events will be deleted</param>
        public void DeleteEvents201606(Guid instrumentID, Condition condition = null)
        {
            ClientCommunicationAction.Using<AuditTrailServiceClient>(CreateProxy(),
                client => client.DeleteEvents201606(instrumentID, condition), RefreshTokenAction());
        }

        /// <summary>
        /// Sets the keyvalue of the session in the specified instrument
        /// </summary>
        /// <param name="instrumentID">instrument id</param>
        /// <param name="sessionID">session id</param>
        /// <param name="keyValue">keyvalue for the session</param>
        public void SpecifyKeyValue201606(Guid instrumentID, Guid sessionID, string keyValue)
        {
            ClientCommunicationAction.Using<AuditTrailServiceClient>(CreateProxy(),
                client => client.SpecifyKeyValue201606(instrumentID, sessionID, keyValue), RefreshTokenAction());
        }

        /// <summary>
        /// Deletes complete Audit Trail
        /// </summary>
        public void DeleteAll201606()
        {
            ClientCommunicationAction.Using<AuditTrailServiceClient>(CreateProxy(),
                client => client.DeleteAll201606(), RefreshTokenAction());
        }
    }
}
