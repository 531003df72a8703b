/*
 * Sends the 201606 audit trail operations, one per method. Each call gets a client from
 * CreateProxy and passes it to ClientCommunicationAction.Using, together with a lambda that makes
 * the single service call and the result of RefreshTokenAction. No field is read or written here,
 * so the methods need no order of calls.
 */
namespace PritaNor.Blaise.Runtime.AuditTrail.ClientProxy
{
    using System;
    using PritaNor.Blaise.Runtime.DataContract.AuditTrail;
    using PritaNor.Blaise.Shared.ServiceModelEx;

    /// <summary>
    /// The other 201606 operations of the server park proxy, made like AddEvents201606: a new
    /// client per call, with the token refresh.
    /// </summary>
    public partial class AuditTrailServiceServerParkClientProxy
    {
        /// <summary>
        /// The two IDs go to the service as given; nothing is checked here.
        /// </summary>
        public void DeleteSessionEvents201606(Guid instrumentID, Guid sessionID)
        {
            ClientCommunicationAction.Using<AuditTrailServiceClient>(CreateProxy(),
                client => client.DeleteSessionEvents201606(instrumentID, sessionID), RefreshTokenAction());
        }

        /// <summary>
        /// condition defaults to null and reaches the service unchanged, so what a null condition
        /// selects is decided on the service side.
        /// </summary>
        public void DeleteEvents201606(Guid instrumentID, Condition condition = null)
        {
            ClientCommunicationAction.Using<AuditTrailServiceClient>(CreateProxy(),
                client => client.DeleteEvents201606(instrumentID, condition), RefreshTokenAction());
        }

        public void SpecifyKeyValue201606(Guid instrumentID, Guid sessionID, string keyValue)
        {
            ClientCommunicationAction.Using<AuditTrailServiceClient>(CreateProxy(),
                client => client.SpecifyKeyValue201606(instrumentID, sessionID, keyValue), RefreshTokenAction());
        }

        public void DeleteAll201606()
        {
            ClientCommunicationAction.Using<AuditTrailServiceClient>(CreateProxy(),
                client => client.DeleteAll201606(), RefreshTokenAction());
        }
    }
}
