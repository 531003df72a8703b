/*
 * Declares the session service contract as a chain of four versions, each inheriting the one
 * before, so a client of ISessionService can call every operation from March 2013 onwards. Every
 * version keeps the contract name ISessionService but has its own namespace. Later operations
 * return SessionInfo2 instead of SessionInfo, and the newest add the instrument id to calls that
 * earlier took only the session id.
 */
using System;
using System.ServiceModel;
using PritaNor.Blaise.Runtime.DataContract.Common.State;
using PritaNor.Blaise.Runtime.DataContract.Session;

namespace PritaNor.Blaise.Runtime.Session.IServiceContract
{
    /// <summary>
    /// The session service, current version: sessions looked up, removed, closed and copied
    /// within one instrument.
    /// </summary>
    [ServiceContract(Namespace = "http://schemas.surveyplatform.example/session/2016/03", Name = "ISessionService")]
    public interface ISessionService : ISessionServiceNovember2015
    {
        /// <summary>
        /// WCF needs each operation name in a contract to be unique, inherited ones included, so a
        /// new form gets a numeric suffix instead of overloading GetInfoById.
        /// </summary>
        [OperationContract]
        SessionInfo2 GetInfoById3(Guid sessionId, string instrumentId);

        [OperationContract]
        void Remove2(Guid sessionId, string instrumentId);

        /// <summary>
        /// Takes the same session id and status as CloseSession2, plus the instrument id.
        /// </summary>
        [OperationContract]
        void CloseSession3(Guid sessionId, SessionStatus status, string instrumentId);

        [OperationContract]
        void Copy(string newDataInterfaceFileName, string instrumentId);
    }

    /// <summary>
    /// November 2015: the sessions of an instrument for a key value, at most maxResults.
    /// </summary>
    [ServiceContract(Namespace = "http://schemas.surveyplatform.example/session/2015/11", Name = "ISessionService")]
    public interface ISessionServiceNovember2015 : ISessionServiceJune2015
    {
        /// <summary>
        /// Unlike GetInfoByKeyValue2, which returns a single SessionInfo2, this returns an array
        /// for the key value.
        /// </summary>
        [OperationContract]
        SessionInfo2[] GetSessions(string instrumentId, string primaryKeyValue, int maxResults);
    }

    /// <summary>
    /// June 2015: sessions as SessionInfo2, with their status; and the service's version.
    /// </summary>
    [ServiceContract(Namespace = "http://schemas.surveyplatform.example/session/2015/06", Name = "ISessionService")]
    public interface ISessionServiceJune2015 : ISessionServiceMarch2013
    {
        [OperationContract]
        void UpdateInfo2(SessionInfo2 session);

        [OperationContract]
        SessionInfo2 GetInfoById2(Guid sessionId);

        [OperationContract]
        SessionInfo2 GetInfoByKeyValue2(string instrumentId, string primaryKeyValue);

        [OperationContract]
        void CloseSession2(Guid sessionId, SessionStatus status);

        [OperationContract]
        void Save2(SessionInfo2 session);

        [OperationContract]
        SessionInfo2[] GetAll2(string instrumentId);

        [OperationContract]
        VersionResponse GetVersionResponse();
    }

    /// <summary>
    /// March 2013: adding, reading, updating, closing and removing the sessions of an
    /// instrument.
    /// </summary>
    [ServiceContract(Namespace = "http://schemas.surveyplatform.example/session/2013/03", Name = "ISessionService")]
    public interface ISessionServiceMarch2013
    {
        /// <summary>
        /// Returns the new session's id as a Guid, the same type that Remove, GetInfoById and
        /// CloseSession take.
        /// </summary>
        [OperationContract]
        Guid AddSession(string instrumentName, string primaryKeyValue);

        [OperationContract]
        void Remove(Guid sessionId);

        [OperationContract]
        void RemoveInstrument(string instrumentName);

        [OperationContract]
        void UpdateInfo(SessionInfo session);

        [OperationContract]
        SessionInfo GetInfoById(Guid sessionId);

        [OperationContract]
        SessionInfo GetInfoByKeyValue(string instrumentName, string primaryKeyValue);

        [OperationContract]
        Guid UpdateByKeyValue(string instrumentName, Guid sessionId, string primaryKeyValue);

        [OperationContract]
        void CloseSession(Guid sessionId);

        [OperationContract]
        void Save(SessionInfo session);

        /// <summary>
        /// The March 2013 operations name the instrument both instrumentName and instrumentId; both
        /// are strings.
        /// </summary>
        [OperationContract]
        SessionInfo[] GetAll(string instrumentId);
    }
}
