namespace PritaNor.Blaise.Runtime.AuditTrail.ClientProxy.Async
{
    using System;
    using System.ComponentModel;
    using System.ServiceModel;
    using System.ServiceModel.Channels;
    using System.Threading;
    using PritaNor.Blaise.Constants;
    using PritaNor.Blaise.Runtime.AuditTrail.IServiceContract.Async;
    using PritaNor.Blaise.Runtime.DataContract.AuditTrail;
    using PritaNor.Blaise.Security;
    using PritaNor.Blaise.Security.ClientProxy;

    /// <summary>
    /// Event-based asynchronous proxy for the audit trail service, as the asynchronous client
    /// logic (ClientLogicAsync) uses it: each Async method hands begin, end and completion delegates to
    /// Execute, and the finished call raises the matching Completed event.
    /// </summary>
    public class AuditTrailServiceClientProxyAsync : TokenClientProxyAsync<IAuditTrailService>
    {
        public AuditTrailServiceClientProxyAsync(Binding binding, EndpointAddress remoteAddress, BlaiseTokens tokens)
            : base(binding, remoteAddress, ServiceNames.AuditTrailAddress, tokens)
        {
        }

        public event EventHandler<AsyncCompletedEventArgs> AddEventsCompleted;

        public event EventHandler<AsyncCompletedEventArgs> SpecifyKeyValueCompleted;

        public void AddEventsAsync(EventInfoCollection events)
        {
            Execute((inValues, callback, asyncState) => Channel.BeginAddEvents((EventInfoCollection)inValues[0], callback, asyncState),
                    new object[] { events },
                    result => { Channel.EndAddEvents(result); return new object[0]; },
                    state => OnCompleted(AddEventsCompleted, state), null);
        }

        public void SpecifyKeyValueAsync(Guid instrumentID, Guid sessionID, string keyValue)
        {
            Execute((inValues, callback, asyncState) => Channel.BeginSpecifyKeyValue((Guid)inValues[0], (Guid)inValues[1], (string)inValues[2], callback, asyncState),
                    new object[] { instrumentID, sessionID, keyValue },
                    result => { Channel.EndSpecifyKeyValue(result); return new object[0]; },
                    state => OnCompleted(SpecifyKeyValueCompleted, state), null);
        }

        /// <summary>
        /// Raises the event with the error, cancellation and user state of the finished call;
        /// nothing is raised without subscribers.
        /// </summary>
        private void OnCompleted(EventHandler<AsyncCompletedEventArgs> completed, object state)
        {
            if (completed != null)
            {
                var e = (InvokeAsyncCompletedEventArgs)state;
                completed(this, new AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }

        public override ServicePortKind ServiceConfigurationPortKind()
        {
            return ServicePortKind.External;
        }
    }
}
