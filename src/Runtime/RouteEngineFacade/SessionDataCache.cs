/*
 * Process-wide cache of session info keyed by session id. It keeps a second index per instrument,
 * from primary key value to session id, and records the server park each instrument was first
 * indexed with. A session enters the index only once it has a non-empty primary key value. Save
 * chooses between Update and Add. Remove clears a session and its index entry, while
 * RemoveInstrument drops an instrument's whole index.
 */
using System;
using System.Collections.Generic;
using PritaNor.Blaise.Runtime.DataContract.Session;

namespace PritaNor.Blaise.Runtime.RouteEngineFacade
{
    /// <summary>
    /// Handles the caching of session elements which are routeengine specific and not definition specific. 
    /// Session definition specific objects are handled by the rulesengine sessiondata cache
    /// </summary>
    internal class SessionDataCache
    {
        private Dictionary<String, SessionInfo> _sessionCache;
        private Dictionary<String, KeyDictionary> _keyValueCollection;
        private Dictionary<String, String> _instrumentServerParks;

        /// <summary>
        /// Private, so the static Instance is the only cache. Session ids are stored as
        /// Guid.ToString() text, which is lowercase, so the default ordinal comparer matches them.
        /// </summary>
        private SessionDataCache()
        {
            _sessionCache = new Dictionary<string, SessionInfo>();
            _keyValueCollection = new Dictionary<string, KeyDictionary>(StringComparer.OrdinalIgnoreCase);
            _instrumentServerParks = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        }

        public SessionInfo GetSessionData(Guid sessionId)
        {
            if (_sessionCache.ContainsKey(sessionId.ToString()))
                return _sessionCache[sessionId.ToString()];

            return null;
        }

        /// <summary>
        /// Gets the collection of keyvalue -> session id's
        /// </summary>
        /// <returns></returns>
        private KeyDictionary GetKeyValueCollection(string instrumentID)
        {
            // Lookup only: returns null when the instrument has no index yet, unlike the overload
            // below, which creates one.
            if (_keyValueCollection.ContainsKey(instrumentID))
            {
                return _keyValueCollection[instrumentID];
            }
            return null;
        }

        private KeyDictionary GetKeyValueCollection(string instrumentID, string serverParkName)
        {
            if (_keyValueCollection.ContainsKey(instrumentID))
            {
                return _keyValueCollection[instrumentID];
            }
            // The server park is recorded only when the instrument's index is first created; later
            // calls with another server park leave it unchanged.
            KeyDictionary keydict = new KeyDictionary();
            _keyValueCollection[instrumentID] = keydict;
            _instrumentServerParks[instrumentID] = serverParkName;
            return keydict;

        }

        public Guid? GetSessionID(string instrumentID, string keyValue)
        {
            KeyDictionary keyDictionary = GetKeyValueCollection(instrumentID);
            // ContainsKey is checked first because the KeyDictionary indexer throws for a missing
            // key.
            if (keyDictionary != null
            && keyDictionary.ContainsKey(keyValue))
            {
                return keyDictionary[keyValue];
            }
            return null;
        }

        public void SetSessionData(SessionInfo sessionInfo, string serverPark)
        {
            // Dictionary.Add throws ArgumentException if a session with the same id is already
            // cached; Save routes known ids to Update instead.
            _sessionCache.Add(sessionInfo.Id.ToString(),sessionInfo); ;
            if (!string.IsNullOrEmpty(sessionInfo.PrimaryKeyValue))
            {
                SetKeyValue(sessionInfo, serverPark);
            }
        }

        private void SetKeyValue(SessionInfo sessionInfo, string serverPark)
        {
            // Overwrites any session id already stored for this key value, so the latest session
            // indexed with that key value wins.
            GetKeyValueCollection(sessionInfo.InstrumentName, serverPark)[sessionInfo.PrimaryKeyValue] = sessionInfo.Id;
        }

        private void RemoveKeyValue(Guid sessionID)
        {
            SessionInfo sessionInfo = GetSessionData(sessionID);
            if (sessionInfo != null)
            {
                RemoveKeyValue(sessionInfo.InstrumentName, sessionInfo.PrimaryKeyValue);
            }
        }

        private void RemoveKeyValue(string instrumentID, string keyValue)
        {
            if (!String.IsNullOrEmpty(keyValue))
            {
                var dictionary = GetKeyValueCollection(instrumentID);
                if (dictionary != null)
                {
                    dictionary.Remove(keyValue);
                }
            }
        }

        #region singleton

        private static SessionDataCache _instance = new SessionDataCache();
        internal static SessionDataCache Instance { get { return _instance; } }

        #endregion

        #region new members

        public Guid Add(SessionInfo session, string serverPark)
        {
            // An empty id gets a new Guid, which is written back onto the session object before it
            // is cached.
            if (session.Id.Equals(Guid.Empty))
                session.Id = Guid.NewGuid();

            SetSessionData(session, serverPark);
            return session.Id;
        }

        public void SetKeyValue(SessionInfo session, string keyValue, string serverPark)
        {

            // key value should only be set the first
            if (!string.IsNullOrEmpty(keyValue))
            {
                // Only a session with no primary key value yet takes the new one, so a key value
                // that is already set is kept.
                if (session != null && string.IsNullOrEmpty(session.PrimaryKeyValue))
                {
                    if (!string.IsNullOrEmpty(keyValue))
                    {
                        session.PrimaryKeyValue = keyValue;
                        SetKeyValue(session, serverPark);
                    }
                }
            }
        }



        public void Update(SessionInfo session, string serverPark)
        {
            SessionInfo sessionInfo = GetSessionData(session.Id);
            // An id that is not in the cache is ignored; Save adds it instead.
            if (sessionInfo != null)
            {
                // The cached key value is filled only when it is empty, while Content is always
                // replaced by the incoming session's content.
                if (string.IsNullOrEmpty(sessionInfo.PrimaryKeyValue)
                && !string.IsNullOrEmpty(session.PrimaryKeyValue))
                {
                    sessionInfo.PrimaryKeyValue = session.PrimaryKeyValue;
                    SetKeyValue(sessionInfo, serverPark);
                }

                sessionInfo.Content = session.Content;
            }
        }

        public void Remove(Guid sessionId)
        {
            // The key value entry is removed first because it is found through the cached session,
            // which the next line deletes.
            RemoveKeyValue(sessionId);
            _sessionCache.Remove(sessionId.ToString());
        }
        public void RemoveInstrument(string instrumentName)
        {
            // remove all the sessions
            KeyDictionary keyDictionary = GetKeyValueCollection(instrumentName);
            if (keyDictionary != null)
            {
                // remove items from sessioncache
                foreach (Guid sessionId in keyDictionary.Values)
                {
                    _sessionCache.Remove(sessionId.ToString());
                }

                // remove original dictionary
                _keyValueCollection.Remove(instrumentName);
                _instrumentServerParks.Remove(instrumentName);
            }


        }
        public SessionInfo GetById(Guid productId)
        {
            return GetSessionData(productId);
        }

        public SessionInfo GetByKeyValue(string instrumentName, string primaryKeyValue)
        {
            Guid? sessionId = GetSessionID(instrumentName, primaryKeyValue);
            if (sessionId.HasValue)
            {
                return GetSessionData(sessionId.Value);
            }
            return null;
        }

        public Guid? UpdateByKeyValue(string instrumentName, Guid sessionId, string primaryKeyValue, string serverPark)
        {

            SessionInfo sessionInfo = GetByKeyValue(instrumentName, primaryKeyValue);
            // Example: if key "K1" already maps to session A and session B asks for it, B is
            // removed from the cache and A's id is returned, so the caller switches to A.
            if (sessionInfo != null && sessionInfo.Id != sessionId)
            {
                Remove(sessionId);
                return sessionInfo.Id;
            }
            // Otherwise the session takes the key value, replacing any earlier one, and is indexed
            // under it. A null result means no switch is needed.
            sessionInfo = GetById(sessionId);
            if (sessionInfo != null)
            {
                sessionInfo.PrimaryKeyValue = primaryKeyValue;
                SetKeyValue(sessionInfo, serverPark);

            }
            return null;


        }

        public void Save(SessionInfo session, string serverPark)
        {
            // Known ids are updated in place; unknown ids are added, and an empty id is replaced
            // with a new one.
            SessionInfo sessionOnServer = GetSessionData(session.Id);
            if (sessionOnServer != null)
                Update(session, serverPark);
            else
                Add(session, serverPark);
        }
        #endregion
    }
}
