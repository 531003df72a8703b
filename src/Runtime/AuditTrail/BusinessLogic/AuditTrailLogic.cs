/*
 * Entry point for audit-trail data: writes are buffered per data store, while reads and deletes go
 * straight to the store. AddEvents and SpecifyKeyValue send records to a DatabaseUpdater chosen by
 * the instrument's configured file name. They start a background write once that updater's buffer
 * passes its threshold; otherwise the updater's timer writes the records later. Queries and
 * deletes look up the same file name, build a fresh manager factory and convert data-contract
 * filters with ToDataLayerCondition. Flush makes every known updater write on the calling thread.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using PritaNor.Blaise.Runtime.AuditTrail.DataLayer;
using PritaNor.Blaise.Runtime.DataContract.AuditTrail;

namespace PritaNor.Blaise.Runtime.AuditTrail.BusinessLogic
{
    public class AuditTrailLogic
    {
        /// <summary>
        /// Shared updater for instruments without their own file; its buffer writes to the default
        /// AuditTrailData.db store.
        /// </summary>
        private static DatabaseUpdater _defaultDatabaseUpdater;

        /// <summary>
        /// One updater per distinct file name, so instruments that share a file also share a
        /// buffer.
        /// </summary>
        private static DatabaseUpdaterDictionary _instrumentDatabaseUpdaters;

        /// <summary>
        /// Runs once per process, so the default updater and its buffer last as long as the
        /// process.
        /// </summary>
        static AuditTrailLogic()
        {
            _defaultDatabaseUpdater = CreateDatabaseUpdater();
            _instrumentDatabaseUpdaters = new DatabaseUpdaterDictionary();
        }

        private static void DatabaseUpdated(object sender, DatabaseUpdatedEventArgs e)
        {
            
        }

        public virtual void AddEvents(EventInfoCollection events)
        {
            if (events == null)
            {
                return;
            }
            #region Event Timestamps
            List<DataLayer.EventInfo> newEvents = new List<DataLayer.EventInfo>();
            foreach (var e in events.Events)
            {
                // Keeps events whose year is last year or later by the local clock. If the current
                // year is Y, an event stamped Y-2 is traced and dropped, while a future-dated
                // event passes.
                if (e.TimeStamp.Year >= DateTime.Now.Year - 1)
                {
                    newEvents.Add(new DataLayer.EventInfo()
                    {
                        InstrumentId = events.InstrumentId,
                        SessionId = events.SessionId,
                        TimeStamp = e.TimeStamp,
                        Content = e.Content
                    });
                }
                else
                {
                    Trace.TraceWarning(string.Format("AuditTrailLogic: Skipped event for instrument {0} with unexpected date {1} : {2}", 
                        events.InstrumentId, e.TimeStamp, e.Content));
                }
            }
            #endregion

            // Looking up the updater reads the instrument configuration on every call, and that
            // read throws if the configuration cannot be read.
            DatabaseUpdater databaseUpdater = GetDatabaseUpdater(events.InstrumentId);
            var noOfAddedEvents = databaseUpdater.AddEventsToBuffer(newEvents);
            // The returned count is the size of the whole buffer, not just this batch, and it is 0
            // while a write is running. For example, 480 buffered plus 30 new gives 510 > 500 and
            // starts a background write. At exactly 500 no write starts here, and the timer writes
            // the batch instead.
            if (noOfAddedEvents > DatabaseUpdater.MinEventsThreshold)
            {
                databaseUpdater.StartWriteData();
            }
        }

        internal static DatabaseUpdater GetDatabaseUpdater(Guid instrumentID)
        {
            var dataInterfaceFile = AuditTrailDataFileHelper.GetInstrumentAuditTrailDataFileName(instrumentID);

            // File names that are null, empty or whitespace-only all end up here.
            if (string.IsNullOrEmpty(dataInterfaceFile))
            {
                return _defaultDatabaseUpdater;
            }

            // The lazy dictionary creates exactly one updater per file name, even when threads
            // race on first use.
            return _instrumentDatabaseUpdaters.LazyGetOrAdd(dataInterfaceFile, k => CreateDatabaseUpdater(dataInterfaceFile));
        }

        private static DatabaseUpdater CreateDatabaseUpdater(string dataInterfaceFileName = null)
        {
            var databaseUpdater = new DatabaseUpdater(new AuditTrailBuffer(), dataInterfaceFileName);
            databaseUpdater.DatabaseUpdated += DatabaseUpdated;
            return databaseUpdater;
        }

        public virtual DataContract.AuditTrail.EventInfo[] GetSessionEvents(Guid instrumentID, Guid sessionId, DataContract.AuditTrail.Condition filter)
        {
            // Reads go straight to the store, so events still held in an updater's buffer are not
            // returned until they have been written.
            var dm = AuditTrailDataFileHelper.GetEventInfoDataManager(AuditTrailDataFileHelper.GetInstrumentAuditTrailDataFileName(instrumentID));
            #region Convert Condition to DataLayer Condition
            List<SessionEventInfo> events = dm.GetSessionEvents(instrumentID, sessionId, ToDataLayerCondition(filter));
            #endregion

            #region Convert DataLayer EventInfo to DataContract EventInfo
            List<DataContract.AuditTrail.EventInfo> eventInfos = new List<DataContract.AuditTrail.EventInfo>();
            foreach (SessionEventInfo se in events)
            {
                eventInfos.Add(new DataContract.AuditTrail.EventInfo() { Content = se.Content, TimeStamp = se.TimeStamp });
            }
            #endregion
            return eventInfos.ToArray();
        }

        /// <summary>
        /// Converts the filter tree recursively. A null filter, an unknown kind, or any node with
        /// an argument that converts to null yields null for that whole subtree, so And(Simple,
        /// null) becomes null.
        /// </summary>
        private static DataLayer.Condition ToDataLayerCondition(DataContract.AuditTrail.Condition filter)
        {
            if (filter != null)
            {
                switch (filter.Kind)
                {
                    case DataContract.AuditTrail.ConditionKind.Simple:
                        DataContract.AuditTrail.SimpleCondition sc = (filter as DataContract.AuditTrail.SimpleCondition);

                        // The compare operator is mapped by enum member name, so the two
                        // CompareOperator enums must keep matching names. Enum.Parse throws on a
                        // name the data-layer enum lacks.
                        DataLayer.SimpleCondition sCondition = new DataLayer.SimpleCondition()
                        {
                            TimeStamp = sc.TimeStamp,
                            CompareOperator = (DataLayer.CompareOperator)((Enum.Parse(
                                    typeof(DataLayer.CompareOperator),
                                    Enum.GetName(typeof(DataContract.AuditTrail.CompareOperator), sc.CompareOperator))))
                        };

                        return sCondition;

                    case DataContract.AuditTrail.ConditionKind.Not:
                        DataLayer.Condition notCond = ToDataLayerCondition((filter as DataContract.AuditTrail.NotCondition).Argument);
                        if (notCond != null)
                        {
                            return new DataLayer.NotCondition()
                            {
                                Argument = notCond,
                            };
                        }
                        break;
                    case DataContract.AuditTrail.ConditionKind.And:
                    case DataContract.AuditTrail.ConditionKind.Or:
                        DataContract.AuditTrail.BinaryLogicalCondition blc = (filter as DataContract.AuditTrail.BinaryLogicalCondition);
                        DataLayer.Condition firstDataArg = ToDataLayerCondition(blc.FirstArgument);
                        DataLayer.Condition secondDataArg = ToDataLayerCondition(blc.SecondArgument);

                        if (firstDataArg != null && secondDataArg != null)
                        {
                            // And and Or share the same conversion and differ only in the node
                            // type built here.
                            if (filter.Kind == DataContract.AuditTrail.ConditionKind.Or)
                            {
                                return new DataLayer.OrCondition()
                                {
                                    FirstArgument = firstDataArg,
                                    SecondArgument = secondDataArg,
                                };
                            }
                            else
                            {
                                return new DataLayer.AndCondition()
                                {
                                    FirstArgument = firstDataArg,
                                    SecondArgument = secondDataArg,
                                };
                            }
                        }
                        break;
                }
            }
            return null;
        }

        public virtual Guid[] GetSessionIds(Guid instrumentID, DataContract.AuditTrail.Condition filter)
        {
            var dm = AuditTrailDataFileHelper.GetEventInfoDataManager(AuditTrailDataFileHelper.GetInstrumentAuditTrailDataFileName(instrumentID));
            Dictionary<Guid, List<DataContract.AuditTrail.EventInfo>> sessionInfostmp = new Dictionary<Guid, List<DataContract.AuditTrail.EventInfo>>();
            return dm.GetSessionIds(instrumentID, ToDataLayerCondition(filter)).ToArray();
        }

        /// <summary>
        /// Writes every buffer on the calling thread, starting with the default updater. An updater
        /// that is already in the middle of a write skips its flush.
        /// </summary>
        public static void Flush()
        {
            _defaultDatabaseUpdater.Flush();

            foreach (var updater in _instrumentDatabaseUpdaters)
            {
                // The pair's value is a Lazy, so the second Value unwraps the updater itself.
                updater.Value.Value.Flush();
            }
        }

        public void DeleteSessionEvents(Guid instrumentID, Guid sessionID)
        {
            // Removes the stored events first, then the session's key record. Records still held
            // in an updater's buffer are not touched and are written later.
            IManagerFactory managerFactory = AuditTrailDataFileHelper.CreateManagerFactory(AuditTrailDataFileHelper.GetInstrumentAuditTrailDataFileName(instrumentID));
            managerFactory.EventInfoManager.DeleteSessionEvents(instrumentID, sessionID);
            managerFactory.SessionInfoManager.Delete(instrumentID, sessionID);
        }

        public void DeleteEvents(Guid instrumentID, DataContract.AuditTrail.Condition condition)
        {
            IManagerFactory managerFactory = AuditTrailDataFileHelper.CreateManagerFactory(AuditTrailDataFileHelper.GetInstrumentAuditTrailDataFileName(instrumentID));
            var dataCondition = ToDataLayerCondition(condition);
            // A supplied condition that cannot be converted deletes nothing. Only an explicit null
            // condition reaches the store with null.
            if (condition != null && dataCondition == null)
            {
                return;
            }
            managerFactory.EventInfoManager.DeleteEvents(instrumentID, dataCondition);

            // With no condition, the instrument's session key records are removed as well.
            if (condition == null)
            {
                managerFactory.SessionInfoManager.Delete(instrumentID);
            }
        }

        public void SpecifyKeyValue(Guid instrumentID, Guid sessionID, string keyValue)
        {
            DatabaseUpdater databaseUpdater = GetDatabaseUpdater(instrumentID);

            var newSessionInfo = new SessionInfo()
            {
                InstrumentId = instrumentID,
                SessionId = sessionID,
                KeyValue = keyValue
            };
            // Buffers the same way as AddEvents, but with a key threshold of 50: the 51st buffered
            // key starts a background write.
            var noOfAddedKeys = databaseUpdater.AddKeyValueToBuffer(newSessionInfo);
            if (noOfAddedKeys > DatabaseUpdater.MinKeysThreshold)
            {
                databaseUpdater.StartWriteData();
            }
        }

        public virtual Guid[] GetSessionIdsByKeyValue(Guid instrumentID, string keyValue)
        {
            var dm = AuditTrailDataFileHelper.GetSessionInfoDataManager(AuditTrailDataFileHelper.GetInstrumentAuditTrailDataFileName(instrumentID));
            Dictionary<Guid, List<DataContract.AuditTrail.EventInfo>> sessionInfostmp = new Dictionary<Guid, List<DataContract.AuditTrail.EventInfo>>();
            return dm.GetSessionIds(instrumentID, keyValue).ToArray();
        }

        public void DeleteAll()
        {
            // Uses only the default store; instrument-specific files are not touched.
            IManagerFactory managerFactory = AuditTrailDataFileHelper.CreateManagerFactory();
            managerFactory.EventInfoManager.DeleteAll();
            managerFactory.SessionInfoManager.DeleteAll();
        }

        public void DeleteAll(Guid instrumentID)
        {
            // The instrument id only chooses the store; the managers' parameterless DeleteAll is
            // then called on it.
            IManagerFactory managerFactory = AuditTrailDataFileHelper.CreateManagerFactory(AuditTrailDataFileHelper.GetInstrumentAuditTrailDataFileName(instrumentID));
            managerFactory.EventInfoManager.DeleteAll();
            managerFactory.SessionInfoManager.DeleteAll();
        }

        public virtual string[] GetKeyValues(Guid instrumentID)
        {
            var dm = AuditTrailDataFileHelper.GetSessionInfoDataManager(AuditTrailDataFileHelper.GetInstrumentAuditTrailDataFileName(instrumentID));
            // Values come from stored session key records, so keys still buffered by
            // SpecifyKeyValue are missing until they have been written.
            return dm.GetKeyValues(instrumentID).ToArray();
        }
    }
}
