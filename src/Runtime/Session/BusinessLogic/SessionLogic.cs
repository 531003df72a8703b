using System;
using System.Collections.Generic;
using DataObjects = PritaNor.Blaise.Runtime.Session.DataLayer.DataObjects;
using PritaNor.Blaise.Runtime.Session.DataLayer.ManagerObjects;
using PritaNor.Blaise.Runtime.DataContract.Session;

namespace PritaNor.Blaise.Runtime.Session.BusinessLogic
{
    /// <summary>
    /// Session operations for questionnaire instruments. Writes go through the in-memory
    /// SessionDataCache, and reads check the cache first and then fall back to the stored data.
    /// </summary>
    public class SessionLogic
    {
        /// <summary>
        /// Virtual so that a caller can supply its own manager factory. A null file name is passed
        /// through to SessionDataFileHelper unchanged.
        /// </summary>
        public virtual IManagerFactory CreateManagerFactory(string dataInterfaceFileName = null)
        {
            return new SessionDataFileHelper().CreateManagerFactory(dataInterfaceFileName);
        }

        /// <summary>
        /// Returns the manager over the stored data. The cache is bypassed, so use this for reads
        /// that miss the cache and for removals on disk.
        /// </summary>
        internal ISessionInfoManager GetSessionInfoDataManager(string dataInterfaceFileName)
        {
            return CreateManagerFactory(dataInterfaceFileName).SessionInfoManager;
        }

        /// <summary>
        /// The file name is ignored and the shared cache is always returned, so adds, updates,
        /// removes and saves reach the cache rather than the data file directly.
        /// </summary>
        internal ISessionInfoManager GetSessionInfoManager(string dataInterfaceFileName)
        {
            return SessionDataCache.Instance;
        }

        /// <summary>
        /// Gets the filname of the dataInterface of the selected instrument
        /// </summary>
        /// <param name="instrumentId">instrument name</param>
        /// <param name="allowAlternative">allows alternative datasource (as defined in AlternativeDataSource in SessionInfo.xml) for environment</param>
        /// <returns>dataInterface file name</returns>
        internal string GetDataInterfaceFile(string instrumentId, bool allowAlternative = true)
        {
            string dataInterface = null;
            // A null or empty instrument id gives a null file name instead of a lookup.
            if (!string.IsNullOrEmpty(instrumentId))
            {
                dataInterface = SessionDataFileHelper.GetInstrumentSessionDataFileName(instrumentId, allowAlternative);
            }
            return dataInterface;
        }

        /// <summary>
        /// Adds new session with unique session id (guid), unused.
        /// </summary>
        /// <returns>session id</returns>
        public virtual Guid AddSession(string instrumentName, string primaryKeyValue)
        {
            string dataInterface = GetDataInterfaceFile(instrumentName);
            ISessionInfoManager manager = GetSessionInfoManager(dataInterface);
            // A new session always starts as OPEN, with creation and modification stamped to the
            // same local time.
            DataObjects.SessionInfo3 info = new DataObjects.SessionInfo3
            {
                InstrumentName = instrumentName,
                PrimaryKeyValue = primaryKeyValue,
                Id = Guid.NewGuid(),
                Creation = DateTime.Now,
                LastModification = DateTime.Now,
                Status = Enum.GetName(typeof(SessionStatus), SessionStatus.Active)
            };
            return manager.Add(info);
        }

        /// <summary>
        /// Update the session info
        /// </summary>
        /// <param name="data">new session parameters</param>
        public virtual void Update(ISessionInfo data)
        {
            string dataInterface = GetDataInterfaceFile(data.InstrumentName);
            ISessionInfoManager manager = GetSessionInfoManager(dataInterface);

            DataObjects.SessionInfo info = data.ToDataLayerData3();
            // If the cache rejects the update, the id is looked up again, which also pulls a
            // stored record into the cache, and then the update is tried once more. The result of
            // that second try is not used.
            if (!manager.Update(info))
            {
                SessionInfo existingInfo = new SessionInfo();

                // Make sure there is not another record somewhere with the same Id
                bool updated = false;
                if (TryGetInfoById(data.Id, data.InstrumentName, existingInfo))
                {
                    updated = manager.Update(info);
                }
            }
        }

        /// <summary>
        /// Removes sessioninfo with sessionid
        /// </summary>
        /// <param name="sessionId">session id</param>
        public virtual void Remove(Guid sessionId, string instrumentName = null)
        {
            string dataInterface = null;
            // Without an instrument name the file name stays null, and the cache is still used
            // because GetSessionInfoManager ignores it.
            if (!string.IsNullOrEmpty(instrumentName))
            {
                dataInterface = GetDataInterfaceFile(instrumentName);
            }
            ISessionInfoManager manager = GetSessionInfoManager(dataInterface);
            manager.Remove(sessionId, instrumentName);
        }

        /// <summary>
        /// Removes the sessioninfos of the instrument
        /// </summary>
        /// <param name="instrumentName">instrument name</param>
        public virtual void RemoveInstrument(string instrumentName)
        {
            // The instrument is removed in two steps: first from the cache, then from the stored
            // data, so that a later read cannot reload its sessions from disk.
            string dataInterface = GetDataInterfaceFile(instrumentName);
            ISessionInfoManager manager = GetSessionInfoManager(dataInterface);
            manager.RemoveInstrument(instrumentName);
            
            // Also remove from the disk.
            ISessionInfoManager dataManager = GetSessionInfoDataManager(dataInterface);
            dataManager.RemoveInstrument(instrumentName);
        }

        /// <summary>
        /// Gets information of the session with sessionid.
        /// </summary>
        /// <param name="sessionId">session Id</param>
        /// <returns>Sessioninfo with sessionId, or null if id not found.</returns>
        public virtual SessionInfo GetInfoById(Guid sessionId, string instrumentName = null)
        {
            SessionInfo info = new SessionInfo();
            if (TryGetInfoById(sessionId, instrumentName, info))
            {
                return info;
            }
            return null;
        }

        /// <summary>
        /// Gets information of the session with sessionid.
        /// </summary>
        /// <param name="sessionId">session Id</param>
        /// <returns>Sessioninfo with sessionId, or null if id not found.</returns>
        public virtual SessionInfo2 GetInfoById2(Guid sessionId, string instrumentName = null)
        {
            SessionInfo2 info = new SessionInfo2();
            if (TryGetInfoById(sessionId, instrumentName, info))
            {
                return info;
            }
            return null;
        }

        /// <summary>
        /// Fills target and returns true when the session is found. A cached entry marked as
        /// removed hides any stored copy and gives false without reading the disk.
        /// </summary>
        public virtual bool TryGetInfoById(Guid sessionId, string instrumentName, ISessionInfo target)
        {
            DataObjects.SessionInfo info = null;

            StatusSessionInfo statusInfo = SessionDataCache.Instance.GetStatusInfo(sessionId);
            if (statusInfo != null)
            {
                if (statusInfo.IsRemoved)
                {
                    return false;
                }
                info = statusInfo.SessionInfo;
            }
            if (info == null)
            {
                // Alternative data sources are not allowed for this read, so the lookup only uses
                // the instrument's own data file.
                string dataInterface = GetDataInterfaceFile(instrumentName, false);
                ISessionInfoManager manager = GetSessionInfoDataManager(dataInterface);
                info = manager.GetById(sessionId);
                if (info != null)
                {
                    // Pull this info into cache, for faster access in future
                    SessionDataCache.Instance.SetSessionData(info);
                }
            }
            if (info != null)
            {
                info.CopyTo(target);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Gets information of the session with identifier value.
        /// </summary>
        /// <param name="primaryKeyValue">unique identifier value instance</param>
        /// <returns>Sessioninfo with identifier value, null if nothing found</returns>
        public virtual SessionInfo GetInfoByKeyValue(string instrumentName, string primaryKeyValue)
        {
            SessionInfo info = new SessionInfo();
            if (TryGetInfoByKeyValue(instrumentName, primaryKeyValue, info))
            {
                return info;
            }
            return null;
        }
        /// <summary>
        /// Gets information of the session with identifier value.
        /// </summary>
        /// <param name="primaryKeyValue">unique identifier value instance</param>
        /// <returns>Sessioninfo with identifier value, null if nothing found</returns>
        public virtual SessionInfo2 GetInfoByKeyValue2(string instrumentName, string primaryKeyValue)
        {
            SessionInfo2 info = new SessionInfo2();
            if (TryGetInfoByKeyValue(instrumentName, primaryKeyValue, info))
            {
                return info;
            }
            return null;
        }

        /// <summary>
        /// Same lookup order as TryGetInfoById, keyed on instrument and primary key value. The
        /// removed flag from the cache stops the fallback to the disk.
        /// </summary>
        public virtual bool TryGetInfoByKeyValue(string instrumentName, string primaryKeyValue, ISessionInfo target)
        {
            string dataInterface = GetDataInterfaceFile(instrumentName, false);
            ISessionInfoManager sessionInfoManager = GetSessionInfoManager(dataInterface);

            DataObjects.SessionInfo info = null;
            bool removed = false;

            info = SessionDataCache.Instance.GetByKeyValue(instrumentName, primaryKeyValue, out removed);
            if (info == null && !removed)
            {
                info = GetSessionInfoDataManager(dataInterface).GetByKeyValue(instrumentName, primaryKeyValue);
                if (info != null)
                {
                    // Pull this info into cache, for faster access in future
                    SessionDataCache.Instance.SetSessionData(info);
                }
            }
            if (info != null)
            {
                info.CopyTo(target);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Updates the session with the primary key value
        /// </summary>
        /// <param name="sessionId">session id</param>
        /// <returns>Returns the NEW sessionId or the same existing sessionId  (null, if identifier_value does not exist)</returns>
        public virtual Guid? UpdateByKeyValue(string instrumentName, Guid sessionId, string primaryKeyValue)
        {
            // Per the summary, this returns either a new or the same session id, or null when the
            // key value does not exist.
            string dataInterface = GetDataInterfaceFile(instrumentName);
            ISessionInfoManager manager = GetSessionInfoManager(dataInterface);
            // Update existing session
            return manager.UpdateByKeyValue(instrumentName, sessionId, primaryKeyValue);
        }

        /// <summary>
        /// Closes session with sessionid
        /// </summary>
        /// <param name="sessionId">sessionid</param>
        /// <param name="status">session status</param>
        public virtual void CloseSession(Guid sessionId, SessionStatus status = SessionStatus.Closed, string instrumentName = null)
        {
            // For a cached session the status is set on the cached info itself. It is queued as a
            // full update only when the session has a primary key value. A cached session without
            // a key value gets no database write here.
            StatusSessionInfo info = SessionDataCache.Instance.GetStatusInfo(sessionId);
            if (info != null)
            {
                info.Status = status;
                if (!string.IsNullOrEmpty(info.SessionInfo.PrimaryKeyValue))
                {
                    // this is a keyvalue identified session, store the whole session info.
                    SessionDataCache.Instance.GetDatabaseUpdater(instrumentName).Update(info.SessionInfo);
                    return;
                }
            }
            else
            {
                // For a session that is not in the cache, only a status change is queued, keyed on
                // the id.
                SessionDataCache.Instance.GetDatabaseUpdater(instrumentName).UpdateStatus(sessionId, status);
            }
        }

        /// <summary>
        /// Saves SessionInfo to the database. 
        /// </summary>
        /// <param name="data">SessionInfo to save</param>
        public virtual void Save(ISessionInfo data)
        {
            string dataInterface = GetDataInterfaceFile(data.InstrumentName);
            ISessionInfoManager manager = GetSessionInfoManager(dataInterface);
            DataObjects.SessionInfo info = data.ToDataLayerData3();
            // The manager may assign an id during the save. When the caller passed Guid.Empty,
            // that assigned id is copied back into data.
            manager.Save(info);

            // Keep the Id of the new session, if none was previously known
            if (data.Id.Equals(Guid.Empty))
            {
                if (!info.Id.Equals(data.Id))
                {
                    data.Id = info.Id;
                }
            }
        }

        /// <summary>
        /// Gets all the sessionInfo's
        /// </summary>
        /// <returns>sessioninfos</returns>
        public virtual SessionInfo[] GetAll(string instrumentId)
        {
            return GetAllData(instrumentId).ToDataContractData();
        }

        /// <summary>
        /// Gets all the sessionInfo's
        /// </summary>
        /// <returns>sessioninfos</returns>
        public virtual SessionInfo2[] GetAll2(string instrumentId)
        {
            return GetAllData(instrumentId).ToDataContractData2();
        }

        /// <summary>
        /// Merges cached and stored sessions. Cached entries win by id, including removed ones,
        /// which are listed in resultIds so their stored copies stay hidden. Order is cache first,
        /// then the stored items that are not in the cache.
        /// </summary>
        private List<DataObjects.SessionInfo> GetAllData(string instrumentId)
        {
            List<StatusSessionInfo> cachedSessions = SessionDataCache.Instance.GetAllStatusInfo(instrumentId);
            List<Guid> resultIds = new List<Guid>();
            List<DataObjects.SessionInfo> result = new List<DataObjects.SessionInfo>();
            foreach (StatusSessionInfo info in cachedSessions)
            {
                Guid id = info.SessionInfo.Id;
                resultIds.Add(id);
                if (!info.IsRemoved)
                {
                    result.Add(info.SessionInfo);
                }
            }
            string dataInterface = GetDataInterfaceFile(instrumentId, false);
            foreach (DataObjects.SessionInfo info in GetSessionInfoDataManager(dataInterface).GetAll(instrumentId))
            {
                if (!resultIds.Contains(info.Id))
                {
                    result.Add(info);
                }
            }
            return result;
        }

        /// <summary>
        /// Returns at most maxResults sessions whose key is at or after primaryKeyValue, sorted by
        /// key. A maxResults of zero or less means no limit.
        /// </summary>
        private List<DataObjects.SessionInfo> GetDataSessions(string instrumentId, string primaryKeyValue, int maxResults)
        {
            List<StatusSessionInfo> cachedSessions = SessionDataCache.Instance.GetAllStatusInfo(instrumentId);
            List<Guid> resultIds = new List<Guid>();
            List<DataObjects.SessionInfo> result = new List<DataObjects.SessionInfo>();
            int removed = 0;
            foreach (StatusSessionInfo info in cachedSessions)
            {
                Guid id = info.SessionInfo.Id;
                resultIds.Add(id);
                if (!info.IsRemoved)
                {
                    AddItem(result, primaryKeyValue, maxResults, info.SessionInfo);
                }
                else
                {
                    removed++;
                }
            }
            string dataInterface = GetDataInterfaceFile(instrumentId, false);
            // Removed cached entries may still match rows on disk that will then be skipped, so
            // the disk query asks for that many more. Example: maxResults 10 with 3 removed asks
            // for 13.
            foreach (DataObjects.SessionInfo info in GetSessionInfoDataManager(dataInterface).GetSessions(instrumentId, primaryKeyValue, maxResults > 0 ? maxResults + removed : maxResults))
            {
                if (!resultIds.Contains(info.Id))
                {
                    AddItem(result, primaryKeyValue, maxResults, info);
                }
            }
            // Trims the merged list back to the limit. Stored items can push cached items past the
            // cap.
            if (maxResults > 0 && result.Count > maxResults)
            {
                result.RemoveRange(maxResults, result.Count - maxResults);
            }
            return result;
        }

        /// <summary>
        /// Inserts info in key order. Items with an empty key, items whose key sorts before
        /// primaryKeyValue, and items whose key equals one already in the list (BinarySearch finds
        /// it) are all dropped. Items that would land at or after position maxResults are also
        /// skipped.
        /// </summary>
        private void AddItem(List<DataObjects.SessionInfo> list, string primaryKeyValue, int maxResults, DataObjects.SessionInfo info)
        {
            // Ignore null values
            bool useInfo = !string.IsNullOrEmpty(info.PrimaryKeyValue);

            // Check primaryKeyValue
            if (!string.IsNullOrEmpty(primaryKeyValue) && useInfo)
            {
                useInfo = primaryKeyValue.CompareTo(info.PrimaryKeyValue) <= 0;
            }
            if (useInfo)
            {
                int index = list.BinarySearch(info, SessionInfoComparer.Instance);
                if (index < 0)
                {
                    // The bitwise complement gives the insert position
                    int insertIndex = ~index;
                    if (maxResults <= 0 || insertIndex < maxResults)
                    {
                        list.Insert(insertIndex, info);
                    }
                }
            }
        }

        /// <summary>
        /// Gets the sessioninfos above primarykeyvalue
        /// </summary>
        /// <param name="primaryKeyValue">primarykeyvalue</param>
        /// <returns>Sessioninfos above primarykeyvalue, null if nothing was found.</returns>
        public virtual SessionInfo2[] GetSessions(string instrumentId, string primaryKeyValue, int maxResults)
        {
            List<DataObjects.SessionInfo> result = GetDataSessions(instrumentId, primaryKeyValue, maxResults);
            return result.ToDataContractData2();
        }

        /// <summary>
        /// Flushes the shared updater first, then every per-instrument updater. Updater.Value.Value
        /// suggests each dictionary entry holds a Lazy whose Value is the updater.
        /// </summary>
        public static void Flush()
        {
            SessionDataCache.Instance.GetDatabaseUpdater().Flush();
            foreach (var updater in SessionDataCache.Instance.GetInstrumentDatabaseUpdaters())
            {
                updater.Value.Value.Flush();
            }
        }

        public virtual void Copy(string newDataInterfaceFileName, string instrumentId)
        {
            SessionDataCache.Instance.Copy(newDataInterfaceFileName, instrumentId);
        }
    }
}
