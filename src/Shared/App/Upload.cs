/*
 * Reads records from a local Blaise data file through a data-interface connection and sends them
 * to a remote data service; it can also count or delete the local records. The public UploadData
 * checks the file, gathers the primary and secondary key fields, and queries the key columns, the
 * validation status, the optional mode and save status, and the data stream into a DataTable.
 * UploadDataSet then packs every row into one SaveMultipleDataAction and sends it in a single
 * call. The per-row variants instead send one save action per row. Key field objects are shared
 * across rows: SetValue writes each row's key values into them, and they are converted to contract
 * data before the next row overwrites them. The column order built by the select must match the
 * positional index walk in the upload methods.
 */
using PritaNor.Blaise.Data.Provider;
using PritaNor.Blaise.Data.Shared;
using PritaNor.Blaise.Runtime.DataContract.Common.BaseEngine;
using PritaNor.Blaise.Runtime.Data.ClientProxy;
using PritaNor.Blaise.Runtime.DataContract.Session;
using PritaNor.Blaise.Runtime.DataConversion;
using PritaNor.Blaise.Runtime.Session.BusinessLogic;
using PritaNor.Blaise.Shared.Util;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using Action = PritaNor.Blaise.Runtime.DataContract.Data.Actions.BaseAction;
using ActionResult = PritaNor.Blaise.Runtime.DataContract.Common.ActionResult;
using VoidResponse = PritaNor.Blaise.Runtime.DataContract.Data.VoidResponse;
using VoidResponse2 = PritaNor.Blaise.Runtime.DataContract.Data.VoidResponse2;
using DataServiceResponse = PritaNor.Blaise.Runtime.DataContract.Data.DataServiceResponse;
using DataServiceResponse2 = PritaNor.Blaise.Runtime.DataContract.Data.DataServiceResponse2;
using InstrumentMeta = PritaNor.Blaise.Administer.DataContract.Deploy.InstrumentMeta;
using State = PritaNor.Blaise.Runtime.DataContract.Common.State.BaseState;
using DataState = PritaNor.Blaise.Runtime.DataContract.Common.State.DataState;
using VoidLockActionWeb = PritaNor.Blaise.Runtime.DataContract.Data.Actions.VoidResponseLockAction;
using SaveDataAction = PritaNor.Blaise.Runtime.DataContract.Data.Actions.VoidResponseAction;
using SaveDataAction2 = PritaNor.Blaise.Runtime.DataContract.Data.Actions.SaveDataAction2;
using SaveDataAction3 = PritaNor.Blaise.Runtime.DataContract.Data.Actions.SaveDataAction3;
using SaveMultipleDataAction = PritaNor.Blaise.Runtime.DataContract.Data.Actions.SaveMultipleDataAction;
using IDataRecord = PritaNor.Blaise.Data.DataStructure.IDataRecord;
using ValidationStatus = PritaNor.Blaise.Runtime.DataContract.Common.BaseEngine.ValidationStatus;
using FieldData = PritaNor.Blaise.Runtime.DataContract.Common.BaseEngine.FieldData;
using IEnumerationType = PritaNor.Blaise.Meta.Runtime.Types.IEnumerationType;
using Convert = System.Convert;
using DataRow = System.Data.DataRow;
using RecordData = PritaNor.Blaise.Runtime.DataContract.Common.BaseEngine.RecordData;
using ICategory = PritaNor.Blaise.Meta.Runtime.Types.ICategory;
using PritaNor.Blaise.Data.DataValues;
using PritaNor.Blaise.Data.DataStructure;
using PritaNor.Blaise.Meta.ValueTypes;
using PritaNor.Blaise.Meta.Runtime.Types;
using PritaNor.Blaise.Meta.Runtime;
using PritaNor.Blaise.Runtime.Data.IServiceContract;
using PritaNor.Blaise.Administer.DataContract.Deploy;

namespace PritaNor.Blaise.Shared.App
{
    /// <summary>
    /// Stateless helpers. Every method here that opens a BlaiseConnection closes it in a finally
    /// block, so a failed query or command does not leave the local file open.
    /// </summary>
    internal static class Upload
    {

        /// <summary>
        /// Returns the number of rows packed into the upload, or 0 when the query yields no rows.
        /// recordFilter reaches GetRecordData as its where-clause text unchanged. Exceptions from
        /// the query or the service reach the caller, because the bare catch rethrows them with
        /// their original stack.
        /// </summary>
        internal static int UploadData(InstrumentMeta instrumentMeta, string dataInterfaceFileName, string binding, 
              string serverName, int port, string recordFilter = null)
        {
            // An empty file name and a missing file are both rejected before any connection is
            // created.
            if (string.IsNullOrEmpty(dataInterfaceFileName))
            {
                throw new ArgumentNullException("Error while uploading data. DataInterface file has not been assigned.");
            }

            if (!System.IO.File.Exists(dataInterfaceFileName))
            {
                throw new ArgumentNullException("Error while uploading data. DataInterface file does not exist.");
            }

            try
            {
                // GetRecordData sets this through its out parameter. It tells UploadDataSet
                // whether the mode and save status columns sit between the validation status and
                // the data stream.
                bool storesMode = false;
                BlaiseConnection connection = new BlaiseConnection(dataInterfaceFileName);

                // The same dictionary feeds the select (through Keys) and the row walk (through
                // Values). Its Keys and Values enumerate in matching order, so column N of each
                // row lines up with the Nth key field.
                Dictionary<string, IFieldData> keyFields =
                    GetPrimaryAndSecondaryKeyFields(connection.DataInterface.DataRecord);
                DataTable dt = GetRecordData(connection, keyFields, out storesMode, recordFilter);

                if (dt != null)
                {
                    return UploadDataSet(instrumentMeta, keyFields, dt, binding, serverName, port, storesMode);
                }
            }
            catch
            {
                throw;
            }

            return 0;
        }

        /// <summary>
        /// Converts the full name of every field of every key, index keys included, into contract
        /// FieldData. Fields that appear in several keys are added once per key, with no
        /// de-duplication.
        /// </summary>
        private static List<FieldData> GetKeyFieldDataList(IDataRecord dataRecord)
        {
            List<PritaNor.Blaise.Runtime.DataContract.Common.BaseEngine.FieldData> retval =
                new List<FieldData>();
            FieldData convertedData = new FieldData();

            foreach (IKey key in dataRecord.Keys)
            {
                foreach (IDataField field in key.Fields)
                {
                    retval.Add(PritaNor.Blaise.Data.DataStructure.DataConvert.ToFieldData(field.FullName));
                }
            }

            return retval;
        }

        /// <summary>
        /// Collects the fields of primary-kind keys only, in key order, with no de-duplication.
        /// </summary>
        private static List<IFieldData> GetPrimaryKeyFields(IDataRecord dataRecord)
        {
            List<IFieldData> retval = new List<IFieldData>();

            foreach (IKey key in dataRecord.Keys)
            {
                if (key.Definition.Kind == KeyKind.Primary)
                {
                    foreach (IDataField field in key.Fields)
                    {
                        retval.Add(field);
                    }
                }
            }

            return retval;
        }

        /// <summary>
        /// Takes the fields of every key except index keys, keyed by full name, and the first
        /// occurrence wins. Example: a primary key (Serial) and a secondary key (Serial, Name) give
        /// two entries, Serial then Name, so a shared field is selected and set only once.
        /// </summary>
        private static Dictionary<string, IFieldData> GetPrimaryAndSecondaryKeyFields(IDataRecord dataRecord)
        {
            Dictionary<string, IFieldData> retval = new Dictionary<string, IFieldData>();

            foreach (IKey key in dataRecord.Keys)
            {
                if (key.Definition.Kind != KeyKind.Index)
                {
                    foreach (IDataField field in key.Fields)
                    {
                        if (!retval.ContainsKey(field.FullName))
                        {
                            retval.Add(field.FullName, field);
                        }
                    }
                }
            }

            return retval;
        }

        /// <summary>
        /// Runs a [COUNT] select against the data model's table. Any failure is logged and yields
        /// null, including the (long) cast when the scalar is not a boxed long.
        /// </summary>
        private static long? GetRecordCount(BlaiseConnection connection)
        {
            long? retval = null;

            try
            {
                BlaiseCommand command = new BlaiseCommand();
                command.CommandText = string.Format("select {0} from `{1}`", "[COUNT]", connection.DataInterface.DataModel.Name);
                command.Connection = connection;

                // Open connection
                connection.Open();

                retval = (long)command.ExecuteScalar();
            }
            catch (Exception ex)
            {
                Logger.Log(ex.Message);
            }
            finally
            {
                connection.Close();
            }

            return retval;
        }

        /// <summary>
        /// Builds the select from the key columns followed by the fixed status columns. With keys
        /// Serial and Name and no mode column, the text becomes: select `Serial`, `Name`,
        /// [VALIDATIONSTATUS], [DATASTREAM] from `Model`. Each key adds its own trailing comma, so
        /// with no keys the text still starts select [VALIDATIONSTATUS]. Unlike GetRecordCount,
        /// query errors are not caught and reach the caller.
        /// </summary>
        private static DataTable GetRecordData(BlaiseConnection connection,
            Dictionary<string, IFieldData> keyFields, out bool storesMode, string primaryKeyValue = null)
        {
            DataTable dt = new DataTable();

            try
            {
                BlaiseCommand command = new BlaiseCommand();

                StringBuilder sb = new StringBuilder();
                sb.Append("select");

                foreach (string fieldName in keyFields.Keys)
                {
                    sb.Append($" `{fieldName}`,");
                }

                // The mode and save status columns are selected only when the form info table has
                // an active-mode column. This flag decides the column layout that every caller
                // indexes by position.
                storesMode = connection.DataInterface.GetFirstTableByType(PritaNor.Blaise.Data.Interface.Table.TableTypeEnum.FormInfo).GetFirstColumnByType(PritaNor.Blaise.Data.Shared.ColumnTypeEnum.ActiveMode) != null;
                if (storesMode)
                {
                    sb.Append($" [VALIDATIONSTATUS], [MODE], [SAVESTATUS], [DATASTREAM] from `{connection.DataInterface.DataModel.Name}`");
                }
                else
                {
                    sb.Append($" [VALIDATIONSTATUS], [DATASTREAM] from `{connection.DataInterface.DataModel.Name}`");
                }

                // The filter text is appended verbatim after where, so the caller must pass a
                // complete filter expression. DeleteLocalData builds its filter through
                // Util.GetPrimaryKeyRecordFilter instead.
                if (!string.IsNullOrEmpty(primaryKeyValue))
                {
                    sb.Append($" where {primaryKeyValue}");
                }

                command.CommandText = sb.ToString();
                command.Connection = connection;

                // Open connection
                connection.Open();

                // Fill the datadocument
                BlaiseDataAdapter adapter = new BlaiseDataAdapter(command);
                adapter.Fill(dt);
            }
            finally
            {
                connection.Close();
            }

            return dt;
        }

        /// <summary>
        /// Per-row upload for the layout without mode columns: key columns, then a numeric
        /// validation status, then the data stream. A row whose data stream is not a byte array is
        /// not sent but is still counted in the result.
        /// </summary>
        private static int UploadData(InstrumentMeta instrumentMeta, Dictionary<string, IFieldData> keyFields,
            DataTable dt, string binding, string serverName, int port)
        {
            int retval = 0;

            try
            {
                if (dt.Rows.Count > 0)
                {
                    DataServiceServerParkClientProxy serviceParkClientProxy = new DataServiceServerParkClientProxy(
                        binding, serverName, port, Security.BlaiseTokens.Current);

                    int index = 0;
                    foreach (DataRow record in dt.Rows)
                    {
                        // Columns are read by position, so the index restarts at the first key
                        // column for every row.
                        index = 0;
                        foreach (IFieldData keyField in keyFields.Values)
                        {
                            SetValue(keyField, record[index]);
                            index++;
                        }

                        List<FieldData> fields = DataContractConvert.ToFieldDataList(keyFields.Values);
                        // Convert.ToInt32 requires a numeric status column, whereas UploadData2
                        // and UploadDataSet parse the status by name.
                        ValidationStatus validationStatus = (ValidationStatus)Convert.ToInt32(record[index]);

                        index++;
                        byte[] compressedData = record[index] as byte[];
                        if (compressedData != null)
                        {
                            ExecuteSaveDataAction2(serviceParkClientProxy, instrumentMeta, fields, validationStatus,
                                compressedData);
                        }
                        retval++;
                    }
                }
                else
                {
                    retval = 0;
                }
            }
            catch (Exception ex)
            {
                retval = -1;
                throw ex;
            }
        
            return retval;
        }


        /// <summary>
        /// Per-row upload for the layout with mode columns: keys, validation status, mode, save
        /// status, then the data stream. Each row with a data stream goes out as its own
        /// SaveDataAction3, and every row is counted.
        /// </summary>
        private static int UploadData2(InstrumentMeta instrumentMeta, Dictionary<string, IFieldData> keyFields, 
            DataTable dt, string binding, string serverName, int port)
        {
            int retval = 0;

            try
            {
                if (dt.Rows.Count > 0)
                {
                    DataServiceServerParkClientProxy serviceParkClientProxy = new DataServiceServerParkClientProxy(
                        binding, serverName, port, Security.BlaiseTokens.Current);

                    int index = 0;
                    foreach (DataRow record in dt.Rows)
                    {
                        index = 0;
                        foreach (IFieldData keyField in keyFields.Values)
                        {
                            SetValue(keyField, record[index]);
                            index++;
                        }

                        List<FieldData> fields = DataContractConvert.ToFieldDataList(keyFields.Values);
                        // Enum.Parse with ignoreCase accepts a member name in any letter case or a
                        // numeric string. A numeric string parses even when no member has that
                        // value.
                        ValidationStatus validationStatus = (ValidationStatus)Enum.Parse(typeof(ValidationStatus), Convert.ToString(record[index]), true);
                        
                        index++;
                        string mode = Convert.ToString(record[index]);
                        index++;
                        // The save status column is passed to the service as the data entry
                        // status.
                        String dataEntryStatus = Convert.ToString(record[index]);
                        index++;
                        byte[] compressedData = record[index] as byte[];
                        if (compressedData != null)
                        {
                            ExecuteSaveDataAction3(serviceParkClientProxy, instrumentMeta, fields, validationStatus, 
                                mode, dataEntryStatus, compressedData);
                        }
                        retval++;
                    }
                }
                else
                {
                    retval = 0;
                }
            }
            catch (Exception ex)
            {
                retval = -1;
                throw ex;
            }

            return retval;
        }

        /// <summary>
        /// Guid.Parse throws a FormatException when the instrument id is not a valid GUID, which
        /// ends the whole upload.
        /// </summary>
        private static DataState GetNewDataState(InstrumentMeta instrumentMeta)
        {
            DataState state = new DataState();
            state.ServerPark = instrumentMeta.ServerPark;
            state.InstrumentId = Guid.Parse(instrumentMeta.InstrumentId);

            return state;
        }

        /// <summary>
        /// The main upload path: one action carries all rows and goes out in one call. retval is
        /// both the next slot in records and the final count, so the array is filled in row order
        /// and the method returns dt.Rows.Count. An empty table makes no service call.
        /// </summary>
        private static int UploadDataSet(InstrumentMeta instrumentMeta, Dictionary<string, IFieldData> keyFields, 
            DataTable dt, string binding, string serverName, int port, bool storesMode)
        {
            int retval = 0;

            try
            {
                if (dt.Rows.Count > 0)
                {
                    DataServiceServerParkClientProxy serviceParkClientProxy = new DataServiceServerParkClientProxy(
                        binding, serverName, port, Security.BlaiseTokens.Current);

                    SaveMultipleDataAction action = new SaveMultipleDataAction();
                    // The state (server park and instrument id) is built once and shared by all
                    // records in the action.
                    action.State = GetNewDataState(instrumentMeta);
                    RecordData[] records = new RecordData[dt.Rows.Count];

                    int index = 0;
                    foreach (DataRow record in dt.Rows)
                    {
                        RecordData recData = new RecordData();

                        index = 0;
                        // SetValue writes into the shared key field objects, which are then
                        // converted to contract data. They must be converted before the next row
                        // overwrites them. A DBNull key column clears its field.
                        foreach (IFieldData keyField in keyFields.Values)
                        {
                            SetValue(keyField, record[index]);
                            index++;
                        }

                        List<FieldData> fields = DataContractConvert.ToFieldDataList(keyFields.Values);
                        // The converted copy is stored here, so the record keeps this row's keys
                        // after SetValue rewrites the shared fields for the next row.
                        recData.Fields = fields.ToArray();

                        // After the key loop, index points at the validation status column.
                        recData.ValidationStatus = (ValidationStatus)Enum.Parse(typeof(ValidationStatus), Convert.ToString(record[index]), true);

                        // Skips the mode and save status columns when present. With two key
                        // fields, the data stream sits at index 5 in mode layout (status 2, mode
                        // 3, save status 4) and at index 3 otherwise.
                        if (storesMode)
                        {
                            index++;
                            index++;
                        }
                        index++;

                        // A DBNull or non-binary data stream gives null here, so that record is
                        // sent without compressed data but still counts.
                        byte[] compressedData = record[index] as byte[];
                        if (compressedData != null)
                        {
                            recData.CompressedData = compressedData;
                        }
                    
                        records[retval] = recData;
                        retval++;
                    }
                    action.Records = records;

                    // All records go in one call. The result counts rows built, not what the
                    // service reports back.
                    serviceParkClientProxy.ExecuteAction(action);
                }
                else
                {
                    retval = 0;
                }
            }
            catch (Exception ex)
            {
                retval = -1;
                throw ex;
            }

            return retval;
        }

        /// <summary>
        /// Null and DBNull clear the field. Any conversion error is rethrown with the
        /// field name, and only the inner message is kept.
        /// </summary>
        internal static void SetValue(IFieldData fieldData, object value)
        {
            try
            {
                if ((value != null) && value != DBNull.Value)
                {
                    // Any data type without a case here leaves the field value unchanged, which
                    // differs from clearing it.
                    switch (fieldData.Value.DataType)
                    {
                        // Date and Datetime both go through IDataValue<DateTime>. If the field's
                        // value object has a different generic type, the as-cast yields null and
                        // the resulting exception is rewrapped below.
                        case DataType.Date:
                            (fieldData.Value as IDataValue<DateTime>).Value = Convert.ToDateTime(value);
                            break;

                        case DataType.Datetime:
                            (fieldData.Value as IDataValue<DateTime>).Value = Convert.ToDateTime(value);
                            break;

                        case DataType.Real:
                            (fieldData.Value as IDataValue<Decimal>).Value = Convert.ToDecimal(value);
                            break;

                        // A numeric string is used directly as the code, so "3" gives 3. Any other
                        // string is looked up among the enumeration's category names, ignoring
                        // case. Non-string values go through Convert.ToInt32.
                        case DataType.Enumeration:
                            if (value is string)
                            {
                                int code;
                                if (int.TryParse(value as string, out code))
                                {
                                    (fieldData.Value as IDataValue<int>).Value = code;
                                }
                                else
                                {
                                    int enumCode =
                                        GetEnumCode(
                                            GetBaseType((fieldData as IDataField).Definition) as IEnumerationType,
                                            value as string);
                                    // GetEnumCode returns -1 for an unknown name. In that case the
                                    // field keeps its previous value, which may be the prior row's
                                    // value, rather than being cleared.
                                    if (enumCode >= 0)
                                    {
                                        // only assign if a valid enumcode
                                        (fieldData.Value as IDataValue<int>).Value = enumCode;
                                    }
                                }
                            }
                            else
                            {
                                (fieldData.Value as IDataValue<int>).Value = Convert.ToInt32(value);
                            }
                            break;

                        case DataType.Money:
                            (fieldData.Value as IDataValue<Decimal>).Value = Convert.ToDecimal(value);
                            break;

                        // A string is split on '-', ';' or ',', so "1;3-5" becomes [1, 3, 5]. An
                        // empty piece, as in "1,,2", makes Int32.Parse throw. An object array must
                        // hold strings, and any other value is cast straight to int[].
                        case DataType.Set:
                            if (value is string)
                            {
#pragma warning disable 1710
                                int[] setValue = (value as string)
                                   .Split('-', ';', ',')
                                   .Select(x => Int32.Parse(x))
                                   .ToArray();
#pragma warning restore 1710
                                (fieldData.Value as IDataValue<int[]>).Value = setValue;
                            }
                            else if (value is object[])
                            {
                                // Each element is read as a string. A non-string element becomes
                                // null and Int32.Parse then throws, which is rewrapped below.
                                int[] setValue = (value as object[])
                                   .Select(x => Int32.Parse(x as string))
                                   .ToArray();
                                (fieldData.Value as IDataValue<int[]>).Value = setValue;
                            }
                            else
                            {
                                (fieldData.Value as IDataValue<int[]>).Value = (int[])value;
                            }
                            break;

                        case DataType.String:
                            (fieldData.Value as IDataValue<string>).Value = Convert.ToString(value);
                            break;

                        case DataType.Text:
                            (fieldData.Value as IDataValue<string>).Value = Convert.ToString(value);
                            break;
                    }
                    
                }
                else
                {
                    fieldData.Value.Clear();
                }
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("Error during assigning field value. Cannot set value for field {0}. InnerException: {1}",fieldData.Name,ex.Message));
            }
        }

        /// <summary>
        /// Resolves the field's declared type name through its meta entity. When the type is not an
        /// enumeration, the as-cast at the caller yields null and GetEnumCode returns -1.
        /// </summary>
        internal static IBaseType GetBaseType(IFieldInformation definition)
        {
            return definition.MetaEntity.GetType(definition.TypeName);
        }

        /// <summary>
        /// Scans every category without stopping at the first match, so when several names match
        /// ignoring case, the last one's code wins. Returns -1 when enumType is null or no name
        /// matches.
        /// </summary>
        internal static int GetEnumCode(IEnumerationType enumType, string name)
        {
            int retval = -1;

            if (enumType != null)
            {
                foreach (ICategory category in enumType.Categories)
                {
                    if (StringComparer.OrdinalIgnoreCase.Equals(category.Name, name))
                    {
                        retval = category.Code;
                    }
                }
            }

            return retval;
        }

        /// <summary>
        /// Same state as the InstrumentMeta overload, built from an already parsed server park and
        /// GUID.
        /// </summary>
        private static DataState GetNewDataState(string serverPark, Guid instrumentID)
        {
            PritaNor.Blaise.Runtime.DataContract.Common.State.DataState state = new PritaNor.Blaise.Runtime.DataContract.Common.State.DataState();
            state.ServerPark = serverPark;
            state.InstrumentId = instrumentID;

            return state;
        }

        /// <summary>
        /// Saves one record without a lock: LockID is null and KeepLocked is false. The proxy must
        /// also implement IDataServiceNovember2015, or the cast throws an InvalidCastException. The
        /// reply goes through CheckResponse2, so a failed result becomes an exception carrying the
        /// service's error message.
        /// </summary>
        private static void ExecuteSaveDataAction3(IDataService proxy, InstrumentMeta instrumentMeta, IEnumerable<FieldData> fields, ValidationStatus status, String mode, String dataEntryStatus, byte[] datastream)
        {
            try
            {
                SaveDataAction3 action = new SaveDataAction3();
                action.State = GetNewDataState(instrumentMeta.ServerPark, new Guid(instrumentMeta.InstrumentId));
                action.LockID = null;
                action.KeepLocked = false;
                action.Fields = fields;
                action.ActiveMode = mode;
                action.DataEntryStatus = dataEntryStatus;
                action.CompressedData = datastream;
                action.ValidationStatus = status;

                VoidResponse2 response = ((IDataServiceNovember2015)proxy).ExecuteModeAction(action);

                CheckResponse2(response, "Uploading data failed.");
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
        /// Same save as ExecuteSaveDataAction3 without mode or data entry status. It goes through
        /// the IDataServiceDecember2013 contract, and its reply is checked by CheckResponse.
        /// </summary>
        private static void ExecuteSaveDataAction2(IDataService proxy, InstrumentMeta instrumentMeta, IEnumerable<FieldData> fields, ValidationStatus status, byte[] datastream)
        {
            try
            {
                PritaNor.Blaise.Runtime.DataContract.Data.Actions.SaveDataAction2 action = new PritaNor.Blaise.Runtime.DataContract.Data.Actions.SaveDataAction2();
                action.State = GetNewDataState(instrumentMeta.ServerPark, new Guid(instrumentMeta.InstrumentId));
                action.LockID = null;
                action.KeepLocked = false;
                action.Fields = fields;
                action.CompressedData = datastream;
                action.ValidationStatus = status;

                VoidResponse response = ((IDataServiceDecember2013)proxy).ExecuteVoidLockAction(action);

                CheckResponse(response, "Uploading data failed.");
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
        /// Throws for a null reply or for a result equal to the integer value of
        /// StandardErrorCode.Failed. The message is the caller's text, a newline, and the detail.
        /// Any other result code passes silently.
        /// </summary>
        private static void CheckResponse2(VoidResponse2 response, string message)
        {
            if (response == null)
            {
                throw new Exception(string.Format("{0}{1}{2}",
                    message, Environment.NewLine, "Retrieved null response from data service."));
            }
            else if (response.Result.Result == (int)PritaNor.Blaise.Constants.StandardErrorCode.Failed)
            {
                throw new Exception(string.Format("{0}{1}{2}",
                    message, Environment.NewLine, response.Result.ErrorMessage));
            }
        }

        /// <summary>
        /// Same as CheckResponse2, except that the failure test compares against
        /// ActionResult.ResultCode.Error. Any other code passes.
        /// </summary>
        private static void CheckResponse(DataServiceResponse response, string message)
        {
            if (response == null)
            {
                throw new Exception(string.Format("{0}{1}{2}", 
                    message, Environment.NewLine, "Retrieved null response from data service."));
            }
            else if (response.Result.Result == ActionResult.ResultCode.Error)
            {
                throw new Exception(string.Format("{0}{1}{2}",
                    message, Environment.NewLine, response.Result.ErrorMessage));
            }
        }

        /// <summary>
        /// A missing or empty file name still throws. Every other failure, including one raised
        /// while constructing the connection, returns null, so null means the count could not be
        /// read.
        /// </summary>
        public static long? GetLocalDataCount(InstrumentMeta instrumentMeta, string dataInterfaceFileName)
        {
            if (string.IsNullOrEmpty(dataInterfaceFileName))
            {
                throw new ArgumentNullException("Error while uploading data. DataInterface file has not been assigned.");
            }

            if (!System.IO.File.Exists(dataInterfaceFileName))
            {
                throw new ArgumentNullException("Error while uploading data. DataInterface file does not exist.");
            }

            BlaiseConnection connection = null;

            try
            {
                connection = new BlaiseConnection(dataInterfaceFileName);
                return GetRecordCount(connection);
            }
            catch
            {
                return null;
            }
            finally
            {
                if (connection != null) connection.Close();
            }
        }

        /// <summary>
        /// Deletes the whole data model table, or only the records matching the filter built from
        /// primaryKeyValue. It then removes the matching session info. Returns true once the delete
        /// command has run, while delete failures reach the caller.
        /// </summary>
        public static bool DeleteLocalData(InstrumentMeta instrumentMeta, string dataInterfaceFileName, string primaryKeyValue)
        {
            bool retVal = false;
            
            if (string.IsNullOrEmpty(dataInterfaceFileName))
            {
                throw new ArgumentNullException("Error while deleting existing data. DataInterface file has not been assigned.");
            }

            if (!System.IO.File.Exists(dataInterfaceFileName))
            {
                throw new ArgumentNullException("Error while deleting existing data. DataInterface file does not exist.");
            }

            BlaiseConnection connection = null;

            try
            {
                connection = new BlaiseConnection(dataInterfaceFileName);

                BlaiseCommand command = new BlaiseCommand();
                command.CommandText = string.Format("delete from `{0}`", connection.DataInterface.DataModel.Name);

                // A null or empty key value leaves the statement unfiltered, so every local record
                // is deleted.
                if (!string.IsNullOrEmpty(primaryKeyValue))
                {
                    command.CommandText = string.Format("{0} where {1}", command.CommandText, Util.GetPrimaryKeyRecordFilter(primaryKeyValue));
                }

                command.Connection = connection;

                // Open connection
                connection.Open();

                command.ExecuteNonQuery();

                // Session cleanup is best effort. With a key, only the session found for that key
                // value is removed; without one, the whole instrument's sessions are removed. Any
                // failure here is swallowed, so the data delete still reports success.
                try
                {
                    PritaNor.Blaise.Runtime.Session.BusinessLogic.SessionLogic logic = new PritaNor.Blaise.Runtime.Session.BusinessLogic.SessionLogic(); 
                    if (!string.IsNullOrEmpty(primaryKeyValue))
                    {
                        SessionInfo2 sessionInfo = logic.GetInfoByKeyValue2(instrumentMeta.InstrumentId, primaryKeyValue);
                        if (sessionInfo != null)
                        {
                            logic.Remove(sessionInfo.Id, instrumentMeta.InstrumentId);
                        }
                    }
                    else
                    {
                        logic.RemoveInstrument(instrumentMeta.InstrumentId);
                    }
                }
                catch (Exception) 
                {
                    // Session info not updated
                }

                // The number of affected rows from ExecuteNonQuery is not used, so true is also
                // returned when the filter matched nothing.
                retVal = true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                if (connection != null) connection.Close();
            }

            return retVal;
        }
    }
}
