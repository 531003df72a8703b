using System;
using System.ServiceModel;
using PritaNor.Blaise.Runtime.DataContract.AuditTrail;

namespace PritaNor.Blaise.Runtime.AuditTrail.IServiceContract
{
    /// <summary>
    /// The audit trail service, current version (2016/06): the 201606 forms of adding,
    /// deleting and keying events.
    /// </summary>
    [ServiceContract(Namespace = "http://schemas.surveyplatform.example/audittrail/2016/06", Name = "IAuditTrailService")]
    public interface IAuditTrailService : IAuditTrailService201406
    {
        [OperationContract]
        void AddEvents201606(EventInfoCollection events);

        [OperationContract]
        void DeleteSessionEvents201606(Guid instrumentID, Guid sessionID);

        [OperationContract]
        void DeleteEvents201606(Guid instrumentID, Condition condition);

        [OperationContract]
        void SpecifyKeyValue201606(System.Guid instrumentID, System.Guid sessionID, string keyValue);

        [OperationContract]
        void DeleteAll201606();
    }

    /// <summary>
    /// June 2014: the key value of a session, and deleting all events.
    /// </summary>
    [ServiceContract(Namespace = "http://schemas.surveyplatform.example/audittrail/2014/06", Name = "IAuditTrailService")]
    public interface IAuditTrailService201406 : IAuditTrailServiceMarch2014
    {
        [OperationContract]
        void SpecifyKeyValue(System.Guid instrumentID, System.Guid sessionID, string keyValue);

        [OperationContract]
        Guid[] GetSessionIdsByKeyValue(System.Guid instrumentID, string keyValue);

        [OperationContract]
        void DeleteAll();

        [OperationContract]
        string[] GetKeyValues(System.Guid instrumentID);
    }

    /// <summary>
    /// March 2014: deleting the events of a session or of an instrument.
    /// </summary>
    [ServiceContract(Namespace = "http://schemas.surveyplatform.example/audittrail/2014/03", Name = "IAuditTrailService")]
    public interface IAuditTrailServiceMarch2014 : IAuditTrailServiceDecember
    {
        [OperationContract]
        void DeleteSessionEvents(Guid instrumentID, Guid sessionID);

        [OperationContract]
        void DeleteEvents(Guid instrumentID, Condition condition);
    }

    /// <summary>
    /// December 2013: adding the events of an interview and reading them per session.
    /// </summary>
    [ServiceContract(Namespace = "http://schemas.surveyplatform.example/audittrail/2013/12", Name = "IAuditTrailService")]
    public interface IAuditTrailServiceDecember
    {
        [OperationContract]
        void AddEvents(EventInfoCollection events);

        [OperationContract]
        EventInfo[] GetSessionEvents(System.Guid instrumentId, System.Guid sessionId, Condition filter);

        [OperationContract]
        Guid[] GetSessionIds(System.Guid instrumentId, Condition filter);
    }
}
