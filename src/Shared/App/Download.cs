/*
 * Downloads case records from a data service into a local data interface file, and wraps a package
 * download in a synchronous and a threaded task class. DownloadCases builds a client proxy and
 * collects the key fields from the local record definition. It then queries the server for those
 * fields plus each record's data stream and validation status, and hands the response to
 * UpdateDatabase, which writes the rows through a RecordAccessor. The key field dictionary is
 * shared state: SetValue fills its field objects row by row, and the same objects are then used as
 * keys when a row is read or written. DownloadPackageTask and DownloadPackageAsyncTask both call
 * DownloadPackage and report what it returns to a callback.
 */
namespace PritaNor.Blaise.Shared.App
{
    #region using

    using System;
    using System.Collections.Generic;
    using System.Linq;
    using PritaNor.Blaise.Administer.DataContract.Deploy;
    using PritaNor.Blaise.Constants;
    using PritaNor.Blaise.Meta.Runtime;
    using PritaNor.Blaise.Meta.Runtime.Types;
    using PritaNor.Blaise.Meta.ValueTypes;
    using PritaNor.Blaise.Data.DataStructure;
    using PritaNor.Blaise.Data.DataValues;
    using PritaNor.Blaise.Data.Provider;
    using PritaNor.Blaise.Data.Shared;
    using PritaNor.Blaise.Runtime.Data.ClientProxy;
    using PritaNor.Blaise.Runtime.DataContract.Common.BaseEngine;
    using PritaNor.Blaise.Runtime.DataContract.Common.ColumnInfo;
    using PritaNor.Blaise.Runtime.DataContract.Common.Values.AnswerValues;
    using PritaNor.Blaise.Runtime.DataContract.Data;
    using PritaNor.Blaise.Runtime.DataContract.Data.Actions;
    using PritaNor.Blaise.Runtime.Data.IServiceContract;
    using PritaNor.Blaise.Runtime.RulesEngine;
    using PritaNor.Blaise.Security;
    using DataState = PritaNor.Blaise.Runtime.DataContract.Common.State.DataState;
    using FieldData = PritaNor.Blaise.Runtime.DataContract.Common.BaseEngine.FieldData;
    using IEnumerationType = PritaNor.Blaise.Meta.Runtime.Types.IEnumerationType;
    using Convert = System.Convert;
    using DataFactory = PritaNor.Blaise.Runtime.RulesEngine.DataFactory;
    using AnswerStatus = PritaNor.Blaise.Runtime.DataContract.Common.Values.AnswerValues.AnswerStatus;
    #endregion

    /// <summary>
    /// Static helpers that take case rows returned by the data service and store them through the
    /// local data interface.
    /// </summary>
    internal static class Download
    {
        #region Internal methods

        /// <summary>
        /// Returns the number of rows the server sent, while recordsUpdated counts only the rows
        /// actually written, so the two can differ. A failed query result becomes an
        /// ArgumentException carrying the server's error message. A null response leaves both
        /// counts at zero.
        /// </summary>
        internal static int DownloadCases(InstrumentMeta instrumentMeta, String binding, String serverName, int port, string dataInterfaceFileName, string recordFilter, bool overwriteExistingData, out int recordsUpdated)
        {
            int retValue = 0;
            recordsUpdated = 0;

            try
            {
                DataServiceServerParkClientProxy proxy = new DataServiceServerParkClientProxy(binding, serverName, port, BlaiseTokens.Current);
                bool storesMode = false;
                var connection = new BlaiseConnection(dataInterfaceFileName);
                var dataRecord = connection.DataInterface.DataRecord;

                // Keyed by field full name; the same names form the query's field filter and are
                // used to look up key columns in the response.
                Dictionary<string, IFieldData> keyFields = GetPrimaryAndSecondaryKeyFields(dataRecord);

                // Stores mode is on only when the FormInfo table has a RecordStream column, and it
                // is sent to the server as IncludeCollectMode.
                var recordColumn = connection.DataInterface.GetFirstTableByType(PritaNor.Blaise.Data.Interface.Table.TableTypeEnum.FormInfo).GetFirstColumnByType(ColumnTypeEnum.RecordStream);

                storesMode = (recordColumn != null);

                QueryResponse2 response = ExecuteQueryAction2(proxy, instrumentMeta, recordFilter, storesMode, keyFields);

                if (response != null)
                {
                    if (response.Result.IsSucceeded)
                    {
                        retValue = UpdateDatabase(response, dataInterfaceFileName, keyFields, connection, dataRecord, overwriteExistingData, out recordsUpdated);
                    }
                    else
                    {
                        throw new ArgumentException(response.Result.ErrorMessage);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return retValue;
        }

        /// <summary>
        /// Walks every returned row, maps its cells by column position and writes the record unless
        /// an existing one must be kept. Example: 5 rows arrive, the local record has a primary
        /// key, overwrite is off and 3 keys already exist; the method returns 5 and sets
        /// recordsUpdated to 2.
        /// </summary>
        private static int UpdateDatabase(QueryResponse2 response, string dataInterfaceFileName, Dictionary<string, IFieldData> keyFields, BlaiseConnection connection, IDataRecord dataRecord, bool overwriteExistingData, out int recordsUpdated)
        {
            int retValue = 0;
            recordsUpdated = 0;

            if (response != null && response.Result.IsSucceeded && response.DataRows != null)
            {
                List<DataRow2> datarows = response.DataRows.ToList();
                retValue = datarows.Count;
                if (datarows.Count > 0)
                {
                    // Find the primary key, if defined.
                    bool hasPrimaryKey = false;
                    // Only a key of kind Primary enables the existence check below; secondary keys
                    // alone leave every row on the plain write path.
                    foreach (var key in dataRecord.Keys)
                    {
                        if (key.Definition.Kind == KeyKind.Primary)
                        {
                            hasPrimaryKey = true;
                            break;
                        }
                    }

                    // This sets up an accessor for writing to the database table.
                    var accessor = new RecordAccessor();
                    accessor.DataFileName = dataInterfaceFileName;

                    int ndex = 0;
                    // Each row's DataValues are matched to this list by position, which is why
                    // ndex restarts at zero for every row.
                    List<PritaNor.Blaise.Runtime.DataContract.Common.ColumnInfo.ColumnInfo2> columns = response.Columns.ToList();

                    // Go through all records in collection.
                    foreach (var dr in datarows)
                    {
                        // A row without a status, stream or text column keeps these defaults:
                        // NotChecked, a null stream and null notes.
                        PritaNor.Blaise.Data.Shared.ValidationStatus status = PritaNor.Blaise.Data.Shared.ValidationStatus.NotChecked;
                        ndex = 0;
                        byte[] data = null;
                        string notes = null;

                        foreach (var d in dr.DataValues)
                        {
                            // Each case assumes the cell and answer types that match its column
                            // type, because the casts use as and the results are dereferenced
                            // directly.
                            switch (columns[ndex].ColumnType)
                            {
                                case ColumnType2.TextData:
                                    // Notes are set only when the text answer is present;
                                    // otherwise notes stays null for this row.
                                    if (((d as DataValueCell).Value as StringAnswerValue).AnswerValue != null)
                                    {
                                        notes = System.Convert.ToString(((d as DataValueCell).Value as StringAnswerValue).AnswerValue.Value);
                                    }

                                    break;
                                // The cell's answer is written into the shared key field object
                                // named by the column's FieldName, so that object holds this row's
                                // key for the write that follows. A FieldName missing from
                                // keyFields throws KeyNotFoundException.
                                case ColumnType2.KeyValue:
                                    // Primary key.
                                    SetValue(keyFields[columns[ndex].FieldName], (d as DataValueCell).Value);
                                    break;
                                // The integer answer is cast directly to the local
                                // ValidationStatus enum.
                                case ColumnType2.ValidationStatus:
                                    // Status value.
                                    status = (PritaNor.Blaise.Data.Shared.ValidationStatus)Convert.ToInt32(((d as DataValueCell).Value as IntegerAnswerValue).AnswerValue.Value);
                                    break;
                                // The stream cell's bytes are passed unchanged as the compressed
                                // record data to WriteCompressedData.
                                case ColumnType2.DataStream:
                                    // Actual data.
                                    data = (d as StreamValueCell).Value;
                                    break;

                                default:
                                    break;
                            }

                            ndex++;
                        }

                        // With a primary key and no overwrite, the row is written only if reading
                        // by its key fails with BlaiseDataKeyNotFoundException; in every other
                        // case it is written straight away.
                        if (hasPrimaryKey && !overwriteExistingData)
                        {
                            // If a primary key exists check the data first.
                            DataRecordHelper.SetRecordStream(dataRecord, data);

                            // Declared outside the try so the catch block can pass the key fields
                            // that were just collected to the write.
                            IEnumerable<IFieldData> existingKeyFields = null;
                            try
                            {
                                // Create a new fields object to hold the keyfield values.

                                var newFields = DataFactory.CreateUpdateRecord();

                                // Every key field is added to a fresh update record, and an
                                // exception from any single add is swallowed so that field is
                                // skipped and the loop continues.
                                foreach (var field in keyFields.Values)
                                {
                                    try
                                    {
                                        // Add a copy of the keyfield.
                                        newFields.Fields.AddCopyOf(field);
                                    }
                                    catch
                                    {
                                        // An exception occurs if the field is already added.
                                    }
                                }

                                existingKeyFields = newFields.Fields;

                                // Read the data by using the keyfield value. The method reads
                                // the data and updates the newFields values accordingly.

                                accessor.ReadCompressedData(existingKeyFields, "keyfields");

                                // If the data is not found, write the record.
                            }
                            catch (BlaiseDataKeyNotFoundException)
                            {
                                // Reached only when no record matches the key. If the read
                                // succeeds, the row is skipped and recordsUpdated stays the same;
                                // any other exception propagates out of DownloadCases.
                                accessor.WriteCompressedData(data, status, existingKeyFields, null, false, "Downloaded from server to app", notes);

                                recordsUpdated++;
                            }
                        }
                        else
                        {
                            // Used when overwriting is requested or the record has no primary key.
                            // It passes the shared key field objects that were filled from this
                            // row.
                            accessor.WriteCompressedData(
                                                data,
                                                status,
                                                keyFields.Values,
                                                null,
                                                false,
                                                "Downloaded from server to app",
                                                notes);

                            recordsUpdated++;
                        }
                    }

                }

            }

            return retValue;
        }

        /// <summary>
        /// Resolves the field's type by looking up its TypeName in the field's own meta entity.
        /// </summary>
        internal static IBaseType GetBaseType(IFieldInformation definition)
        {
            return definition.MetaEntity.GetType(definition.TypeName);
        }

        /// <summary>
        /// Compares category names with ordinal case-insensitive matching and does not stop at the
        /// first hit, so the last matching category wins. Example: for categories Yes=1 and No=2,
        /// "yes" gives 1 and "maybe" gives -1; a null enumType also gives -1.
        /// </summary>
        internal static int GetEnumCode(IEnumerationType enumType, string name)
        {
            int retValue = -1;
            if (enumType != null)
            {
                foreach (var category in enumType.Categories)
                {
                    if (StringComparer.OrdinalIgnoreCase.Equals(category.Name, name))
                    {
                        retValue = category.Code;
                    }
                }
            }

            return retValue;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Only answers with Normal status are assigned. Any other status, or a null answer, leaves
        /// the field with its current value. Any failure is rethrown as a plain Exception whose
        /// message holds the field name and the original message.
        /// </summary>
        private static void SetValue(IFieldData fieldData, BaseAnswerValue value)
        {
            try
            {
                if (value != null && value.Status == AnswerStatus.Normal)
                {
                    // The case is chosen by the local field's data type, not by the answer's type,
                    // so the answer must be the matching subtype or the cast yields null.
                    switch (fieldData.Value.DataType)
                    {
                        case DataType.Date:
                            {
                                (fieldData.Value as IDataValue<DateTime>).Value = (value as DateAnswerValue).AnswerValue.Value;
                                break;
                            }

                        case DataType.Time:
                            {
                                // The TimeSpan is added to a default DateTime (DateTime.MinValue),
                                // so only the time-of-day part carries the answer.
                                DateTime dt = new DateTime();
                                dt = dt.Add((value as TimeAnswerValue).AnswerValue.Value);
                                (fieldData.Value as IDataValue<DateTime>).Value = dt;
                                break;
                            }

                        // Money and Real both read a DecimalAnswerValue into a decimal field.
                        case DataType.Money:
                            {
                                (fieldData.Value as IDataValue<decimal>).Value = (value as DecimalAnswerValue).AnswerValue.Value;
                                break;
                            }

                        case DataType.Integer:
                            {
                                (fieldData.Value as IDataValue<int>).Value = (value as IntegerAnswerValue).AnswerValue.Value;
                                break;
                            }

                        case DataType.Real:
                            {
                                (fieldData.Value as IDataValue<decimal>).Value = (value as DecimalAnswerValue).AnswerValue.Value;
                                break;
                            }

                        // The list of integer codes is copied into an array for the set field.
                        case DataType.Set:
                            {
                                (fieldData.Value as IDataValue<int[]>).Value = (value as ListOfIntegersAnswerValue).AnswerValue.Value.ToArray();
                                break;
                            }

                        case DataType.Text:
                            {
                                (fieldData.Value as IDataValue<string>).Value = (value as StringAnswerValue).AnswerValue.Value;
                                break;
                            }

                        // Text and String fields are both filled from a StringAnswerValue.
                        case DataType.String:
                            {
                                (fieldData.Value as IDataValue<string>).Value = (value as StringAnswerValue).AnswerValue.Value;
                                break;
                            }

                        // Field types not listed here are left untouched without an error.
                        default:
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("Error during assigning field value. Cannot set value for field {0}. InnerException: {1}", fieldData.Name, ex.Message));
            }
        }

        /// <summary>
        /// Gathers the fields of every key except Guidkey keys, in key order, and keeps the first
        /// field seen for each full name.
        /// </summary>
        private static Dictionary<string, IFieldData> GetPrimaryAndSecondaryKeyFields(IDataRecord dataRecord)
        {
            Dictionary<string, IFieldData> keyFields = new Dictionary<string, IFieldData>();
            foreach (var key in dataRecord.Keys)
            {
                if (key.Definition.Kind != KeyKind.Guidkey)
                {
                    foreach (var field in key.Fields)
                    {
                        // To prevent adding the same field twice, this may happen with ID_PRIMARY where a surveypackage has one respondent.
                        // ID_PRIMARY is the primarykey of the case AND it is part of the secondary key.
                        if (!keyFields.ContainsKey(field.FullName))
                        {
                            keyFields.Add(field.FullName, field);
                        }
                    }
                }
            }

            return keyFields;
        }

        /// <summary>
        /// Executes the query action on the data service, requesting the key fields,
        /// the data stream and the validation status of the records.
        /// </summary>
        /// <param name="proxy"></param>
        /// <param name="instrumentMeta"></param>
        /// <param name="recordFilter"></param>
        /// <param name="storesMode"></param>
        /// <param name="keyFields">Determines which fields are to be used as keyfields when downloading the data.</param>
        /// <returns></returns>
        private static QueryResponse2 ExecuteQueryAction2(IDataService proxy, InstrumentMeta instrumentMeta, string recordFilter, bool storesMode, Dictionary<string, IFieldData> keyFields)
        {
            // With a null proxy, no query is made and null is returned.
            if (proxy != null)
            {
                List<string> fields = new List<string>();

                // The field filter is the full names of the key fields, the same names
                // UpdateDatabase expects in each column's FieldName.
                foreach (var key in keyFields.Keys)
                {
                    fields.Add(key);
                }

                // The proxy must also implement IDataServiceNovember2015 or this cast throws. The
                // instrument id string goes through the Guid constructor, which throws
                // FormatException if it is not a valid GUID.
                return ((IDataServiceNovember2015)proxy).ExecuteQueryAction2(
                                    new QuerySettingsResponseAction
                                    {
                                        FieldFilter = fields,
                                        IncludeDataStream = true,
                                        IncludeValidationStatus = true,
                                        IncludeCollectMode = storesMode,
                                        NumberOfRecords = -1,
                                        State = new DataState
                                        {
                                            InstrumentId = new Guid(instrumentMeta.InstrumentId),
                                            ServerPark = instrumentMeta.ServerPark
                                        },
                                        RecordFilter = recordFilter
                                    });

            }

            return null;
        }

        /// <summary>
        /// Builds the state object that identifies the server park and instrument for a save
        /// action.
        /// </summary>
        private static DataState GetNewDataState(string serverPark, Guid instrumentID)
        {
            DataState dataState = new DataState();
            dataState.ServerPark = serverPark;
            dataState.InstrumentId = instrumentID;

            return dataState;
        }

        /// <summary>
        /// Sends one record as an unlocked SaveDataAction3 through ExecuteModeAction and turns a
        /// null or failed response into an exception through CheckResponse2.
        /// </summary>
        private static void ExecuteSaveDataAction3(IDataService proxy, InstrumentMeta instrumentMeta, IEnumerable<FieldData> fields, PritaNor.Blaise.Runtime.DataContract.Common.BaseEngine.ValidationStatus status, string mode, string dataEntryStatus, byte[] datastream)
        {
            try
            {
                SaveDataAction3 dataAction = new SaveDataAction3();  // Version 3 does not return serviceResult.
                dataAction.State = GetNewDataState(instrumentMeta.ServerPark, new Guid(instrumentMeta.InstrumentId));
                dataAction.LockID = null;
                dataAction.KeepLocked = false;
                dataAction.Fields = fields;
                dataAction.ActiveMode = mode;
                dataAction.DataEntryStatus = dataEntryStatus;
                dataAction.CompressedData = datastream;
                dataAction.ValidationStatus = status;
                CheckResponse2(((IDataServiceNovember2015)proxy).ExecuteModeAction(dataAction), "Uploading data failed.");
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                if (datastream != null)
                {
                    datastream = null;
                }
            }
        }

        /// <summary>
        /// Throws when the response is null or its result equals the Failed code; any other result
        /// code passes silently. The exception text is the caller's message, a newline, and then
        /// the detail.
        /// </summary>
        private static void CheckResponse2(VoidResponse2 response, string message)
        {
            if (response == null)
            {
                throw new Exception(string.Format("{0}{1}{2}", message, Environment.NewLine, "Retrieved null response from data service."));
            }
            else if (response.Result.Result == (int)StandardErrorCode.Failed)
            {
                throw new Exception(string.Format("{0}{1}{2}", message, Environment.NewLine, response.Result.ErrorMessage));
            }
        }

        #endregion
    }

    public partial class DownloadPackageTask
    {
        /// <summary>
        /// Survey whose package this task downloads; Execute hands it to DownloadPackage and to the
        /// callback.
        /// </summary>
        private SurveyInfo _surveyInfo;
        // Result
        private string _packageFileName;

        public DownloadPackageTask(SurveyInfo surveyInfo)
        {
            _surveyInfo = surveyInfo;
        }

        /// <summary>
        /// Runs on the caller's thread; the callback's success flag is true whenever the returned
        /// file name is not null. If DownloadPackage throws, the exception propagates and the
        /// callback is not invoked.
        /// </summary>
        public virtual void Execute(DownloadPackageReturn callback, bool getAppPackage, bool overwriteExisting, bool calledFromOutside)
        {
            Exception exception = null;
            string result = DownloadPackage(_surveyInfo, getAppPackage, out exception);

            callback(result != null, overwriteExisting, calledFromOutside, result, getAppPackage, exception, _surveyInfo);
        }

        /// <summary>
        /// Callback signature that reports the outcome, the request flags, the file name, any
        /// exception and the survey.
        /// </summary>
        public delegate void DownloadPackageReturn(bool result, bool overwriteExisting, bool calledFromOutside, string fileName, bool getAppPackage, Exception exception, SurveyInfo surveyInfo);

        /// <summary>
        /// Returns whatever DoDownloadPackage returns. On an exception it logs the message, sets
        /// the survey's PackageFileName, stores the exception in the out parameter and rethrows.
        /// </summary>
        public static string DownloadPackage(SurveyInfo surveyInfo, bool getAppPackage, out Exception exception)
        {
            string result = string.Empty;
            exception = null;

            try
            {
                result = DoDownloadPackage(surveyInfo, getAppPackage, out exception);
            }
            catch (Exception e)
            {
                Shared.Util.Logger.Log("DownloadPackage: " + e.Message);
                // At this point result is still string.Empty, because the assignment from
                // DoDownloadPackage never completed.
                surveyInfo.PackageFileName = result;
                exception = e;
                throw e;
            }

            return result;
        }

    }

    public partial class DownloadPackageAsyncTask
    {
        /// <summary>
        /// Survey used by the worker thread; the surveyInfo parameter of ExecuteAsync is not used
        /// in its place.
        /// </summary>
        private SurveyInfo _surveyInfo;

        public DownloadPackageAsyncTask(SurveyInfo surveyInfo)
        {
            _surveyInfo = surveyInfo;
        }

        /// <summary>
        /// Starts a new thread and returns at once. The download and the callback both run on that
        /// thread, so a callback that touches the UI must switch threads itself. A new Thread is a
        /// foreground thread by default, so it keeps the process alive until it finishes.
        /// </summary>
        public virtual void ExecuteAsync(DownloadPackageReturn callback, bool getAppPackage, bool overwriteExisting, bool calledFromOutside, SurveyInfo surveyInfo)
        {
            new System.Threading.Thread(() =>
            {
                Exception exception = null;
                string result = DownloadPackage(_surveyInfo, getAppPackage, out exception);

                callback(result != null, overwriteExisting, calledFromOutside, result, getAppPackage, exception, _surveyInfo);
            }).Start();
        }

        /// <summary>
        /// Same callback signature as DownloadPackageTask's, declared separately for this class.
        /// </summary>
        public delegate void DownloadPackageReturn(bool result, bool overwriteExisting, bool calledFromOutside, string fileName, bool getAppPackage, Exception exception, SurveyInfo surveyInfo);
    }
}
