/*
 * Provides a WCF client for the session service that exposes each operation of the base session
 * contract and its later contract versions as an ordinary method. Each public method on the outer
 * class forwards to the Channel property. Because CreateChannel is overridden, that channel is an
 * instance of the nested proxy class. The proxy packs each call's arguments into an object array,
 * hands them to Invoke with the operation name as a string, and casts the returned object back to
 * the declared type. The client keeps no fields of its own, so all connection state lives in
 * ClientBase.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Channels;
using PritaNor.Blaise.Runtime.DataContract.Session;
using PritaNor.Blaise.Runtime.Session.IServiceContract;
using PritaNor.Blaise.Shared.ServiceModelEx;

namespace PritaNor.Blaise.Runtime.Session.ClientProxy
{
    /// <summary>
    /// Deriving from ClientBase gives the standard WCF client lifecycle of opening, closing and
    /// faulting. Implementing the contract interfaces directly lets callers hold the client as any
    /// one of them.
    /// </summary>
    public class SessionServiceClient : ClientBase<ISessionService>, ISessionService, ISessionServiceNovember2015, ISessionServiceJune2015, ISessionServiceMarch2013
    {
        /// <summary>
        /// ClientBase calls this when it needs a channel. Returning the nested proxy, rather than
        /// the default channel, routes every Channel call in this class through the name-and-array
        /// dispatch below.
        /// </summary>
        protected override ISessionService CreateChannel()
        {
            return new ConsumerServiceClientChannel(this);
        }

        /// <summary>
        /// Relies on WCF configuration to supply the endpoint for the contract, since no binding or
        /// address is given here.
        /// </summary>
        public SessionServiceClient()
            : base() { }

        /// <summary>
        /// Marked obsolete, so any use produces a compiler warning. The string selects a named
        /// endpoint element from configuration.
        /// </summary>
        [Obsolete("Configuration is removed from app.config, use NotifyServiceClient(Binding binding, EndpointAddress remoteAddress) instead")]
        public SessionServiceClient(string endpointConfigurationName)
            : base(endpointConfigurationName) { }

        /// <summary>
        /// Needs no configuration file, because the binding and address passed here fully describe
        /// the endpoint.
        /// </summary>
        public SessionServiceClient(Binding binding, EndpointAddress remoteAddress)
            : base(binding, remoteAddress) { }

        #region ISessionService Members
        public System.Guid AddSession(string instrumentName, string primaryKeyValue)
        {
            // Returns the Guid produced by the service for the new session. No argument is checked
            // on the client side, so null or empty strings are sent as given.
            return Channel.AddSession(instrumentName, primaryKeyValue);
        }

        public void Remove(System.Guid sessionId)
        {
            // A void operation, so a failure can only reach the caller as an exception thrown out
            // of the channel.
            Channel.Remove(sessionId);
        }

        public void RemoveInstrument(string instrumentName)
        {
            Channel.RemoveInstrument(instrumentName);
        }

        public void UpdateInfo(SessionInfo session)
        {
            Channel.UpdateInfo(session);
        }

        public SessionInfo GetInfoById(System.Guid sessionId)
        {
            // The value comes from the proxy's reference-type cast, so a null reply from Invoke
            // reaches the caller as null.
            return Channel.GetInfoById(sessionId);
        }

        public SessionInfo GetInfoByKeyValue(string instrumentName, string primaryKeyValue)
        {
            return Channel.GetInfoByKeyValue(instrumentName, primaryKeyValue);
        }

        public System.Guid UpdateByKeyValue(string instrumentName, System.Guid sessionId, string primaryKeyValue)
        {
            // Argument order here must match the order the proxy writes into its array:
            // instrument, then session ID, then key value.
            return Channel.UpdateByKeyValue(instrumentName, sessionId, primaryKeyValue);
        }

        public void CloseSession(System.Guid sessionId)
        {
            Channel.CloseSession(sessionId);
        }

        public void Save(SessionInfo session)
        {
            Channel.Save(session);
        }

        public SessionInfo[] GetAll(string instrumentId)
        {
            // Whatever Invoke returns for an instrument with no sessions, null or an empty array,
            // is passed through unchanged.
            return Channel.GetAll(instrumentId);
        }

        #endregion

        #region ISessionServiceJune2015 Members
        /// <summary>
        /// General method for updating a session
        /// Update session, identified by Session ID or / combined with primary key
        /// If new, add new session with generated new session ID
        /// Available since Daedalus 2.2.3
        /// </summary>
        /// <param name="session"></param>
        /// <returns></returns>
        public void UpdateInfo2(SessionInfo2 session)
        {
            // Nothing is read back, so the only sign of failure is an exception.
            Channel.UpdateInfo2(session);
        }

        /// <summary>
        /// Gets session info based on session ID only
        /// Available since Daedalus 2.2.3
        /// </summary>
        /// <returns></returns>
        public SessionInfo2 GetInfoById2(Guid sessionId)
        {
            // Same lookup as GetInfoById, but the reply is cast to SessionInfo2 rather than
            // SessionInfo.
            return Channel.GetInfoById2(sessionId);
        }

        /// <summary>
        /// Gets session info based on instrument and primary key value
        /// Available since Daedalus 2.2.3
        /// </summary>
        /// <param name="instrumentId"></param>
        /// <param name="primaryKeyValue"></param>
        /// <returns></returns>
        public SessionInfo2 GetInfoByKeyValue2(string instrumentId, string primaryKeyValue)
        {
            return Channel.GetInfoByKeyValue2(instrumentId, primaryKeyValue);
        }

        /// <summary>
        /// When a session closes, explicitly set status
        /// Status will never change after this has been set, unless a new session is started
        /// Available since Daedalus 2.2.3
        ///</summary>
        /// <param name="sessionId"></param>
        /// <param name="status"></param>
        /// <returns></returns>
        public void CloseSession2(Guid sessionId, SessionStatus status)
        {
            // The status travels alongside the session ID, boxed in the proxy's argument array.
            Channel.CloseSession2(sessionId, status);
        }

        /// <summary>
        /// Store a session in the session cache
        /// Available since Daedalus 2.2.3
        /// </summary>
        /// <param name="session"></param>
        public void Save2(SessionInfo2 session)
        {
            Channel.Save2(session);
        }

        /// <summary>
        /// Get all sessions with a specific instrument Id
        /// Available since Daedalus 2.2.3
        /// </summary>
        /// <param name="instrumentId"></param>
        /// <returns></returns>
        public SessionInfo2[] GetAll2(string instrumentId)
        {
            return Channel.GetAll2(instrumentId);
        }

        #endregion

        #region ISessionServiceNovember2015 Members

        /// <summary>
        /// Gets one or more session, based on instrument, partial primary key and max result values
        /// Since 5.9.0
        /// </summary>
        /// <param name="instrumentId"></param>
        /// <param name="primaryKeyValue"></param>
        /// <param name="maxResults"></param>
        /// <returns></returns>
        public SessionInfo2[] GetSessions(string instrumentId, string primaryKeyValue, int maxResults)
        {
            // maxResults gets no range check on the client, so zero or negative values are left
            // for the service to interpret.
            return Channel.GetSessions(instrumentId, primaryKeyValue, maxResults);
        }

        /// <summary>
        /// Gets session info based on session ID only
        /// Since 5.9.0
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="instrumentId"></param>
        /// <returns></returns>
        public SessionInfo2 GetInfoById3(Guid sessionId, string instrumentId)
        {
            // Unlike GetInfoById2, this variant sends the instrument ID as well, with the session
            // ID placed first.
            return Channel.GetInfoById3(sessionId, instrumentId);
        }

        /// <summary>
        /// Remove session info based on session ID only
        /// Since 5.9.0
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="instrumentId"></param>
        /// <returns></returns>
        public void Remove2(Guid sessionId, string instrumentId)
        {
            // Sends the session ID and instrument ID in that order; nothing comes back.
            Channel.Remove2(sessionId, instrumentId);
        }

        /// <summary>
        /// When a session closes, explicitly set status
        /// Status will never change after this has been set, unless a new session is started
        /// Since 5.9.0
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="status"></param>
        /// <param name="instrumentId"></param>
        /// <returns></returns>
        public void CloseSession3(Guid sessionId, SessionStatus status, string instrumentId)
        {
            // Adds the instrument ID as a third argument after the session ID and status.
            Channel.CloseSession3(sessionId, status, instrumentId);
        }

        /// <summary>
        /// Creates a copy of the session state
        /// Since 5.9.0
        /// </summary>
        /// <param name="newDataInterfaceFileName"></param>
        /// <param name="instrumentId"></param>
        /// <returns></returns>
        public void Copy(string newDataInterfaceFileName, string instrumentId)
        {
            // Both arguments are strings, so only the proxy's array layout keeps the file name and
            // instrument ID from being swapped.
            Channel.Copy(newDataInterfaceFileName, instrumentId);
        }
        #endregion

        #region ISessionServiceMarch2013 Members

        public PritaNor.Blaise.Runtime.DataContract.Common.State.VersionResponse GetVersionResponse()
        {
            // Takes no arguments; the version object comes back through the proxy's cast.
            return Channel.GetVersionResponse();
        }

        #endregion

        /// <summary>
        /// Implements each contract method by hand. Every method builds an object array sized to
        /// its parameter count, fills it in parameter order, and passes it to Invoke under the
        /// operation's name. Because those names are string literals, renaming a contract method
        /// does not update them, and a mismatch shows up only at run time.
        /// </summary>
        private class ConsumerServiceClientChannel : ChannelBase<ISessionService>, ISessionService, ISessionServiceNovember2015, ISessionServiceJune2015, ISessionServiceMarch2013
        {
            /// <summary>
            /// Handing the owning client to ChannelBase ties this proxy to that client's endpoint
            /// and binding.
            /// </summary>
            public ConsumerServiceClientChannel(ClientBase<ISessionService> client)
                : base(client)
            {
            }

            #region ISessionService Members

            public Guid AddSession(string instrumentId, string primaryKeyValue)
            {
                object[] _args = new object[2];
                _args[0] = instrumentId;
                _args[1] = primaryKeyValue;
                var _result = this.Invoke("AddSession", _args);
                // Unboxing to Guid throws NullReferenceException if Invoke returns null, and
                // InvalidCastException if it returns a boxed value of another type.
                return ((Guid)(_result));
            }

            public void UpdateInfo(SessionInfo session)
            {
                object[] _args = new object[1];
                _args[0] = session;
                // The object returned by Invoke is discarded for void operations.
                this.Invoke("UpdateInfo", _args);
            }

            public void Remove(System.Guid sessionId)
            {
                object[] _args = new object[1];
                _args[0] = sessionId;
                this.Invoke("Remove", _args);
            }

            public void RemoveInstrument(string instrumentId)
            {
                object[] _args = new object[1];
                _args[0] = instrumentId;
                this.Invoke("RemoveInstrument", _args);
            }

            public SessionInfo GetInfoById(Guid sessionId)
            {
                object[] _args = new object[1];
                _args[0] = sessionId;
                object _result = this.Invoke("GetInfoById", _args);
                // A cast to a reference type lets a null result through as null instead of
                // throwing.
                return (SessionInfo)_result;
            }

            public SessionInfo GetInfoByKeyValue(string instrumentId, string primaryKeyValue)
            {
                object[] _args = new object[2];
                _args[0] = instrumentId;
                _args[1] = primaryKeyValue;
                // Slot 0 holds the instrument and slot 1 the key value; both are strings, so
                // swapping them would still compile.
                var _result = this.Invoke("GetInfoByKeyValue", _args);
                return ((SessionInfo)(_result));
            }

            public Guid UpdateByKeyValue(string instrumentId, System.Guid sessionId, string primaryKeyValue)
            {
                // Three slots: instrument, session ID, key value. The Guid is boxed into slot 1.
                object[] _args = new object[3];
                _args[0] = instrumentId;
                _args[1] = sessionId;
                _args[2] = primaryKeyValue;
                var _result = this.Invoke("UpdateByKeyValue", _args);
                return ((Guid)(_result));
            }

            public void CloseSession(Guid sessionId)
            {
                object[] _args = new object[1];
                _args[0] = sessionId;
                // One slot holding the boxed session ID.
                this.Invoke("CloseSession", _args);
            }

            public void Save(SessionInfo session)
            {
                object[] _args = new object[1];
                _args[0] = session;
                // The SessionInfo reference is placed in the array as is.
                this.Invoke("Save", _args);
            }

            public SessionInfo[] GetAll(string instrumentId)
            {
                object[] _args = new object[1];
                _args[0] = instrumentId;
                var _result = this.Invoke("GetAll", _args);
                // The array cast fails with InvalidCastException if Invoke returns an array of
                // another element type.
                return ((SessionInfo[])(_result));
            }
            #endregion

            #region ISessionServiceJune2015 Members

            public void UpdateInfo2(SessionInfo2 session)
            {
                object[] _args = new object[1];
                _args[0] = session;
                // Same one-slot layout as UpdateInfo, carrying a SessionInfo2 instead.
                this.Invoke("UpdateInfo2", _args);
            }

            public SessionInfo2 GetInfoById2(Guid sessionId)
            {
                object[] _args = new object[1];
                _args[0] = sessionId;
                object _result = this.Invoke("GetInfoById2", _args);
                // Null passes through this cast; a result of any other type throws.
                return (SessionInfo2)_result;
            }

            public SessionInfo2 GetInfoByKeyValue2(string instrumentId, string primaryKeyValue)
            {
                object[] _args = new object[2];
                _args[0] = instrumentId;
                _args[1] = primaryKeyValue;
                var _result = this.Invoke("GetInfoByKeyValue2", _args);
                // Same two-string layout as GetInfoByKeyValue, but cast to SessionInfo2.
                return ((SessionInfo2)(_result));
            }

            public void CloseSession2(Guid sessionId, SessionStatus status)
            {
                object[] _args = new object[2];
                _args[0] = sessionId;
                // Boxing keeps the SessionStatus enum type on the array element, not its
                // underlying integer type.
                _args[1] = status;
                this.Invoke("CloseSession2", _args);
            }

            public void Save2(SessionInfo2 session)
            {
                object[] _args = new object[1];
                _args[0] = session;
                // One slot holding the SessionInfo2 reference.
                this.Invoke("Save2", _args);
            }

            public SessionInfo2[] GetAll2(string instrumentId)
            {
                object[] _args = new object[1];
                _args[0] = instrumentId;
                var _result = this.Invoke("GetAll2", _args);
                // Cast to SessionInfo2[] rather than SessionInfo[], matching the later contract's
                // element type.
                return ((SessionInfo2[])(_result));
            }

            public PritaNor.Blaise.Runtime.DataContract.Common.State.VersionResponse GetVersionResponse()
            {
                // An empty array is passed, so Invoke receives an array here as in every other
                // method.
                object[] _args = new object[0];
                return (PritaNor.Blaise.Runtime.DataContract.Common.State.VersionResponse)this.Invoke("GetVersionResponse", _args);
            }

            #endregion

            #region ISessionServiceNovember2015 Members

            public SessionInfo2[] GetSessions(string instrumentId, string primaryKeyValue, int maxResults)
            {
                object[] _args = new object[3];
                _args[0] = instrumentId;
                _args[1] = primaryKeyValue;
                // maxResults is boxed as an int in the third slot, after the instrument and the
                // partial key value.
                _args[2] = maxResults;
                var _result = this.Invoke("GetSessions", _args);
                return ((SessionInfo2[])(_result));
            }

            public SessionInfo2 GetInfoById3(Guid sessionId, string instrumentId)
            {
                object[] _args = new object[2];
                _args[0] = sessionId;
                _args[1] = instrumentId;
                object _result = this.Invoke("GetInfoById3", _args);
                // Like GetInfoById2, but with the instrument ID in slot 1.
                return (SessionInfo2)_result;
            }

            public void Remove2(Guid sessionId, string instrumentId)
            {
                object[] _args = new object[2];
                _args[0] = sessionId;
                _args[1] = instrumentId;
                // The return value of Invoke is ignored.
                this.Invoke("Remove2", _args);
            }

            public void CloseSession3(Guid sessionId, SessionStatus status, string instrumentId)
            {
                object[] _args = new object[3];
                _args[0] = sessionId;
                _args[1] = status;
                _args[2] = instrumentId;
                // Slot order is session ID, status, instrument; this differs from CloseSession2
                // only by the trailing instrument.
                this.Invoke("CloseSession3", _args);
            }

            public void Copy(string newDataInterfaceFileName, string instrumentId)
            {
                object[] _args = new object[2];
                _args[0] = newDataInterfaceFileName;
                _args[1] = instrumentId;
                // The file name goes in slot 0 and the instrument ID in slot 1.
                this.Invoke("Copy", _args);
            }

            #endregion


        }
    }
}
