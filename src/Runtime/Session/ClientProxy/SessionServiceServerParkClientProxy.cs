/*
 * Forwards each session-service operation to a remote service, one client per call. Every public
 * method calls CreateProxy for a fresh SessionServiceClient built from the base class's binding
 * and endpoint, with a BlaiseClientEndpointBehavior that holds this proxy. The method then hands
 * that client, a lambda making the single remote call, and RefreshTokenAction() to
 * ClientCommunicationAction.Using. Results are captured through the lambda into a local and
 * returned once Using finishes. So a method returns its starting value (null or a default Guid) if
 * the lambda never assigns it.
 */
using System;
using System.Collections.ObjectModel;
using System.Reflection;
using System.ServiceModel.Description;
using PritaNor.Blaise.Constants;
using PritaNor.Blaise.Runtime.DataContract.Common.State;
using PritaNor.Blaise.Runtime.DataContract.Session;
using PritaNor.Blaise.Runtime.Session.IServiceContract;
using PritaNor.Blaise.Security;
using PritaNor.Blaise.Security.ClientHelper;
using PritaNor.Blaise.Security.ClientProxy;
using PritaNor.Blaise.Shared.ServiceModelEx;
namespace PritaNor.Blaise.Runtime.Session.ClientProxy
{
    public  class SessionServiceServerParkClientProxy : ServerParkTokenClientProxy, ISessionService, ISessionServiceNovember2015, ISessionServiceJune2015 , ISessionServiceMarch2013
    {
        #region ClientProxy
        /// <summary>
        /// Uses an explicit server name and port with the named binding, and passes the session
        /// address constant to the base.
        /// </summary>
        public SessionServiceServerParkClientProxy(string binding, string serverName, int port, BlaiseTokens currentTokens)
            : base(binding, serverName, port, ServiceNames.SessionAddress, currentTokens)
        {
        }

        /// <summary>
        /// Locates the service by server park name and the "SESSION" key instead of host and port.
        /// useDeployService defaults to true and goes to the base unchanged.
        /// </summary>
        public SessionServiceServerParkClientProxy(string serverPark, BlaiseTokens currentTokens, bool useDeployService = true)
            : base(serverPark, "SESSION", ServiceNames.SessionAddress, useDeployService, currentTokens )
        {

        }

        /// <summary>
        /// Declares External as the port kind for this service to the base class.
        /// </summary>
        public override ServicePortKind ServiceConfigurationPortKind()
        {
            {
                return ServicePortKind.External;
            }
        }
        /// <summary>
        /// A new client is built on every call, so no channel or behavior list is shared between
        /// operations. The endpoint behavior receives a reference to this proxy.
        /// </summary>
        internal SessionServiceClient CreateProxy()
        {
            var binding = CreateBinding();
            var endpoint = CreateEndpoint();

            var clientProxy = new SessionServiceClient(binding, endpoint);
            var endpointBehavior = new BlaiseClientEndpointBehavior(this);

            // The Behaviors property is read by reflection from the endpoint's runtime type.
            // GetDeclaredProperty only sees properties declared on that exact type, not inherited
            // ones.
            var endpointProperties = clientProxy.Endpoint.GetType().GetTypeInfo();
            var behaviors = (KeyedCollection<Type, IEndpointBehavior>)endpointProperties.GetDeclaredProperty("Behaviors").GetValue(clientProxy.Endpoint);
            // The behavior has to be added before the client is returned, because WCF applies
            // endpoint behaviors when the channel is opened.
            behaviors.Add(endpointBehavior);

            return clientProxy;
        }

        #endregion
        #region ISessionModel Implementation

        public Guid AddSession(string instrumentName, string primaryKeyValue)
        {
            // Stays at the default Guid unless the remote call inside the lambda assigns it.
            var result = new Guid();
            ClientCommunicationAction.Using(CreateProxy(),
                client => result = client.AddSession(instrumentName, primaryKeyValue),
                RefreshTokenAction());

            return result;
        }
        public void Remove(Guid sessionId)
        {
            ClientCommunicationAction.Using(CreateProxy(),
                client => client.Remove(sessionId),
                RefreshTokenAction());
        }
        public void RemoveInstrument(string instrumentName)
        {
            ClientCommunicationAction.Using(CreateProxy(),
                client => client.RemoveInstrument(instrumentName),
                RefreshTokenAction());
        }
        public void UpdateInfo(SessionInfo session)
        {
            ClientCommunicationAction.Using(CreateProxy(),
                client => client.UpdateInfo(session),
                RefreshTokenAction());
        }
        public SessionInfo GetInfoById(Guid sessionId)
        {
            // Null is returned if the lambda never runs to assign the server's result.
            SessionInfo result = null;
            ClientCommunicationAction.Using(CreateProxy(),
                client => result = client.GetInfoById(sessionId),
                RefreshTokenAction());
            return result;
        }
        public SessionInfo GetInfoByKeyValue(string instrumentName, string primaryKeyValue)
        {
            SessionInfo result = null;
            ClientCommunicationAction.Using(CreateProxy(),
                client => result = client.GetInfoByKeyValue(instrumentName, primaryKeyValue),
                RefreshTokenAction());
            return result;
        }
        public Guid UpdateByKeyValue(string instrumentName, Guid sessionId, string primaryKeyValue)
        {
            // Guid.Empty is the same value as new Guid() in AddSession, so both methods fall back
            // the same way.
            var result = Guid.Empty;
            ClientCommunicationAction.Using(CreateProxy(),
                client => result = client.UpdateByKeyValue(instrumentName, sessionId, primaryKeyValue),
                RefreshTokenAction());
            return result;
        }
        public void CloseSession(Guid sessionId)
        {
            ClientCommunicationAction.Using(CreateProxy(),
                client => client.CloseSession(sessionId),
                RefreshTokenAction());
        }
        public void Save(SessionInfo session)
        {
            ClientCommunicationAction.Using(CreateProxy(),
                client => client.Save(session),
                RefreshTokenAction());
        }
        public SessionInfo[] GetAll(string instrumentId)
        {
            // The array comes straight from the server, and null stays the fallback.
            SessionInfo[] sessions = null;
            ClientCommunicationAction.Using(CreateProxy(),
                client => sessions = client.GetAll(instrumentId),
                RefreshTokenAction());

            return sessions;
        }

        #endregion
        #region ISessionServiceJune2015
        /// <summary>
        /// The June 2015 methods follow the same pattern but exchange SessionInfo2 instead of
        /// SessionInfo.
        /// </summary>
        public void UpdateInfo2(SessionInfo2 session)
        {
            ClientCommunicationAction.Using(CreateProxy(),
                client => client.UpdateInfo2(session),
                RefreshTokenAction());
        }
        public SessionInfo2 GetInfoById2(Guid sessionId)
        {
             SessionInfo2 result = null;
            ClientCommunicationAction.Using(CreateProxy(),
                client => result = client.GetInfoById2(sessionId),
                RefreshTokenAction());
            return result;
        }
        public SessionInfo2 GetInfoByKeyValue2(string instrumentId, string primaryKeyValue)
        {
            SessionInfo2 result = null;
            ClientCommunicationAction.Using(CreateProxy(),
                client => result = client.GetInfoByKeyValue2(instrumentId, primaryKeyValue),
                RefreshTokenAction());
            return result;
        }
        /// <summary>
        /// Unlike CloseSession, the caller chooses the SessionStatus the server records for the
        /// closed session.
        /// </summary>
        public void CloseSession2(Guid sessionId, SessionStatus status)
        {
            ClientCommunicationAction.Using(CreateProxy(),
                client => client.CloseSession2(sessionId, status),
                RefreshTokenAction());
        }
        public void Save2(SessionInfo2 session)
        {
            ClientCommunicationAction.Using(CreateProxy(),
                client => client.Save2(session),
                RefreshTokenAction());
        }
        public SessionInfo2[] GetAll2(string instrumentId)
        {
            SessionInfo2[] sessions = null;
            ClientCommunicationAction.Using(CreateProxy(),
                client => sessions = client.GetAll2(instrumentId),
                RefreshTokenAction());

            return sessions;
        }

        /// <summary>
        /// The response can be passed to VersionHelper.GetServerVersion to turn it into a
        /// SessionServerVersion before choosing which method generation to call.
        /// </summary>
        public VersionResponse GetVersionResponse()
        {
           
            VersionResponse response = null;
         
            ClientCommunicationAction.Using(CreateProxy(),
                client => response = client.GetVersionResponse(),
                RefreshTokenAction());
            return response;
        }

        #endregion
        #region ISessionServiceMarch2016

        /// <summary>
        /// instrumentId, primaryKeyValue and maxResults go to the server unchanged, so any limiting
        /// or matching happens there.
        /// </summary>
        public SessionInfo2[] GetSessions(string instrumentId, string primaryKeyValue, int maxResults)
        {
            SessionInfo2[] sessions = null;
            ClientCommunicationAction.Using(CreateProxy(),
                client => sessions = client.GetSessions(instrumentId, primaryKeyValue, maxResults),
                RefreshTokenAction());

            return sessions;
        }

        /// <summary>
        /// This method, Remove2 and CloseSession3 add an instrumentId next to the session id,
        /// passed through as given.
        /// </summary>
        public SessionInfo2 GetInfoById3(Guid sessionId,string instrumentId)
        {
            SessionInfo2 result = null;
            ClientCommunicationAction.Using(CreateProxy(),
                client => result = client.GetInfoById3(sessionId, instrumentId),
                RefreshTokenAction());
            return result;
        }

        public void Remove2(Guid sessionId,string instrumentId)
        {
            ClientCommunicationAction.Using(CreateProxy(),
                client => client.Remove2(sessionId, instrumentId),
                RefreshTokenAction());
        }

        /// <summary>
        /// Combines the status choice of CloseSession2 with the instrumentId of this group.
        /// </summary>
        public void CloseSession3(Guid sessionId, SessionStatus status,string instrumentId)
        {
            ClientCommunicationAction.Using(CreateProxy(),
                client => client.CloseSession3(sessionId, status, instrumentId),
                RefreshTokenAction());
        }

        /// <summary>
        /// Sends the new data interface file name and instrument id to the server's Copy. Nothing
        /// is returned to the caller.
        /// </summary>
        public void Copy(string newDataInterfaceFileName, string instrumentId)
        {
            ClientCommunicationAction.Using(CreateProxy(),
                client => client.Copy(newDataInterfaceFileName, instrumentId),
                RefreshTokenAction());
        }
        #endregion
    }
}
