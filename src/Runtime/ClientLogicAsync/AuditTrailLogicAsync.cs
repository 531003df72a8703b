/*
 * Runs audit trail calls through the shared retry helper, giving it a factory for fresh async
 * proxies and the caller's tokens. The factory reads EndPoint, Address and Tokens from the base
 * logic, which the constructor fills.
 */
using System;
using PritaNor.Blaise.Runtime.ClientLogic;
using PritaNor.Blaise.Runtime.AuditTrail.ClientProxy.Async;
using PritaNor.Blaise.Runtime.DataContract.AuditTrail;
using PritaNor.Blaise.Security;
using PritaNor.Blaise.Security.ClientProxy;

namespace PritaNor.Blaise.Runtime.ClientLogicAsync
{
    public class AuditTrailLogicAsync : AuditTrailLogic
    {
        public AuditTrailLogicAsync(IServerDefinition endpoint, BlaiseTokens tokens)
            : base(endpoint, tokens)
        {

        }

        public override void AddEventsAsync(EventInfoCollection events)
        {
            RetryPattern.RetryAsyncAction<AuditTrailServiceClientProxyAsync>(pr => pr.AddEventsAsync(events), CreateProxy, Tokens);
        }

        internal AuditTrailServiceClientProxyAsync CreateProxy()
        {
            // Without an endpoint no proxy is built, and null is what the retry helper gets from
            // the factory.
            if (EndPoint == null)
            {
                return null;
            }
            var binding = LogicHelper.CreateBinding(EndPoint);
            var endpointAddress = LogicHelper.CreateEndPointAddress(Address, EndPoint);
            return new AuditTrailServiceClientProxyAsync(binding, endpointAddress, Tokens);
        }

        public override void SpecifyKeyValueAsync(Guid instrumentId, string ruleSessionId, string keyValue)
        {
            // Guid.Parse runs only when the helper invokes the lambda, so a session id that is
            // null or not GUID text fails there rather than on entry.
            RetryPattern.RetryAsyncAction<AuditTrailServiceClientProxyAsync>(pr => pr.SpecifyKeyValueAsync(instrumentId, Guid.Parse(ruleSessionId), keyValue), CreateProxy, Tokens);
        }
    }
}
