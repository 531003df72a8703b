/*
 * Keeps sessions in one process-wide in-memory cache keyed by session id, with a per-instrument
 * index from primary key value to session id, and passes keyed sessions to DatabaseUpdater
 * instances chosen by each instrument's session data file. Add and Update change the cached
 * objects in place and hand them to the matching updater, while Remove only flags a session and
 * passes its id on for database removal. The general updater and every updater created here raise
 * DatabaseUpdated into this cache, which evicts removed ids and any added or updated session
 * already marked closed. The id map is guarded by a lock on itself and the index uses concurrent
 * dictionaries. A reset event lets Copy briefly hold back instrument updater lookups while it
 * points an instrument at a new data file and copies its sessions there.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using PritaNor.Blaise.Runtime.Session.DataLayer.DataObjects;
using PritaNor.Blaise.Runtime.Session.DataLayer.ManagerObjects;
using PritaNor.Blaise.Shared.Util;

namespace PritaNor.Blaise.Runtime.Session.BusinessLogic
{
    /// <summary>
    /// Enables direct access to session data. The data is kept in memory for improved responsiveness (faster retrieval).
    /// </summary>
    internal class SessionDataCache : ISessionInfoManager
    {
        /// <summary>
        /// Cache of the value read by SessionTimeOut; null until the first read, after which the
        /// configured or default value stays for the life of the process.
        /// </summary>
        private static int? _sessionTimeOut;
        /// <summary>
        /// Maps the Guid.ToString() of each session id to its cached entry; a plain Dictionary, so
        /// every access takes lock(_sessionCache). It holds sessions with or without a primary key
        /// value, including ones flagged removed.
        /// </summary>
        private Dictionary<string, StatusSessionInfo> _sessionCache;
        /// <summary>
        /// Instrument name to (primary key value to session id), both levels case-insensitive; only
        /// sessions with a non-empty key value are entered, so GetAll and RemoveInstrument see only
        /// those.
        /// </summary>
        private ConcurrentDictionary<string, ConcurrentDictionary<string, Guid>> _keyValueCollection;
        /// <summary>
        /// One lazily created updater per session data file name, shared by every instrument that
        /// resolves to that file.
        /// </summary>
        private DatabaseUpdaterDictionary _instrumentDatabaseUpdaters;
        /// <summary>
        /// Starts signalled; Copy resets it while it registers an alternative data file and looks
        /// up the source updater, and GetDatabaseUpdater waits on it before resolving an
        /// instrument's file.
        /// </summary>
        private ManualResetEvent _accessUpdatersAllowedSignal = new ManualResetEvent(true);
        /// <summary>
        /// The sole instance; its constructor runs at type initialisation and subscribes to the
        /// general updater.
        /// </summary>
        private readonly static SessionDataCache _instance = new SessionDataCache();
        private static int SessionTimeOut
        {
            get
            {
                if (!_sessionTimeOut.HasValue)
                {
                    try
                    {
                        var cfg = ConfigurationManager.AppSettings["SessionTimeOut"];
                        int t;
                        // Only whole numbers from 1 to 479 are accepted: "30" gives 30, while "0",
                        // "480", "abc" or a missing setting leave the value unset and fall through
                        // to 20 below.
                        if (cfg != null && int.TryParse(cfg, out t) && t > 0 && t < 480)
                            _sessionTimeOut = t;
                    }
                    catch { }

                    // Reached both when the setting was rejected and when reading configuration
                    // threw, since the empty catch swallows that.
                    if (!_sessionTimeOut.HasValue)
                        _sessionTimeOut = 20; // default value
                }
                return _sessionTimeOut.Value;
            }
        }

        internal static SessionDataCache Instance { get { return _instance; } }

        private SessionDataCache()
        {
            _sessionCache = new Dictionary<string, StatusSessionInfo>();
            _keyValueCollection = new ConcurrentDictionary<string, ConcurrentDictionary<string, Guid>>(StringComparer.OrdinalIgnoreCase);
            _instrumentDatabaseUpdaters = new DatabaseUpdaterDictionary();
            // A null instrument returns DatabaseUpdater.Instance without waiting on the signal, so
            // the general updater's events evict cache entries from construction onward;
            // instrument updaters are hooked up in CreateDatabaseUpdater.
            GetDatabaseUpdater(null, false).DatabaseUpdated += Instance_DatabaseUpdated;
        }

        /// <summary>
        /// Removed ids are evicted outright, while added and updated ids are evicted only when
        /// their cached entry is already closed, so open sessions stay cached. A null id list is
        /// skipped by the batch helpers.
        /// </summary>
        private void Instance_DatabaseUpdated(object sender, DatabaseUpdatedEventArgs e)
        {
            RemoveFromMemory(e.RemovedIds);
            RemoveClosedFromMemory(e.AddedIds);
            RemoveClosedFromMemory(e.UpdatedIds);
        }

        /// <summary>
        /// Returns the raw entry, including one flagged IsRemoved; callers that must hide removed
        /// sessions use GetSessionData. The lock covers only the lookup, so the returned object is
        /// shared and used without it.
        /// </summary>
        public StatusSessionInfo GetStatusInfo(Guid sessionId)
        {
            StatusSessionInfo session = null;
            lock (_sessionCache)
            {
                if (_sessionCache.TryGetValue(sessionId.ToString(), out session))
                {
                    return session;
                }
            }
            return null;
        }

        public SessionInfo GetSessionData(Guid sessionId)
        {
            var session = GetStatusInfo(sessionId);
            if (session != null && !session.IsRemoved)
            {
                return session.SessionInfo;
            }
            return null;
        }

        /// <summary>
        /// isRemoved is true only when an entry exists but is flagged removed; an unknown id
        /// returns null with isRemoved false, so callers can tell a soft-deleted session from a
        /// missing one.
        /// </summary>
        public SessionInfo GetSessionData(Guid sessionId, out bool isRemoved)
        {
            isRemoved = false;
            var session = GetStatusInfo(sessionId);
            if (session != null && !session.IsRemoved)
            {
                return session.SessionInfo;
            }
            isRemoved = session != null;
            return null;
        }

        private ConcurrentDictionary<string, Guid> GetKeyValueCollection(string instrumentID, bool createAllowed)
        {
            if (createAllowed)
            {
                // The new inner dictionary is built on every call and discarded when the
                // instrument already has one; GetOrAdd returns whichever is stored.
                return _keyValueCollection.GetOrAdd(instrumentID, new ConcurrentDictionary<string, Guid>(StringComparer.OrdinalIgnoreCase));
            }

            ConcurrentDictionary<string, Guid> keyValues;
            if (_keyValueCollection.TryGetValue(instrumentID, out keyValues))
            {
                return keyValues;
            }
            return null;
        }

        /// <summary>
        /// Reads the index only; the id returned may belong to a session no longer cached or
        /// flagged removed, which GetSessionData filters out later.
        /// </summary>
        public Guid? GetSessionID(string instrumentID, string keyValue)
        {
            var keyValues = GetKeyValueCollection(instrumentID, false);
            Guid value;
            if (keyValues != null && keyValues.TryGetValue(keyValue, out value))
            {
                return value;
            }
            return null;
        }

        public void SetSessionData(SessionInfo sessionInfo, bool existsInDatabase = false)
        {
            // Dictionary.Add throws ArgumentException when the id is already cached, including an
            // entry only flagged removed, so this cannot replace a session.
            lock (_sessionCache)
                _sessionCache.Add(sessionInfo.Id.ToString(), new StatusSessionInfo(sessionInfo));
            // A session without a key value is cached but neither indexed nor handed to an
            // updater; it reaches the database only after Update gives it a key.
            if (!String.IsNullOrEmpty(sessionInfo.PrimaryKeyValue))
            {
                SetKeyValue(sessionInfo);
                // existsInDatabase lets sessions already in storage be cached and indexed without
                // being written back.
                if (!existsInDatabase)
                {
                    GetDatabaseUpdater(sessionInfo.InstrumentName).Add(sessionInfo);
                }
            }
        }

        internal DatabaseUpdaterDictionary GetInstrumentDatabaseUpdaters()
        {
            return _instrumentDatabaseUpdaters;
        }

        internal DatabaseUpdater GetDatabaseUpdater(string instrumentID = null, bool allowAlternative = true)
        {
            // No instrument means the general updater, returned before the wait, so the
            // constructor and instrument-less Remove calls never block.
            if (String.IsNullOrEmpty(instrumentID))
                return DatabaseUpdater.Instance;

            _accessUpdatersAllowedSignal.WaitOne(); // wait for any current instrument updaters to be recreated so that the new DatabaseUpdater will be created for the new data file.

            // Throws when no instrument configuration is found; with allowAlternative it returns a
            // file registered by Copy instead of the configured one, and null when both are blank.
            string dataInterfaceFile = SessionDataFileHelper.GetInstrumentSessionDataFileName(instrumentID, allowAlternative);
            if (String.IsNullOrEmpty(dataInterfaceFile))
                return DatabaseUpdater.Instance;

            // Keyed by file name, so instruments sharing a data file share one updater, built
            // through CreateDatabaseUpdater so its events reach this cache.
            return _instrumentDatabaseUpdaters.LazyGetOrAdd(dataInterfaceFile, k => CreateDatabaseUpdater(dataInterfaceFile));
        }
        private static DatabaseUpdater CreateDatabaseUpdater(string dataInterfaceFileName)
        {
            var updater = new DatabaseUpdater(dataInterfaceFileName);
            // The method is static, so it subscribes through the singleton; each updater made here
            // feeds Instance_DatabaseUpdated.
            updater.DatabaseUpdated += Instance.Instance_DatabaseUpdated;
            return updater;
        }

        private void SetKeyValue(SessionInfo sessionInfo)
        {
            // A key value that is already mapped gets this session's id, so the index points to
            // the latest session given that key; the earlier session stays in _sessionCache but
            // drops out of GetAll and key lookups.
            GetKeyValueCollection(sessionInfo.InstrumentName, true).AddOrUpdate(sessionInfo.PrimaryKeyValue, sessionInfo.Id, (key, existingVal) => {existingVal = sessionInfo.Id; return existingVal; });
        }

        private void RemoveKeyValue(Guid sessionID)
        {
            // Finds instrument and key through GetSessionData, so for a session already flagged
            // removed or evicted nothing is found and the index is left as it is.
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
                var keyValues = GetKeyValueCollection(instrumentID, false);
                if (keyValues != null)
                {
                    Guid value;
                    // Removes the key whatever id it maps to, so if SetKeyValue has since given
                    // the key to another session, that session's mapping goes.
                    keyValues.TryRemove(keyValue, out value);
                }
            }
        }

        #region ISessionInfoManager support

        #region non-primary key
        public Guid Add(SessionInfo session)
        {
            // An empty id is replaced on the caller's object, so the returned id and session.Id
            // agree; a non-empty id that is already cached makes SetSessionData throw.
            if (session.Id.Equals(Guid.Empty))
            {
                session.Id = Guid.NewGuid();
            }
            this.SetSessionData(session);

            return session.Id;
        }

        public bool Update(SessionInfo session)
        {
            // Works on the cached object itself, so the changes below are seen by every holder
            // without re-adding; a missing or removed-flagged session makes Update do nothing and
            // return false.
            SessionInfo oldSession = GetSessionData(session.Id);
            if (oldSession != null)
            {
                // True when the cached session has no key value yet; it decides both whether the
                // new key is adopted and whether the updater gets Add or Update below.
                var hadPrimaryKeyValue = String.IsNullOrEmpty(oldSession.PrimaryKeyValue);

                // A key is adopted only once: when the cached session already has one, a different
                // key in session is ignored.
                if (hadPrimaryKeyValue && !String.IsNullOrEmpty(session.PrimaryKeyValue))
                {
                    oldSession.PrimaryKeyValue = session.PrimaryKeyValue;
                    SetKeyValue(oldSession);
                }
                // Content is replaced on every call, even with null.
                oldSession.Content = session.Content;
                var newExtendedSession = session as SessionInfo2;
                if (newExtendedSession != null)
                {
                    var oldExtendedSession = oldSession as SessionInfo2;
                    if (oldExtendedSession != null)
                    {
                        // Stamped with local time only when both the incoming and the cached
                        // objects are SessionInfo2; the cached DataEntryState is kept when the
                        // incoming one is null.
                        oldExtendedSession.LastModification = DateTime.Now;
                        if (newExtendedSession.DataEntryState != null)
                            oldExtendedSession.DataEntryState = newExtendedSession.DataEntryState;
                        var newerExtendedSession = session as SessionInfo3;
                        // Status follows the same pattern one level down: copied only when both
                        // sides are SessionInfo3 and the new value is non-empty.
                        if (newerExtendedSession != null && !String.IsNullOrEmpty(newerExtendedSession.Status))
                        {
                            var veryOldSession = oldSession as SessionInfo3;
                            if (veryOldSession != null)
                            {
                                veryOldSession.Status = newerExtendedSession.Status;
                            }
                        }
                    }
                }

                // Sessions still without a key value are not written. Example: a session added
                // without a key, then updated with "K1", is indexed under "K1" and goes to du.Add,
                // since the database never had it; later updates go to du.Update.
                if (!String.IsNullOrEmpty(oldSession.PrimaryKeyValue))
                {
                    // May block while Copy is switching an instrument's data file.
                    DatabaseUpdater du = GetDatabaseUpdater(oldSession.InstrumentName);
                    if (hadPrimaryKeyValue)
                        du.Add(oldSession);
                    else
                        du.Update(oldSession);
                }
            }

            return oldSession != null;
        }

        public void RemoveFromMemory(Guid sessionId)
        {
            // Must run before the dictionary removal: RemoveKeyValue looks the session up in
            // _sessionCache to learn its instrument and key, and once the entry is gone the index
            // entry would stay behind.
            RemoveKeyValue(sessionId);

            lock (_sessionCache)
                _sessionCache.Remove(sessionId.ToString());
        }

        /// <summary>
        /// Remove a client session from the memory cache when it is closed. Do not remove it from the database so it can be used in reporting.
        /// </summary>
        /// <param name="sessionId"></param>
        private void RemoveClosedFromMemory(Guid sessionId)
        {
            var session = GetStatusInfo(sessionId);
            if (session != null && session.IsClosed)
                RemoveFromMemory(sessionId);
        }

        public void Remove(Guid sessionId, string instrumentName = null)
        {
            var session = GetStatusInfo(sessionId);
            if (session != null)
            {
                // Soft delete: the entry stays cached so GetSessionData(out isRemoved) can report
                // it, while GetSessionData and GetById hide it; it leaves memory when a
                // DatabaseUpdated event lists it among RemovedIds.
                session.IsRemoved = true;
            }
            // With instrumentName null this goes to the general updater, not the instrument's own
            // file.
            GetDatabaseUpdater(instrumentName).Remove(sessionId);
        }

        public void RemoveInstrument(string instrumentName)
        {
            ConcurrentDictionary<string, Guid> idCache;
            // Taking the index out first makes GetAll for this instrument return empty at once;
            // sessions that never had a key value are not in the index and stay in _sessionCache.
            if (_keyValueCollection.TryRemove(instrumentName, out idCache))
            {
                if (idCache != null)
                {
                    // An exception during eviction is swallowed, leaving any sessions not yet
                    // reached cached.
                    try
                    {
                        foreach (Guid sessionId in idCache.Values)
                        {
                            lock (_sessionCache)
                                _sessionCache.Remove(sessionId.ToString());
                        }
                    }
                    catch { }
                }
            }
        }

        public SessionInfo GetById(Guid sessionId)
        {
            return GetSessionData(sessionId);
        }

        /// <summary>
        /// Built from the key index, so it lists only keyed sessions of that instrument, skips
        /// removed-flagged or evicted ones and follows dictionary order; an unknown instrument
        /// gives an empty list, not null.
        /// </summary>
        public List<SessionInfo> GetAll(string instrumentId)
        {
            var result = new List<SessionInfo>();
            var idCache = GetKeyValueCollection(instrumentId, false);
            if (idCache != null)
            {
                try
                {
                    foreach (Guid sessionId in idCache.Values)
                    {
                        var session = GetSessionData(sessionId);
                        if (session != null)
                            result.Add(session);
                    }
                }
                catch { }
            }
            return result;
        }

        /// <summary>
        /// Same walk as GetAll but through GetStatusInfo, so removed-flagged entries are included.
        /// </summary>
        public List<StatusSessionInfo> GetAllStatusInfo(string instrumentId)
        {
            var result = new List<StatusSessionInfo>();
            var idCache = GetKeyValueCollection(instrumentId, false);
            if (idCache != null)
            {
                try
                {
                    foreach (Guid sessionId in idCache.Values)
                    {
                        var session = GetStatusInfo(sessionId);
                        if (session != null)
                            result.Add(session);
                    }
                }
                catch { }
            }
            return result;
        }

        /// <summary>
        /// As the data file's manager: cached sessions whose key is at or after primaryKeyValue, in
        /// key order, at most maxResults (zero or less: all).
        /// </summary>
        public List<SessionInfo> GetSessions(string instrumentId, string primaryKeyValue, int maxResults)
        {
            // String.Compare here is culture-sensitive and case-sensitive, unlike the index.
            // Example: with keys "A", "B", "C" and primaryKeyValue "B", "B" and "C" pass; a null
            // or empty primaryKeyValue lets all pass.
            var result = GetAll(instrumentId).FindAll(s => String.IsNullOrEmpty(primaryKeyValue) || String.Compare(primaryKeyValue, s.PrimaryKeyValue) <= 0);
            result.Sort(SessionInfoComparer.Instance);
            // Example: five matches with maxResults 2 give RemoveRange(2, 3), keeping the first
            // two after sorting.
            if (maxResults > 0 && result.Count > maxResults)
                result.RemoveRange(maxResults, result.Count - maxResults);
            return result;
        }

        #endregion

        #region Deprecated, not supported.

        /// <summary>
        /// [Deprecated] Do not use!
        /// </summary>
        /// <param name="instrumentName"></param>
        /// <param name="primaryKeyValue"></param>
        /// <returns></returns>
        public SessionInfo GetByKeyValue(string instrumentName, string primaryKeyValue)
        {
            Guid? sessionId = GetSessionID(instrumentName, primaryKeyValue);
            return (sessionId != null)
                ? GetSessionData(sessionId.Value)
                : null;
        }

        /// <summary>
        /// isRemoved stays false both for an unknown key and for a known key whose session was
        /// evicted; it is true only for a cached session flagged removed.
        /// </summary>
        public SessionInfo GetByKeyValue(string instrumentName, string primaryKeyValue, out bool isRemoved)
        {
            Guid? sessionId = GetSessionID(instrumentName, primaryKeyValue);
            if (sessionId != null)
                return GetSessionData(sessionId.Value, out isRemoved);
            isRemoved = false;
            return null;
        }

        /// <summary>
        /// [Deprecated] Do not use!
        /// </summary>
        /// <param name="instrumentName"></param>
        /// <param name="sessionId"></param>
        /// <param name="primaryKeyValue"></param>
        /// <returns></returns>
        public Guid? UpdateByKeyValue(string instrumentName, Guid sessionId, string primaryKeyValue)
        {
            // When the key value already belongs to another session, the given session is removed
            // and the existing id is returned instead.
            SessionInfo sessionUsed = this.GetByKeyValue(instrumentName, primaryKeyValue);
            // Only a live session counts as holding the key: GetByKeyValue hides removed-flagged
            // ones, so their key can be taken over.
            if (sessionUsed != null && sessionUsed.Id != sessionId)
            {
                this.Remove(sessionId, instrumentName);
                return sessionUsed.Id;
            }

            //this session to update
            var session = GetById(sessionId);
            if (session != null)
            {
                // The key is changed on the cached object and indexed, but the old key's index
                // entry stays and nothing goes to an updater here. Null is returned both on
                // success and when the session is not cached.
                session.PrimaryKeyValue = primaryKeyValue;
                SetKeyValue(session);
            }
            return null;
        }

        /// <summary>
        /// [Deprecated] Do not use!
        /// </summary>
        /// <param name="session"></param>
        public void Save(SessionInfo session)
        {
            // A removed-flagged session that is still cached reads as absent here, so it goes to
            // Add, where SetSessionData throws for its id.
            if (this.GetSessionData(session.Id) != null)
                this.Update(session);
            else
                this.Add(session);
        }

        /// <summary>
        /// [Deprecated] Do not use!
        /// </summary>
        /// <param name="sessions"></param>
        public void Add(IEnumerable<SessionInfo> sessions)
        {
            if (sessions != null)
            {
                // An exception from one item stops the loop, leaving earlier items applied; the
                // other batch methods behave the same way.
                foreach (SessionInfo session in sessions)
                    this.Add(session);
            }
        }

        /// <summary>
        /// [Deprecated] Do not use!
        /// </summary>
        /// <param name="sessions"></param>
        public void Update(IEnumerable<SessionInfo> sessions)
        {
            if (sessions != null)
            {
                foreach (SessionInfo session in sessions)
                    this.Update(session);
            }
        }

        /// <summary>
        /// [Deprecated] Do not use!
        /// </summary>
        /// <param name="sessions"></param>
        public void Save(IEnumerable<SessionInfo> sessions)
        {
            if (sessions != null)
            {
                foreach (SessionInfo session in sessions)
                    this.Save(session);
            }
        }

        /// <summary>
        /// [Deprecated] Do not use!
        /// </summary>
        /// <param name="sessionIds"></param>
        public void Remove(IEnumerable<Guid> sessionIds, string instrumentName = null)
        {
            if (sessionIds != null)
            {
                foreach (Guid sessionId in sessionIds)
                    this.Remove(sessionId, instrumentName);
            }
        }

        /// <summary>
        /// [Deprecated] Do not use!
        /// </summary>
        public void UpdateStatus(IEnumerable<StatusInfo> statuses)
        {
            if (statuses != null)
            {
                foreach (StatusInfo status in statuses)
                {
                }
            }
        }

        /// <summary>
        /// The DatabaseUpdated handler feeds this the removed ids.
        /// </summary>
        public void RemoveFromMemory(IEnumerable<Guid> sessionIds)
        {
            if (sessionIds != null)
            {
                foreach (Guid sessionId in sessionIds)
                    this.RemoveFromMemory(sessionId);
            }
        }

        /// <summary>
        /// Remove an enumerable set of client session from the memory cache when they are closed. Do not remove them from the database so they can be used in reporting.
        /// </summary>
        /// <param name="sessionIds"></param>
        private void RemoveClosedFromMemory(IEnumerable<Guid> sessionIds)
        {
            // Used for added and updated ids, evicting only those already closed.
            if (sessionIds != null)
            {
                foreach (Guid sessionId in sessionIds)
                    this.RemoveClosedFromMemory(sessionId);
            }
        }

        #endregion

        #endregion

        #region copy
        /// <summary>
        /// Points an instrument at targetFile and copies its sessions there from its configured
        /// file. The file switch happens while the signal is reset; then both updaters are
        /// suspended for the copy from one file manager to the other and resumed on success or
        /// failure.
        /// </summary>
        public virtual void Copy(string targetFile, string instrumentId)
        {
            // With allowAlternative false this is the configured file, ignoring any file set by an
            // earlier Copy, so a second Copy reads from the configured file again.
            string currentDataInterfaceFileName = SessionDataFileHelper.GetInstrumentSessionDataFileName(instrumentId, false); // instrument config file name or configured app setting file name.
            currentDataInterfaceFileName = (currentDataInterfaceFileName == null) ? "" : currentDataInterfaceFileName;
            targetFile = (targetFile == null) ? "" : targetFile;
            // Trimmed, case-insensitive comparison: a target of " Data.db " against a configured
            // "data.db" returns without doing anything.
            if (String.Equals(currentDataInterfaceFileName.Trim(), targetFile.Trim(), StringComparison.OrdinalIgnoreCase))
                return; // already using new session data input file for instrument

            _accessUpdatersAllowedSignal.Reset(); // prevents instrument updaters to by created while there is a copy operation
            DatabaseUpdater sourceUpdater = null;
            DatabaseUpdater destinationUpdater = null;
            try
            {

            // From here GetInstrumentSessionDataFileName returns targetFile for this instrument
            // when alternatives are allowed, so new writes resolve to the destination updater.
            SessionDataFileHelper.SetAlternativeInstrumentSessionDataFileName(instrumentId, targetFile);

            // No configured file means the instrument has been writing through the general
            // updater.
            if (String.IsNullOrEmpty(currentDataInterfaceFileName))
                sourceUpdater = DatabaseUpdater.Instance; // the general updater
            else
            {
                Lazy<DatabaseUpdater> updater;
                // Takes only an updater entry that already exists; Lazy.Value below creates the
                // updater if its factory has not yet run.
                GetInstrumentDatabaseUpdaters().TryGetValue(currentDataInterfaceFileName, out updater);
                if (updater != null)
                    sourceUpdater = updater.Value;  // will be null if there never was an instrument updater for the current data interface source.
            }

            }
            finally
            {
                // Set in finally so a failure while registering the alternative or looking up the
                // source cannot leave GetDatabaseUpdater callers blocked.
                _accessUpdatersAllowedSignal.Set();
            }

            // Keyed by targetFile, the same key GetDatabaseUpdater now resolves for this
            // instrument, so later writes and this copy share one destination updater.
            destinationUpdater = GetInstrumentDatabaseUpdaters().LazyGetOrAdd(targetFile, k => CreateDatabaseUpdater(targetFile));

            try
            {
                // Each Suspend is matched by a Resume on both exit paths; the source is suspended
                // only when one was found.
                destinationUpdater.Suspend();
                if (sourceUpdater != null)
                    sourceUpdater.Suspend();

                var fileHelper = new SessionDataFileHelper();
                // An empty current name makes CreateManagerFactory fall back to the default
                // session data file under DeployPath.
                var sourceManager = fileHelper.CreateManagerFactory(currentDataInterfaceFileName).SessionInfoManager;
                var targetManager = fileHelper.CreateManagerFactory(targetFile).SessionInfoManager;

                // Reads every session of the instrument straight from the source file's manager,
                // not from this cache.
                var sourceSessions = sourceManager.GetAll(instrumentId);

                targetManager.Save(sourceSessions);

                destinationUpdater.Resume();
                if (sourceUpdater != null)
                    sourceUpdater.Resume();
            }
            catch (Exception e)
            {
                // Each Resume has its own try, so a failing one neither skips the other nor hides
                // the copy error.
                try { if (destinationUpdater != null) { destinationUpdater.Resume(); } }
                catch (Exception) { }
                try { if (sourceUpdater != null) { sourceUpdater.Resume(); } }
                catch (Exception) { }

                // Only e.Message is carried over; the original exception is not attached as an
                // inner exception, and the alternative file set earlier stays registered.
                throw new Exception(String.Format(
                    "Copy sessions failed for instrument '{0}', data interface source='{1}', destination='{2}'.\n" +
                    "Details: {3}", instrumentId, currentDataInterfaceFileName, targetFile, e.Message));
            }
        }
        #endregion
    }

}
