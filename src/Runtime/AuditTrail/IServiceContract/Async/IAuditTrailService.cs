/*
 * Declares the Begin/End form of the audit trail service as four interfaces, each extending the
 * one before. Each carries its own ServiceContract namespace but keeps the Name
 * IAuditTrailService, as the synchronous contracts do. Every operation is a Begin method marked
 * AsyncPattern that returns an IAsyncResult, paired with an End method of the same base name. The
 * End method takes that IAsyncResult and yields the result; End methods carry no OperationContract
 * because WCF finds them by name.
 */
using System;
using System.ServiceModel;
using PritaNor.Blaise.Runtime.DataContract.AuditTrail;

namespace PritaNor.Blaise.Runtime.AuditTrail.IServiceContract.Async
{
    /// <summary>
    /// The asynchronous form of these contracts, with the same names and namespaces as the
    /// synchronous form, so both meet on the wire.
    /// </summary>
    [ServiceContract(Namespace = "http://schemas.surveyplatform.example/audittrail/2016/06", Name = "IAuditTrailService")]
    public interface IAuditTrailService : IAuditTrailService201406
    {
        /// <summary>
        /// The operation name is AddEvents201606, the method name without Begin. It differs from
        /// AddEvents in the December interface, so both operations stay on the channel.
        /// </summary>
        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginAddEvents201606(EventInfoCollection events, AsyncCallback callback, object asyncState);

        /// <summary>
        /// Must be given the IAsyncResult returned by the matching Begin call; with a void result,
        /// it only completes the call, and an error from the service comes out here.
        /// </summary>
        void EndAddEvents201606(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginDeleteSessionEvents201606(Guid instrumentID, Guid sessionID, AsyncCallback callback, object asyncState);

        void EndDeleteSessionEvents201606(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginDeleteEvents201606(Guid instrumentID, Condition condition, AsyncCallback callback, object asyncState);

        void EndDeleteEvents201606(IAsyncResult result);

        /// <summary>
        /// System.Guid is the same type as Guid elsewhere in this file. The parameter names and
        /// order match the synchronous SpecifyKeyValue201606, because they form the message.
        /// </summary>
        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginSpecifyKeyValue201606(System.Guid instrumentID, System.Guid sessionID, string keyValue, AsyncCallback callback, object asyncState);

        void EndSpecifyKeyValue201606(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginDeleteAll201606(AsyncCallback callback, object asyncState);

        void EndDeleteAll201606(IAsyncResult result);
    }

    /// <summary>
    /// June 2014: the key value of a session, and deleting all events.
    /// </summary>
    [ServiceContract(Namespace = "http://schemas.surveyplatform.example/audittrail/2014/06", Name = "IAuditTrailService")]
    public interface IAuditTrailService201406 : IAuditTrailServiceMarch2014
    {
        /// <summary>
        /// AuditTrailServiceClientProxyAsync.SpecifyKeyValueAsync calls this pair, passing its
        /// three arguments in this order through its inValues array.
        /// </summary>
        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginSpecifyKeyValue(System.Guid instrumentID, System.Guid sessionID, string keyValue, AsyncCallback callback, object asyncState);

        void EndSpecifyKeyValue(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginGetSessionIdsByKeyValue(System.Guid instrumentID, string keyValue, AsyncCallback callback, object asyncState);

        Guid[] EndGetSessionIdsByKeyValue(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginDeleteAll(AsyncCallback callback, object asyncState);

        void EndDeleteAll(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginGetKeyValues(System.Guid instrumentID, AsyncCallback callback, object asyncState);

        string[] EndGetKeyValues(IAsyncResult result);
    }

    /// <summary>
    /// March 2014: deleting the events of a session or of an instrument.
    /// </summary>
    [ServiceContract(Namespace = "http://schemas.surveyplatform.example/audittrail/2014/03", Name = "IAuditTrailService")]
    public interface IAuditTrailServiceMarch2014 : IAuditTrailServiceDecember
    {
        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginDeleteSessionEvents(Guid instrumentID, Guid sessionID, AsyncCallback callback, object asyncState);

        void EndDeleteSessionEvents(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginDeleteEvents(Guid instrumentID, Condition condition, AsyncCallback callback, object asyncState);

        void EndDeleteEvents(IAsyncResult result);
    }

    /// <summary>
    /// December 2013: adding the events of an interview and reading them per session.
    /// </summary>
    [ServiceContract(Namespace = "http://schemas.surveyplatform.example/audittrail/2013/12", Name = "IAuditTrailService")]
    public interface IAuditTrailServiceDecember
    {
        /// <summary>
        /// AuditTrailServiceClientProxyAsync.AddEventsAsync starts this call and finishes it with
        /// EndAddEvents, returning an empty array to its completion path.
        /// </summary>
        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginAddEvents(EventInfoCollection events, AsyncCallback callback, object asyncState);

        void EndAddEvents(IAsyncResult result);

        /// <summary>
        /// The parameter names are instrumentId and sessionId, as in the synchronous December
        /// contract; renaming one would change the message part it maps to.
        /// </summary>
        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginGetSessionEvents(System.Guid instrumentId, System.Guid sessionId, Condition filter, AsyncCallback callback, object asyncState);

        /// <summary>
        /// The EventInfo array is the typed result; the Begin call only starts the request.
        /// </summary>
        EventInfo[] EndGetSessionEvents(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginGetSessionIds(System.Guid instrumentId, Condition filter, AsyncCallback callback, object asyncState);

        Guid[] EndGetSessionIds(IAsyncResult result);
    }
}
