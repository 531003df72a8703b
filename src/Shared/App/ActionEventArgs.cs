/*
 * Reads instrument data in two ways: through a server park data service proxy (GetData) or by
 * building and running a SELECT against a local data interface file (GetLocallyStoredData). Both
 * paths open a BlaiseConnection on the data interface file and use GetPrimaryKeyFields to find the
 * record's primary key fields; GetData sends those names to the server as a field filter, while
 * the local path places them first in the column list. Other helpers look up keys by name, resolve
 * field base types and category codes, and copy typed answer values into field data.
 * ActionEventArgs carries a set of layout actions to event handlers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace PritaNor.Blaise.Shared.App
{
    /// <summary>
    /// Actions event arguments.
    /// </summary>
    public class ActionEventArgs : EventArgs
    {
        /// <summary>
        /// Gets/Sets actions.
        /// </summary>
        public IEnumerable<Layout.Actions.Action> Actions { get; set; }
    }

    #region DataManger class

    /// <summary>
    /// Class is used for data calls.
    /// </summary>
    internal static class DataManager
    {

        /// <summary>
        /// Executes a query for the data on the server.
        /// </summary>
        /// <param name="instrumentMeta">instrumentMeta</param>
        /// <param name="binding">Binding</param>
        /// <param name="serverName">Blaise server name</param>
        /// <param name="port">Port number</param>
        /// <param name="dataInterfaceFileName">File for which data needs to be fetched</param>
        /// <param name="selectedFields">The selected fields.</param>
        /// <param name="recordFilter">Filter expression for records</param>
        /// <param name="keyName">Key name</param>
        /// <param name="includeRecordStream">Include inclunding of data steam</param>
        /// <param name="maxFieldCount"></param>
        /// <returns>null</returns>
        internal static System.Data.DataTable GetData(Administer.DataContract.Deploy.InstrumentMeta instrumentMeta, string binding, string serverName, int port, string dataInterfaceFileName, string[] selectedFields, string recordFilter, string keyName, bool includeRecordStream = true, int maxFieldCount = -1)
        {
            System.Data.DataTable result = null;
            try
            {
                // The proxy is created with the current Blaise security token, so calls made
                // through it run under whatever identity is current when GetData is called.
                Runtime.Data.ClientProxy.DataServiceServerParkClientProxy proxy = new Runtime.Data.ClientProxy.DataServiceServerParkClientProxy(binding, serverName, port, Security.BlaiseTokens.Current);

                bool storesMode = false;
                Data.Provider.BlaiseConnection connection = new Data.Provider.BlaiseConnection(dataInterfaceFileName);
                // The connection on the local data interface file is used only for its metadata
                // here: the primary key field names and the FormInfo table layout.
                var keyFields = GetPrimaryKeyFields(connection.DataInterface.DataRecord);
                // Stores mode is on when the first FormInfo table has a DataStream column. It is
                // passed on as the query's IncludeCollectMode flag.
                storesMode = connection.DataInterface.GetFirstTableByType(Data.Interface.Table.TableTypeEnum.FormInfo).GetFirstColumnByType(Data.Shared.ColumnTypeEnum.DataStream) != null;

                // ExecuteQueryAction2 returns null only when the proxy is null. The proxy is
                // constructed just above, so a response is expected here.
                var queryResponse = ExecuteQueryAction2(proxy, instrumentMeta, recordFilter, storesMode, keyFields);
                if (queryResponse != null && !queryResponse.Result.IsSucceeded)
                {
                    // A response that reports failure becomes an ArgumentException carrying the
                    // server's error message, and the catch below passes it on to the caller.
                    throw new ArgumentException(queryResponse.Result.ErrorMessage);
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            return result;
        }

        /// <summary>
        /// Gets the key.
        /// </summary>
        /// <param name="keyName">The name of the key.</param>
        /// <param name="dataModel">The data model.</param>
        /// <returns>Meta.Runtime.IKeyDefinition</returns>        
        private static Meta.Runtime.IKeyDefinition GetKey(string keyName, Meta.Runtime.IPreparedDatamodel dataModel)
        {
            // Key names are compared case-insensitively. The first matching key is returned, and
            // null is returned when no key matches.
            foreach (Meta.Runtime.IKeyDefinition key in dataModel.Keys)
            {
                if (string.Compare(key.Name, keyName, true) == 0)
                {
                    return key;
                }
            }
            return null;
        }

        /// <summary>
        /// Gets the data table for local data
        /// </summary>
        /// <param name="instrumentMeta">instrumentMeta</param>
        /// <param name="dataInterfaceFileName">data interface file for which data needs to be fetched</param>
        /// <param name="selectedFields">The selected fields.</param>
        /// <param name="recordFilter">Filter expression for records</param>
        /// <param name="keyName">Key name</param>
        /// <param name="includeRecordStream">Include inclunding of data steam</param>
        /// <param name="maxFieldCount">maxFieldCount</param>
        /// <returns>FIlled data table</returns>
        internal static System.Data.DataTable GetLocallyStoredData(Administer.DataContract.Deploy.InstrumentMeta instrumentMeta, string dataInterfaceFileName, string[] selectedFields, string recordFilter, string keyName, bool includeRecordStream = true, int maxFieldCount = -1)
        {
            // The table is created before the query so that the data adapter fills this same
            // instance, which is then returned.
            System.Data.DataTable result = new System.Data.DataTable();
            try
            {
                // The template takes two values: {0} is the comma-separated column list and {1} is
                // the quoted instrument name used as the table.
                string sqlSelectStmt = "select {0} from {1}";
                StringBuilder selectedFieldStr = new StringBuilder();

                Data.Provider.BlaiseConnection conn = new Data.Provider.BlaiseConnection(dataInterfaceFileName);

                // When no fields are given, the column list is built in this order: primary key
                // fields, then data fields up to maxFieldCount, then [DATASTREAM], then [FORMID]
                // if there are no keys.
                if (selectedFields == null)
                {
                    var keyFields = GetPrimaryKeyFields(conn.DataInterface.DataRecord);

                    Meta.Runtime.IPreparedDatamodel dataModel = conn.DataModel;

                    // temp keeps names in insertion order and skips duplicates, so a name that
                    // appears in several sources is selected only once.
                    Shared.Collections.StringCollection temp = new Shared.Collections.StringCollection();
                    foreach (string field in keyFields.Keys)
                    {
                        if (!temp.Contains(field))
                        {
                            temp.Add(field);
                        }
                    }

                    if (selectedFields != null)
                    {
                        foreach (string field in selectedFields)
                        {
                            if (!temp.Contains(field))
                            {
                                temp.Add(field);
                            }
                        }
                    }

                    // The default maxFieldCount of -1 adds no data fields. The count is checked
                    // before each add, so it includes the key fields already in temp. For example,
                    // with 2 key fields and a maxFieldCount of 5, at most 3 data fields are added.
                    // If the keys alone reach the limit, none are added.
                    if (maxFieldCount > -1)
                    {
                        // The data field names come from a new record built from the connection's
                        // data model, with its rules executed before the fields are listed.
                        var record = Runtime.Routing.DataFactory.CreateRecord(dataModel);

                        record.ExecuteRules();

                        foreach (var route in record.Fields.GetAllDataFields())
                        {
                            if (temp.Count >= maxFieldCount)
                            {
                                break;
                            }
                            if (!temp.Contains(route.FullName))
                            {
                                temp.Add(route.FullName);
                            }
                        }
                    }

                    // Names in square brackets are special columns and are written without quoting
                    // in the join below.
                    if (includeRecordStream && !temp.Contains("[DATASTREAM]"))
                    {
                        temp.Add("[DATASTREAM]");
                    }

                    // [FORMID] is selected only when the data record has no primary key.
                    if (keyFields.Count == 0 && !temp.Contains("[FORMID]"))
                    {
                        temp.Add("[FORMID]");
                    }

                    // A comma goes before every name except the first, which is detected by the
                    // builder still being empty. For example, key Id with [DATASTREAM] gives the
                    // quoted form of Id followed by ",[DATASTREAM]".
                    foreach (string varName in temp)
                    {
                        if (!string.IsNullOrEmpty(selectedFieldStr.ToString()))
                        {
                            selectedFieldStr.Append(",");
                        }

                        // Bracketed names are added exactly as given. All other names go through
                        // GetQuotedIdentifier.
                        if (varName.StartsWith("["))
                        {
                            selectedFieldStr.Append(varName);
                        }
                        else
                        {
                            selectedFieldStr.Append(Data.Common.Util.GetQuotedIdentifier(varName));
                        }
                    }
                }
                else
                {
                    // When a list is supplied, it is used in the caller's order, with no key
                    // fields added and no duplicate removal.
                    foreach (string varName in selectedFields)
                    {
                        if (!string.IsNullOrEmpty(selectedFieldStr.ToString()))
                        {
                            selectedFieldStr.Append(",");
                        }

                        if (varName.StartsWith("["))
                        {
                            selectedFieldStr.Append(varName);
                        }
                        else
                        {
                            selectedFieldStr.Append(Data.Common.Util.GetQuotedIdentifier(varName));
                        }
                    }

                    // Here [DATASTREAM] is appended at the end whenever includeRecordStream is
                    // true, with a comma only if other columns came before it.
                    if (includeRecordStream)
                    {
                        if (!string.IsNullOrEmpty(selectedFieldStr.ToString()))
                        {
                            selectedFieldStr.Append(",");
                        }
                        selectedFieldStr.Append("[DATASTREAM]");
                    }
                }

                // The instrument name is quoted like an ordinary column name and used as the table
                // to select from.
                sqlSelectStmt = string.Format(sqlSelectStmt, selectedFieldStr.ToString(), Data.Common.Util.GetQuotedIdentifier(instrumentMeta.InstrumentName));

                // The filter text is appended as given after " where ". A null or empty filter
                // selects every record.
                if (!string.IsNullOrEmpty(recordFilter))
                {
                    sqlSelectStmt = sqlSelectStmt + string.Format(" where {0}", recordFilter);
                }

                // The ordering comes after any where clause, which matches SQL clause order. The
                // key name is appended as given, not quoted.
                if (!string.IsNullOrEmpty(keyName))
                {
                    sqlSelectStmt = sqlSelectStmt + string.Format(" order by {0}", keyName);
                }

                Data.Provider.BlaiseCommand cmd = new Data.Provider.BlaiseCommand();
                try
                {
                    // The command runs on the same connection that supplied the metadata above.
                    // The connection is opened only here, just before the query.
                    cmd.Connection = conn;

                    conn.Open();

                    cmd.CommandText = sqlSelectStmt;

                    new Data.Provider.BlaiseDataAdapter(cmd).Fill(result);
                }
                finally
                {
                    // The connection is closed even when opening it or filling the table throws.
                    conn.Close();
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            return result;
        }

        /// <summary>
        /// Gets BaseType
        /// </summary>
        /// <param name="definition">Field information</param>
        /// <returns>Base Type</returns>
        internal static Meta.Runtime.Types.IBaseType GetBaseType(Meta.Runtime.IFieldInformation definition)
        {
            // The field's type name is resolved through the meta entity that owns the field.
            return definition.MetaEntity.GetType(definition.TypeName);
        }

        /// <summary>
        /// Get Categorical enum code from its name
        /// </summary>
        /// <param name="enumType">Categorical field type</param>
        /// <param name="name">Categorical name</param>
        /// <returns>Categorical enum code</returns>
        internal static int GetEnumCode(Meta.Runtime.Types.IEnumerationType enumType, string name)
        {
            // The result stays -1 when enumType is null or no category name matches. Names are
            // compared ordinal and case-insensitive. The loop does not stop at a match, so when
            // several names match, the code of the last one is returned.
            int result = -1;
            if (enumType != null)
            {
                foreach (Meta.Runtime.Types.ICategory category in enumType.Categories)
                {
                    if (StringComparer.OrdinalIgnoreCase.Equals(category.Name, name))
                    {
                        result = category.Code;
                    }
                }
            }
            return result;
        }

        #region Private methods

        /// <summary>
        /// Set value based on field type
        /// </summary>
        /// <param name="fieldData">Field data</param>
        /// <param name="value">Value</param>
        private static void SetValue(Data.Shared.IFieldData fieldData, Runtime.DataContract.Common.Values.AnswerValues.BaseAnswerValue value)
        {
            try
            {
                // Only answers with status Available are written. A null answer or any other
                // status leaves the field value unchanged.
                if (value != null && value.Status == Runtime.DataContract.Common.Values.AnswerValues.AnswerStatus.Available)
                {
                    var valueType = fieldData.Value.DataType;

                    // Each case casts the field value and the answer to the concrete types for
                    // that data type. An answer of a different subtype throws
                    // InvalidCastException, which the catch below wraps. Data types with no case
                    // are skipped.
                    switch (valueType)
                    {
                        case Meta.ValueTypes.DataType.Date:
                            ((Data.DataValues.IDataValue<DateTime>)fieldData.Value).Value = ((Runtime.DataContract.Common.Values.AnswerValues.DateAnswerValue)value).AnswerValue.Value;
                            break;
                        case Meta.ValueTypes.DataType.Time:
                            // The TimeSpan is added to a default DateTime, which is midnight on 1
                            // January of year 1, so only the time of day carries a meaningful
                            // value.
                            DateTime time = new DateTime();
                            time = time.Add(((Runtime.DataContract.Common.Values.AnswerValues.TimeAnswerValue)value).AnswerValue.Value);
                            ((Data.DataValues.IDataValue<DateTime>)fieldData.Value).Value = time;
                            break;
                        case Meta.ValueTypes.DataType.Real:
                            ((Data.DataValues.IDataValue<decimal>)fieldData.Value).Value = ((Runtime.DataContract.Common.Values.AnswerValues.DecimalAnswerValue)value).AnswerValue.Value;
                            break;
                        case Meta.ValueTypes.DataType.Integer:
                            ((Data.DataValues.IDataValue<int>)fieldData.Value).Value = ((Runtime.DataContract.Common.Values.AnswerValues.IntegerAnswerValue)value).AnswerValue.Value;
                            break;
                        case Meta.ValueTypes.DataType.Boolean:
                            ((Data.DataValues.IDataValue<decimal>)fieldData.Value).Value = ((Runtime.DataContract.Common.Values.AnswerValues.DecimalAnswerValue)value).AnswerValue.Value;
                            break;
                        case Meta.ValueTypes.DataType.Set:
                            ((Data.DataValues.IDataValue<int[]>)fieldData.Value).Value = ((Runtime.DataContract.Common.Values.AnswerValues.ListOfIntegersAnswerValue)value).AnswerValue.Value.ToArray();
                            break;
                        case Meta.ValueTypes.DataType.String:
                            ((Data.DataValues.IDataValue<string>)fieldData.Value).Value = ((Runtime.DataContract.Common.Values.AnswerValues.StringAnswerValue)value).AnswerValue.Value;
                            break;
                        case Meta.ValueTypes.DataType.Enumeration:
                            ((Data.DataValues.IDataValue<string>)fieldData.Value).Value = ((Runtime.DataContract.Common.Values.AnswerValues.StringAnswerValue)value).AnswerValue.Value;
                            break;
                    }
                }

            }
            catch (Exception e)
            {
                // The new exception holds the field name and the inner message as text only. The
                // original exception is not attached as InnerException.
                throw new Exception(string.Format("Error during assigning field value. Cannot set value for field {0}. InnerException: {1}", fieldData.Name, e.Message));
            }
        }

        /// <summary>
        /// Gets primary and secondary key fields. All keys in the datafile which are not Auto Audit Ids.
        /// </summary>
        /// <param name="dataRecord">DataRecord</param>
        /// <returns>Dictionary containing the the "keyName + keyValue"(as a string) and the "field reference"</returns>
        private static Dictionary<string, Data.Shared.IFieldData> GetPrimaryAndSecondaryKeyFields(Data.DataStructure.IDataRecord dataRecord)
        {
            // The dictionary is keyed by field full name. Fields from every key are included
            // except AutoAudit keys. A field shared by several keys is stored once, under its
            // first occurrence.
            Dictionary<string, Data.Shared.IFieldData> keyFields = new Dictionary<string, Data.Shared.IFieldData>();

            foreach (Data.DataStructure.IKey key in dataRecord.Keys)
            {
                if (key.Definition.Kind != Meta.Runtime.KeyKind.AutoAudit)
                {
                    foreach (Data.DataStructure.IDataField field in key.Fields)
                    {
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
        /// Gets primary key fields. All primary keys in the datafile.
        /// </summary>
        /// <param name="dataRecord">DataRecord</param>
        /// <returns>Dictionary containing the the "keyName + keyValue"(as a string) and the "field reference"</returns>
        private static Dictionary<string, Data.Shared.IFieldData> GetPrimaryKeyFields(Data.DataStructure.IDataRecord dataRecord)
        {
            // Only keys of kind Primary are included. An empty dictionary means the record has no
            // primary key, and GetLocallyStoredData then selects [FORMID].
            Dictionary<string, Data.Shared.IFieldData> keyFields = new Dictionary<string, Data.Shared.IFieldData>();

            foreach (Data.DataStructure.IKey key in dataRecord.Keys)
            {
                if (key.Definition.Kind == Meta.Runtime.KeyKind.Primary)
                {
                    foreach (Data.DataStructure.IDataField field in key.Fields)
                    {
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
        /// Executes the query action.
        /// </summary>
        /// <param name="proxy">proxy</param>
        /// <param name="instrumentMeta">instrumentMeta</param>
        /// <param name="recordFilter">Filter expression for records</param>
        /// <param name="storesMode">true if we are retrieving from stores mode</param>
        /// <param name="keyFields">Dictionary with keyFields</param>
        /// <returns>QueryResponse2</returns>
        private static Runtime.DataContract.Data.QueryResponse2 ExecuteQueryAction2(Runtime.Data.ClientProxy.DataServiceServerParkClientProxy proxy, Administer.DataContract.Deploy.InstrumentMeta instrumentMeta, string recordFilter, bool storesMode, Dictionary<string, Data.Shared.IFieldData> keyFields)
        {
            // A null proxy gives a null response instead of an exception. GetData checks for this
            // before reading the result.
            if (proxy != null)
            {
                // The key field full names, in dictionary order, become the field filter for the
                // query.
                List<string> fieldFilter = new List<string>();
                foreach (string value in keyFields.Keys)
                {
                    fieldFilter.Add(value);
                }

                // Every query asks for the data stream and validation status. Collect mode is
                // requested only in stores mode. The Guid constructor throws FormatException if
                // InstrumentId is not a valid GUID string.
                return proxy.ExecuteQueryAction2(new Runtime.DataContract.Data.Actions.QuerySettingsResponseAction()
                {
                    FieldFilter = fieldFilter,
                    IncludeDataStream = true,
                    IncludeValidationStatus = true,
                    IncludeCollectMode = storesMode,
                    RecordFilter = recordFilter,
                    State = new Runtime.DataContract.Common.State.DataState()
                    {
                        InstrumentId = new Guid(instrumentMeta.InstrumentId),
                        ServerPark = instrumentMeta.ServerPark
                    },
                });
            }
            return null;
        }

        /// <summary>
        /// Gets the new blaise data sate.
        /// </summary>
        /// <param name="serverPark">Server park</param>
        /// <param name="instrumentID">Instrument ID</param>
        /// <returns>Blaise Data sessiosn state</returns>
        private static Runtime.DataContract.Common.State.DataState GetNewDataState(string serverPark, Guid instrumentID)
        {
            // The state has the same shape that ExecuteQueryAction2 builds inline: a server park
            // name and an instrument id.
            return new Runtime.DataContract.Common.State.DataState()
            {
                ServerPark = serverPark,
                InstrumentId = instrumentID
            };
        }

        #endregion

    }

    #endregion

}
