/*
 * Sends audit-trail events and session key values either through a remote service proxy or
 * straight to an in-process AuditTrailService. The constructor picks the route once and stores it
 * in _useProxy, and it prepares tokens when the remote route is chosen. Each call then builds a
 * new proxy, or in local mode runs the service on a background task when _async is set and inline
 * otherwise.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using PritaNor.Blaise.Runtime.AuditTrail.ClientProxy.Async;
using PritaNor.Blaise.Runtime.AuditTrail.ServiceContract;
using PritaNor.Blaise.Runtime.ClientLogic;
using PritaNor.Blaise.Runtime.DataContract.AuditTrail;
using PritaNor.Blaise.Runtime.ClientLogicAsync;
using System.Threading.Tasks;
using PritaNor.Blaise.Security;
using PritaNor.Blaise.Security.ClientProxy;

namespace PritaNor.Blaise.Runtime.ClientLogicDirect
{
    public class AuditTrailLogicDirect : AuditTrailLogic
    {
        private readonly bool _async;
        private readonly bool _useProxy;

        public AuditTrailLogicDirect(IServerDefinition endpoint, bool async, BlaiseTokens tokens, bool isDisconnectedPark)
            : base(endpoint, tokens)
        {
            _async = async;

            if (endpoint != null)
            {
                // The proxy is used only when the server is not this machine and the client is not
                // in a disconnected park; otherwise calls go to the local service.
                _useProxy = (!isDisconnectedPark && !LoadBalancerLogicDirect.IsLocalMachine(endpoint.ServerName));

                if (_useProxy)
                {
                    // Tokens must be non-null before HasAccessToken is read, so missing tokens
                    // fall back to BlaiseTokens.Current.
                    if (Tokens == null) 
                        Tokens = BlaiseTokens.Current;

                    if (!Tokens.HasAccessToken)
                    {
                        // Without an access token, an anonymous token pair is fetched from the
                        // same binding, server and port, and both the access and refresh tokens
                        // are stored.
                        var token = TokenProvider.GetAnonymousToken(endpoint.Binding, endpoint.ServerName, endpoint.Port);
                        Tokens.UpdateTokens(token.AccessToken, token.RefreshToken);
                    }
                }
            }
            else
            {
                _useProxy = true;
            }
        }

        internal AuditTrailServiceClientProxyAsync CreateProxy()
        {
            // With no EndPoint no proxy is built, and callers use ?. so the request then sends
            // nothing.
            if (EndPoint == null) 
                return null;

            Binding myBinding = LogicHelper.CreateBinding(EndPoint);
            EndpointAddress myEndPointAddress = LogicHelper.CreateEndPointAddress(Address, EndPoint);
            return new AuditTrailServiceClientProxyAsync(myBinding, myEndPointAddress, Tokens);
        }

        public override void AddEventsAsync(EventInfoCollection events)
        {
            if (_useProxy)
            {
                var client = CreateProxy();
                client?.AddEventsAsync(events);
            }
            else if (_async)
            {
                // The task is neither returned nor awaited, so exceptions from AddEvents stay in
                // the task and never reach the caller.
                Task.Factory.StartNew(() =>
                {
                    var service = new AuditTrailService();
                    ((AuditTrailServiceDecember)service).AddEvents(events);
                });
            }
            else
            {
                var service = new AuditTrailService();
                ((AuditTrailServiceDecember)service).AddEvents(events);
            }
        }

        public override void SpecifyKeyValueAsync(Guid instrumentId, string ruleSessionId, string keyValue)
        {
            // The id is parsed before a route is chosen, so a null or malformed session id throws
            // on the caller's thread in every mode.
            Guid sessionId = Guid.Parse(ruleSessionId);
            if (_useProxy)
            {
                var client = CreateProxy();
                client?.SpecifyKeyValueAsync(instrumentId, sessionId, keyValue);
            }
            else if (_async)
            {
                Task.Factory.StartNew(() =>
                {
                    var service = new AuditTrailService();
                    service.SpecifyKeyValue(instrumentId, sessionId, keyValue);
                });
            }
            else
            {
                var service = new AuditTrailService();
                service.SpecifyKeyValue(instrumentId, sessionId, keyValue);
            }
        }
    }
}
