/*
 * Pages through the cases of one instrument in primary-key order, asking the data service for up
 * to 1000 rows at a time and loading each row into a single reused record. ReadNext refills the
 * queue only when it is empty, asking for the rows whose primary key sorts after the last key of
 * the previous page. It then reads any session content whose primary key matches into the same
 * record. Reset clears the queue and the paging key and reloads the instrument's sessions, so
 * reading starts again from the first case. CaseExists runs its own one-row query by exact key and
 * leaves the paging state alone.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PritaNor.Blaise.Data.DataStructure;
using PritaNor.Blaise.Meta.Runtime;
using PritaNor.Blaise.Meta.ValueTypes;
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.Daybatch;
using PritaNor.Blaise.Runtime.Configuration.BusinessLogic;
using PritaNor.Blaise.Runtime.Data.IServiceContract;
using PritaNor.Blaise.Runtime.DataContract.Common.BaseEngine;
using PritaNor.Blaise.Runtime.DataContract.Common.State;
using PritaNor.Blaise.Runtime.DataContract.Data;
using PritaNor.Blaise.Runtime.DataContract.Data.Actions;
using PritaNor.Blaise.Runtime.DataContract.Session;
using PritaNor.Blaise.Runtime.Routing;
using PritaNor.Blaise.Runtime.Session.IServiceContract;

namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.Daybatch
{
    public class CaseDataProvider : ICaseDataProvider
    {
        #region private fields

        /// <summary>
        /// Rows of the current page not yet handed out; ReadNext drains this before FillBuffer
        /// queries again.
        /// </summary>
        private readonly Queue<DataRow2> RecordBuffer = new Queue<DataRow2>();
        /// <summary>
        /// Primary key of the last row of the most recent page; while empty, FillBuffer sends no
        /// filter, so the query starts from the first case.
        /// </summary>
        private string LastPrimaryKey = string.Empty;
        /// <summary>
        /// Page size passed as NumberOfRecords on each FillBuffer query.
        /// </summary>
        private const int MaxBufferSize = 1000;

        #endregion

        #region properties

        private IInstrumentConfiguration InstrumentConfiguration { get; set; }
        public IDataRecord CurrentRecord { get; private set; }
        public IPreparedDatamodel DataModel { get; set; }
        /// <summary>
        /// Loaded by Reset; stays null when either the session service or the configuration is
        /// null, and ReadNext then skips the session overlay.
        /// </summary>
        private SessionInfo[] InstrumentSessions { get; set; }
        
        public IDataService DataService { get; set; }
        public ISessionService SessionService { get; set; }

        #endregion

        #region constructors

        public CaseDataProvider(IPreparedDatamodel dataModel, IDataService dataService, ISessionService sessionService, IInstrumentConfiguration config)
        {
            DataModel = dataModel;
            // Created once and reused for every case; ReadNext clears and refills it, so a caller
            // holding this reference sees it change on each read.
            CurrentRecord = Routing.DataFactory.CreateRecord(DataModel);
            DataService = dataService;
            SessionService = sessionService;
            InstrumentConfiguration = config;

            // Loads the sessions at construction, so the first ReadNext can already apply them.
            Reset();
        }

        #endregion

        #region public methods

        public void Reset()
        {
            RecordBuffer.Clear();
            LastPrimaryKey = string.Empty;

            // Get the session data.
            if (SessionService != null && InstrumentConfiguration != null)
            {
                InstrumentSessions = SessionService.GetAll(InstrumentConfiguration.InstrumentId);
            }
        }

        #endregion

        #region private methods

        #region methods to support ReadNext

        /// <summary>
        /// Keyset paging: after a page ending at key 'K100' the next query asks for KeyValue &gt;
        /// 'K100' ordered by PRIMARY, so no row is read twice and no offset is needed.
        /// </summary>
        private void FillBuffer()
        {
            string recordFilter = string.Empty;

            if (!string.IsNullOrEmpty(LastPrimaryKey))
            {
                // Escapes quotes in the key so it cannot break out of the quoted filter literal.
                recordFilter = string.Format(@"[KeyName]='{0}' AND [KeyValue] > '{1}'", "PRIMARY", EscapeFilterValue(LastPrimaryKey));
            }

            var response = DataService.ExecuteQueryAction2(new QuerySettingsResponseAction
            {
                NumberOfRecords = MaxBufferSize,
                IncludeDataStream = true,
                RecordFilter = recordFilter,
                OrderBy = new List<string> { "PRIMARY" },
                State = new DataState
                {
                    InstrumentId = new Guid(InstrumentConfiguration.InstrumentId),
                    ServerPark = InstrumentConfiguration.ServerParkName
                }
            });

            // On failure or null rows nothing is queued and LastPrimaryKey is unchanged, so
            // ReadNext returns false.
            if (response.Result.IsSucceeded && response.DataRows != null)
            {
                List<DataRow2> records = response.DataRows.ToList();

                if (records.Count > 0)
                {
                    // Takes the key from the page's last row, which under the PRIMARY ordering is
                    // the highest key read so far.
                    LastPrimaryKey = GetRecordPrimaryKey(records.Last());
                    records.ForEach(RecordBuffer.Enqueue);
                }
            }
        }

        /// <summary>
        /// Decodes the row into a separate record so that working out the paging key does not
        /// disturb CurrentRecord.
        /// </summary>
        private string GetRecordPrimaryKey(DataRow2 row)
        {
            var dataRecord = PritaNor.Blaise.Data.DataStructure.DataFactory.GetDataRecord(DataModel);
            FillDataRecordFromStream(dataRecord, row);
            return GetPrimaryKeyValue(dataRecord);
        }

        public static string GetPrimaryKeyValue(IDataRecord record)
        {
            // Name match ignores case; a record with no key named PRIMARY yields an empty string.
            var primaryKey = record.Keys.FirstOrDefault(k => k.Name.ToUpperInvariant() == "PRIMARY");
            return primaryKey != null ? primaryKey.KeyValue : string.Empty;
        }

        public string GetPrimaryKeyValue()
        {
            return GetPrimaryKeyValue(CurrentRecord);
        }

        /// <summary>
        /// Returns false when no row is left after a refill; otherwise returns whether the row held
        /// a stream cell that was read.
        /// </summary>
        public bool ReadNext()
        {
            if (RecordBuffer.Count == 0)
            {
                FillBuffer();
            }

            if (RecordBuffer.Count > 0)
            {
                var row = RecordBuffer.Dequeue();
                // Clears the record so values from the previous case cannot remain in fields this
                // row does not set.
                CurrentRecord.ClearData();
                var result = FillDataRecordFromStream(CurrentRecord, row);
                

                if (InstrumentSessions != null && InstrumentSessions.Length > 0)
                {
                    // Matches the session by the key just read into CurrentRecord, so the lookup
                    // must come after the fill.
                    var session = InstrumentSessions.FirstOrDefault(si => si.PrimaryKeyValue == this.GetPrimaryKeyValue());
                    if (session != null && session.Content.Length > 0)
                    {
                        using (var ms = new MemoryStream(session.Content))
                        {
                            // Session content is read into the record after the stored row, on top
                            // of its data.
                            CurrentRecord.ReadCompressedData(ms); 
                        }
                    }
                }
                

                // Reflects only whether the stored row was read; a session overlay does not change
                // it.
                return result;
            }

            return false;
        }

        /// <summary>
        /// Reads the first stream cell of the row into the record; returns false when the row has
        /// no stream cell or that cell is not a StreamValueCell.
        /// </summary>
        public static bool FillDataRecordFromStream(IDataRecord record, DataRow2 row)
        {
            var cell = row.DataValues.FirstOrDefault(dc => dc.Kind == DataCellKind.StreamValueCell);
            if (cell != null)
            {
                var streamValueCell = cell as StreamValueCell;
                if (streamValueCell != null)
                {
                    using (var ms = new MemoryStream(streamValueCell.Value))
                    {
                        record.ReadCompressedData(ms);
                        return true;
                    }
                }
            }

            return false;
        }

        #endregion

        private static string EscapeFilterValue(string value)
        {
            // Doubles single quotes, so "A'B" becomes "A''B"; null becomes an empty string.
            return value == null ? string.Empty : value.Replace("'", "''");
        }

        /// <summary>
        /// True only when the query succeeds and returns exactly one row with that primary key.
        /// </summary>
        public bool CaseExists(string primaryKey)
        {
            var recordFilter = string.Format(@"[KeyName] = '{0}' AND [KeyValue] = '{1}'", "PRIMARY", EscapeFilterValue(primaryKey));

            var response = DataService.ExecuteQueryAction2(new QuerySettingsResponseAction
            {
                NumberOfRecords = 1,
                IncludeDataStream = true,
                RecordFilter = recordFilter,
                State = new DataState
                {
                    InstrumentId = new Guid(InstrumentConfiguration.InstrumentId),
                    ServerPark = InstrumentConfiguration.ServerParkName
                }
            });

            return response != null 
                && response.Result != null && response.Result.IsSucceeded
                && response.DataRows != null 
                && response.DataRows.ToList().Count == 1;
        }

        #endregion
    }
}
