/*
 * Answers queries against an XML data file. The constructor opens the file through
 * XmlDataProvider. When the connection string asks for in-memory mode, or does not mention it and
 * the file holds fewer than 100000 records, the constructor loads every record into a DataTable
 * kept as the connection's InMemoryDataSet. FillData and GetRecordCount use DataView filtering and
 * sorting when that data set exists. Otherwise they fall back to the provider: a sorted key search
 * when WHERE processing collected matching field names and values, or else a forward scan. The
 * WHERE overrides gather those search arguments: ProcessWhereClause resets them,
 * ProcessSingleExpression turns collection on only for "=" conditions, and ProcessExpressionItem
 * records field names and placeholder values. Backward reading is rejected.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using PritaNor.Blaise.Data.Common;
using PritaNor.Blaise.Data.Shared;
using PritaNor.Blaise.Data.GeneralDataInterface;
using PritaNor.Blaise.Data.DataValues;
using PritaNor.Blaise.Security.ClientProxy;
using PritaNor.Blaise.Data.Interface;
using PritaNor.Blaise.Meta.Runtime;
using PritaNor.Blaise.Data.DataStructure;
using PritaNor.Blaise.Data.Provider.XmlData;
using IDataRecord = PritaNor.Blaise.Data.DataStructure.IDataRecord;
using Convert = System.Convert;

namespace PritaNor.Blaise.Data.Provider
{
    /// <summary>
    /// XmlDataAccessor.
    /// </summary>
    internal class XMLDataAccessor : DataAccessor, IHasLastRecord
    {
        /// <summary>
        /// XmlDataProvider. 
        /// </summary>
        private XmlDataProvider _xmlDataProvider;
        /// <summary>
        /// CollectSearchArguments. Indicates to fill _searchFieldNames and _searchValues
        /// </summary>
        private bool _collectSearchArguments;
        /// <summary>
        /// SearchFieldNames. Contains names of search fields.
        /// </summary>
        private List<string> _searchFieldNames;
        /// <summary>
        /// SearchValues. Contains values of search fields.
        /// </summary>
        private List<object> _searchValues;
        /// <summary>
        /// _searchStartIndex. Used to store the start formid of the current search.
        /// </summary>
        /// <remarks>_xmlDataProvider may be used for other purposes, therefore we need this sort of switch for search purposes
        /// to be able to define when _xmlDataProvider is used to read data or to search.</remarks>
        private int _searchStartIndex;

        /// <summary>
        /// LastRecord. 
        /// </summary>
        public bool LastRecord
        {
            get
            {
                // False when the data came from an in-memory set and no provider was created.
                // Otherwise true once the provider's reader has passed the last record.
                return _xmlDataProvider != null && _xmlDataProvider.EOF;
            }
        }
        /// <mas-id>1017</mas-id>
        /// <override />
        /// <summary>
        /// Close data accessor.
        /// </summary>
        public override void Close()
        {
            // The base accessor is closed first, then the provider's reader and writer.
            base.Close();

            if (_xmlDataProvider != null)
            {
                _xmlDataProvider.Close();
            }
        }

        /// <mas-id>1026</mas-id>
        /// <summary> 
        /// XmlDataAccessor constructor.
        /// </summary>
        internal XMLDataAccessor(BlaiseConnection connection, string dataFile)
            : base(connection)
        {
            // A connection that already holds an in-memory data set needs no file access, and
            // _xmlDataProvider then stays null.
            if (_blaiseConnection.InMemoryDataSet == null)
            {
                // read data directly from file
                IDataRecord dataRecord = null;
                if (string.IsNullOrEmpty(dataFile))
                {
                    throw new ArgumentException("Blaise data file has not been specified");
                }
                dataRecord = DataFactory.GetDataRecord(connection.DataModel);
                // The provider fills this same record instance on each read, which is why
                // CreateDataSet can pull column values from dataRecord after every ReadNextRecord.
                _xmlDataProvider = new XmlDataProvider(dataRecord as IHierarchicalRecord, dataFile);
                _xmlDataProvider.ImportExceptionHandler = _blaiseConnection.ImportExceptionHandler;
                // Opens the file and places the reader on the first record.
                _xmlDataProvider.Reset();

                string connectionString = ((DataInterfaceBase)connection.DataInterface).ConnectionInfo.GetConnectionString(Factory.Util.GetInternalPWD());
                BlaiseConnectionStringBuilder builder = new BlaiseConnectionStringBuilder(connectionString);

                //checks on the connection or the file size to determine if we store the data in memory
                bool flagInMemory = connectionString.ToLowerInvariant().Contains("InMemory".ToLowerInvariant());
                // An explicit setting decides by itself. Without one, an existing file with, for
                // example, 50000 records is loaded into memory and one with 150000 is not.
                // RecordCount counts the file on first use and rewinds the reader.
                if ((flagInMemory && (builder.InMemory)) || ((!flagInMemory) && (System.IO.File.Exists(dataFile)) && (_xmlDataProvider.RecordCount < 100000)))
                {
                    IDataSet dataSet = null;
                    dataSet = CreateDataSet(dataRecord, builder.AccessMode);
                    _blaiseConnection.InMemoryDataSet = dataSet;
                }
            }
        }
        /// <mas-id>1029</mas-id>
        /// <returns> dataSet</returns>
        protected IDataSet CreateDataSet(IDataRecord dataRecord, AccessModeEnum accessMode)
        {
            IDataSet dataSet = null;
            // The access mode chooses between an exclusive and a shared data set.
            if (accessMode == AccessModeEnum.Exclusive)
            {
                dataSet = new ExclusiveDataSet(_blaiseConnection.DataInterface, true);
            }
            else
            {
                dataSet = new SharedDataSet(_blaiseConnection.DataInterface, true);
            }
            try
            {
                // Rewinds to the first record, because counting in the constructor may have moved
                // the reader.
                _xmlDataProvider.Reset();

                // first table contains the data
                Table dataTable = dataSet.DataInterface.GetFirstTableByType(Table.TableTypeEnum.Data);
                if (dataTable != null)
                {
                    bool flag = true;
                    int rowIndex = 0;
                    // Columns are filled by position, so the order of dataTable.Columns.Values
                    // must match the column order of this DataTable.
                    DataTable table = ((dataSet as ExclusiveDataSet).DataSet).Tables[dataTable.Name];
                    while (flag && !_xmlDataProvider.EOF)
                    {
                        flag = _xmlDataProvider.ReadNextRecord(); // true if there is a next record to be read

                        if (flag)
                        {
                            DataRow dataRow = table.NewRow();
                            int colIndex = -1;
                            foreach (Column column in dataTable.Columns.Values)
                            {
                                colIndex++;
                                switch (column.ColumnType)
                                {
                                    // Only Blaise field columns break out of the switch to the
                                    // value assignment below; every other case continues with the
                                    // next column.
                                    case ColumnTypeEnum.BlaiseFieldColumn:
                                        break;
                                    case ColumnTypeEnum.DBValue:
                                        continue;
                                    case ColumnTypeEnum.BeginStamp:
                                        continue;
                                    case ColumnTypeEnum.EndStamp:
                                        continue;
                                    case ColumnTypeEnum.FormID:
                                        // Rows are numbered from 1 in file order, which matches
                                        // the provider's one-based FormID.
                                        dataRow[colIndex] = rowIndex + 1;
                                        continue;
                                    case ColumnTypeEnum.Status:
                                        dataRow[colIndex] = Convert.ToInt32(dataRecord.ValidationStatus);
                                        continue;
                                    case ColumnTypeEnum.DataStream:
                                        // Stores the serialized whole record; FillData later
                                        // restores the record from these bytes.
                                        dataRow[colIndex] = DataRecordHelper.GetRecordStream(dataRecord).ToArray();
                                        continue;
                                    case ColumnTypeEnum.Dirty:
                                        continue;
                                    default:
                                        continue;
                                }

                                // Set according to field type of bdi-field
                                IDataField field = (dataRecord.GetField(column.FieldName) as IDataField);
                                object value = DataRecordHelper.GetValue(field, false, false);
                                // Missing values become DBNull, because a DataRow does not take
                                // null.
                                dataRow[colIndex] = value == null ? DBNull.Value : value;
                            }
                            table.Rows.Add(dataRow);
                            rowIndex++;
                        }
                    }
                }
            }
            finally
            {
                // The file is closed even when loading fails. After a successful load, the
                // in-memory set is the only data source.
                _xmlDataProvider.Close();
            }

            return dataSet;
        }

        /// <mas-id>1027</mas-id>
        /// <summary> 
        /// Fills the resultset with data.
        /// </summary>
        protected override void FillData(Resultset resultset, int limit, int formID,
            string rowFilter, string sortOrder, SchemaTable schemaTable, bool getCount, 
            IDataRecord dataRecord, ReadOrderEnum readOrder = ReadOrderEnum.ReadNext)
        {
            int start = 0;

            if (_blaiseConnection.InMemoryDataSet != null)
            {
                DataTable table = ((_blaiseConnection.InMemoryDataSet as ExclusiveDataSet).DataSet).Tables[0];

                if (table == null)
                {
                    throw new ArgumentNullException("DataTable has not been assigned or retrieved");
                }
                // to prevent error message: rowFilter blank
                string sortColumnNames = string.Empty;
                // Sort names are translated to table column names only when a sort order is given.
                if (!string.IsNullOrEmpty(sortOrder.ToString()))
                {
                    sortColumnNames = DataAccessor.GetTranslatedColumnNames(sortOrder, schemaTable);
                }
                // The view applies the row filter built during WHERE processing together with the
                // translated sort.
                DataView dataView = new DataView(table, rowFilter.ToString(), sortColumnNames, DataViewRowState.CurrentRows | DataViewRowState.Unchanged);
                if (getCount)
                {
                    // A count request returns a single row that holds the number of filtered rows.
                    resultset.Data = new object[1, resultset.Meta.Length];
                    AddCount2Resultset(resultset, dataView.Count);
                    return;
                }

                // The row count is the limit when one is given and it is smaller than the view.
                // For example, a limit of 10 over 4 rows gives 4, and a limit of -1 gives all
                // rows.
                int maxrecs = limit > -1 && limit < dataView.Count ? limit : dataView.Count;
                resultset.Data = new object[maxrecs, resultset.Meta.Length];
                if (dataView.Count > 0)
                {
                    int rowIndex = 0;
                    foreach (DataRowView rowView in dataView)
                    {
                        // Restores the shared record from the stored bytes, so the resultset gets
                        // the full field values and not only the table columns.
                        DataRecordHelper.SetRecordStream(dataRecord, rowView["DataStream"] as byte[]);
                        AddRecord2Resultset(resultset, rowIndex, Convert.ToInt32(rowView["FormID"]), dataRecord);
                        rowIndex++;

                        if (rowIndex >= limit && limit > -1)
                        {
                            break;
                        }
                    }
                }
                return;
            }

            // Reached only without an in-memory set. It runs when every collected search field has
            // a matching value.
            if (UseSearchData)
            {
                int finish = _searchStartIndex;
                // The search starts at the index left by the previous search, so repeated calls
                // continue through the file instead of starting over.
                if (_xmlDataProvider.SearchRecord(_searchFieldNames, _searchValues, _searchStartIndex, out finish))
                {
                    resultset.Data = new object[1, resultset.Meta.Length];
                    AddRecord2Resultset(resultset, 0, _xmlDataProvider.FormID, _xmlDataProvider.DataRecord);
                }
                else
                {
                    // No match gives a resultset with zero rows but the same columns.
                    resultset.Data = new object[0, resultset.Meta.Length];
                }
                _searchStartIndex = finish;
                return;
            }

            // Without a limit, room is made for every record. The count comes from RecordCount,
            // which is cached after its first use.
            if (limit == -1)
            {
                start = _xmlDataProvider.RecordCount;
            }
            else
            {
                start = limit;
            }
            // determine the maximum of records to be returned
            if (getCount)
            {
                resultset.Data = new object[1, resultset.Meta.Length];
                AddCount2Resultset(resultset, _xmlDataProvider.RecordCount);
                return;
            }
            int maxToPrint = start;
            if (readOrder == ReadOrderEnum.ReadNext)
            {
                resultset.Data = new object[maxToPrint, resultset.Meta.Length];
                int rowIndex = 0;
                // Reads at most start records and stops early at the end of the file. EOF is
                // checked before each read, so ReadNextRecord's result is not needed here.
                while (!_xmlDataProvider.EOF && rowIndex < start)
                {
                    _xmlDataProvider.ReadNextRecord(); // true if there is a next record to be read
                    AddRecord2Resultset(resultset, rowIndex, _xmlDataProvider.FormID, _xmlDataProvider.DataRecord);
                    rowIndex++;
                }
                // AllRecordsInMemory is updated only for limits above 1. It then tells whether
                // this batch reached the end of the file.
                if (limit > 1)
                {
                    _blaiseConnection.AllRecordsInMemory = _xmlDataProvider.EOF;
                }

                // The data array keeps its allocated size. For example, a limit of 50 with 20
                // records left fills 20 rows, leaves 30 empty, and sets RecordsAffected to 20.
                if (rowIndex < maxToPrint)
                {
                    resultset.RecordsAffected = rowIndex;
                }
            }
            else
            {
                throw new BlaiseDataProviderException("Cannot read backwards in an XML document.");
            }
        }

        /// <summary>
        /// GetStartFormID.
        /// </summary>
        private int GetStartFormID(int formID, string rowFilter)
        {
            // Any non-negative formID is returned unchanged, and every negative one becomes -1.
            if (formID > -1)
            {
                return formID;
            }
            else
            {
                return -1;
            }
        }

        /// <summary>
        /// AddRecord2Resultset.
        /// </summary>
        /// <mas-id>1022</mas-id>
        private void AddRecord2Resultset(Resultset resultset, int rowIndex, int formID, IDataRecord dataRecord)
        {
            // The bracketed column names are the record-level columns, and each is filled only
            // when the resultset asks for it.
            if (resultset.MetaDataDictionary.ContainsKey("[FORMID]"))
            {
                resultset.Data[rowIndex, GetColumnIndex(resultset, "[FORMID]")] = formID;
            }
            if (resultset.MetaDataDictionary.ContainsKey("[VALIDATIONSTATUS]"))
            {
                resultset.Data[rowIndex, GetColumnIndex(resultset, "[VALIDATIONSTATUS]")] = Convert.ToInt32(dataRecord.ValidationStatus);
            }
            if (resultset.MetaDataDictionary.ContainsKey("[DATASTREAM]"))
            {
                // ToArray returns only the data written to the stream.
                resultset.Data[rowIndex, GetColumnIndex(resultset, "[DATASTREAM]")] = DataRecordHelper.GetRecordStream(dataRecord).ToArray();
            }
            foreach (string key in resultset.MetaDataDictionary.Keys)
            {
                // Other keys are looked up as fields of the record. Keys that name no field, and
                // status columns, are skipped.
                if (!key.StartsWith("[") && !resultset.MetaDataDictionary[key].IsStatus // NOT FormID or ValidationStatus or DataStream or status-column
                    )
                {
                    IDataField field = dataRecord.GetField(key) as IDataField;
                    if (field != null)
                    {
                        string colPrefixName = field.FullName;
                        // Responses fill the field's own column, and special answers go to the
                        // "<full name>_STATUS" column. Other answer states leave the cell at its
                        // default value.
                        switch (field.Value.AnswerStatus)
                        {
                            case AnswerStatus.Response:      // OK
                                AddFieldData(resultset, field, rowIndex, GetColumnIndex(resultset, colPrefixName));
                                break;
                            case AnswerStatus.SpecialAnswer:       // Not Answered but there IS a special value (e.g. a system missing)
                                resultset.Data[rowIndex, GetColumnIndex(resultset, colPrefixName + "_STATUS")] = field.Value.SpecialAnswer;
                                break;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// AddFieldData. Sets the destef resulting fields.
        /// </summary>
        private void AddFieldData(Resultset resultset, IDataField dataField, int rowIndex, int colIndex)
        {
            try
            {
                resultset.Data[rowIndex, colIndex] = DataRecordHelper.GetValue(dataField, false, false);
            }
            catch (Exception ex)
            {
                // Rethrows with the field name and the original message.
                throw new BlaiseDataProviderException(string.Format("Couldn't get value for Blaise field {0}. The following error occured:\r\n:{1}", dataField.Name, ex.Message));
            }
        }

        /// <mas-id>1030</mas-id>
        /// <override />
        /// <summary>
        /// The data accessor will calculate the record count by navigating through the records.
        /// </summary>
        /// <mas-id>1038</mas-id>
        public override int GetRecordCount(string rowFilter, int formID)
        {
            if (_blaiseConnection.InMemoryDataSet != null)
            {
                // Counts come from the in-memory table when it exists, without touching the file.
                DataTable table = ((_blaiseConnection.InMemoryDataSet as ExclusiveDataSet).DataSet).Tables[0];
                if (table == null)
                {
                    throw new ArgumentNullException("DataTable has not been assigned or retrieved");
                }
                DataView dataView = new DataView(table);
                string newRowFilterString = rowFilter;  // don't assign directly, when parameter passed by reference it will change the stack of the caller.
                // The formID only applies when no row filter was given. For example, formID 5 with
                // an empty filter gives "FormID >= 5".
                if (formID > -1 && string.IsNullOrEmpty(newRowFilterString))
                {
                    newRowFilterString += string.Format("{0} >= {1}", "FormID", formID);
                }
                // The filter is assigned only when it differs from the view's current one.
                if (dataView.RowFilter != newRowFilterString)
                {
                    dataView.RowFilter = newRowFilterString;
                }
                return dataView.Count;
            }

            if (_xmlDataProvider != null)
            {
                // The reader is rewound first. RecordCount then counts the file once and returns
                // the cached count on later calls.
                _xmlDataProvider.Reset();
                return _xmlDataProvider.RecordCount;
            }
            // -1 signals that neither an in-memory set nor a provider is available.
            return -1;
        }

        /// <summary>
        /// InitializeSearchData.
        /// </summary>
        private void InitializeSearchData()
        {
            // The lists are created on first use and emptied on every later call, so arguments
            // from an earlier query never carry over.
            if (_searchFieldNames == null)
            {
                _searchFieldNames = new List<string>();
            }
            _searchFieldNames.Clear();

            if (_searchValues == null)
            {
                _searchValues = new List<object>();
            }
            _searchValues.Clear();
            // A new query searches from the start of the file.
            _searchStartIndex = 0;
        }
        /// <mas-id>1023</mas-id>
        /// <override />
        /// <summary>
        /// ProcessWhereClause.
        /// </summary>
        protected override void ProcessWhereClause(SQLParser.IStatement astStatement,
            BlaiseParameterCollection parameters, ref int paramIndex, bool searchKey,
            ref bool isBlaiseDataSet, Guid guid, PostQueryItems postQueryItems,
            Dictionary<string, string> selectedItems, StringBuilder rowFilter,
            StringBuilder sortOrder, IDataRecord dataRecord, ref bool retrievingSearchArgument, ref string searchArgument, ref string searchOperator)
        {
            // Search arguments are reset before the base class walks the WHERE clause and calls
            // the overrides below.
            InitializeSearchData();
            base.ProcessWhereClause(astStatement, parameters, ref paramIndex, searchKey, ref isBlaiseDataSet,
                guid, postQueryItems, selectedItems, rowFilter, sortOrder, dataRecord, ref retrievingSearchArgument, ref searchArgument, ref searchOperator);
        }

        /// <mas-id>1024</mas-id>
        /// <override />
        /// <summary>
        /// ProcessSingleExpression.
        /// </summary>
        protected override void ProcessSingleExpression(SQLParser.Expression exp,
            BlaiseParameterCollection parameters, ref int paramIndex, bool searchKey,
            ref bool isBlaiseDataSet, Guid guid, PostQueryItems postQueryItems,
            Dictionary<string, string> selectedItems, StringBuilder rowFilter,
            StringBuilder sortOrder, SQLParser.ExpressionOperator conditionOperator, 
            IDataRecord dataRecord,
            ref bool retrievingSearchArgument, ref string searchArgument, ref string searchOperator)
        {
            // Only "=" conditions feed the key search. Any other operator, or no operator, turns
            // collection off for this expression.
            if (conditionOperator != null && conditionOperator.Value == "=")
            {
                _collectSearchArguments = true;
            }
            else
            {
                _collectSearchArguments = false;
            }

            base.ProcessSingleExpression(exp, parameters, ref paramIndex, searchKey,
                ref isBlaiseDataSet, guid, postQueryItems, selectedItems, rowFilter,
                sortOrder, conditionOperator, dataRecord, ref retrievingSearchArgument, ref searchArgument, ref searchOperator);
        }

        /// <mas-id>1246</mas-id>
        /// <override />
        /// <summary>
        /// ProcessExpressionItem.
        /// </summary>
        protected override object ProcessExpressionItem(SQLParser.Expression exp,
            BlaiseParameterCollection parameters, ref int paramIndex, bool searchKey,
            ref bool isBlaiseDataSet, Guid guid, PostQueryItems postQueryItems,
            Dictionary<string, string> selectedItems, StringBuilder rowFilter,
            StringBuilder sortOrder, IDataRecord dataRecord, ref bool retrievingSearchArgument, ref string searchArgument)
        {
            string fieldName = null;
            object value = null;    // used in method AddSearchValue
            string rowFilterString = null;

            if (exp.Right is SQLParser.DbObject)
            {
                // A database object is a field reference; the base class turns it into the row
                // filter and the returned item.
                fieldName = ((SQLParser.DbObject)exp.Right).Identifier.ID;
                object result = ProcessItem(fieldName, SQLComposer.StatementPartEnum.Where, searchKey,
                    ref isBlaiseDataSet, guid, null, postQueryItems, selectedItems, dataRecord,
                    rowFilter, sortOrder, ref retrievingSearchArgument, ref searchArgument);
                // search arguments are not stripped of the '`' characters, hence this wrangle
                if (_collectSearchArguments)
                {
                    // Backticks are removed before the name is stored, for example "`Age`" becomes
                    // "Age", so that DataRecordHelper can find the field.
                    if (fieldName.Contains("`"))
                    {
                        fieldName = fieldName.Replace("`", null);
                    }
                    _searchFieldNames.Add(fieldName);
                }
                return result;
            }
            else if (exp.Right is SQLParser.StringValue)
            {
                // String literals go into the row filter but are not added to the search values. A
                // condition like Name = 'x' therefore adds a field without a value, the counts no
                // longer match, and UseSearchData turns the key search off.
                SQLParser.StringValue stringValue = (SQLParser.StringValue)exp.Right;
                rowFilterString = string.Format(" {0} ", stringValue.QuotedValue);
                rowFilter.Append(rowFilterString);
                return new DAL.Literal(stringValue.QuotedValue);
            }
            else if (exp.Right is SQLParser.IntegerValue)
            {
                // With a unary operator the sign is kept in front of the number, for example " -5
                // ". Without one, the digits are appended with no surrounding spaces.
                if (exp.Operator != null)
                {
                    rowFilterString = string.Format(" {0}{1} ", exp.Operator.Value, (exp.Right as SQLParser.IntegerValue).Value);
                }
                else
                {
                    rowFilterString = Convert.ToString((exp.Right as SQLParser.IntegerValue).Value);
                }
                rowFilter.Append(rowFilterString);
                return new DAL.Literal(rowFilterString);
            }
            else if (exp.Right is SQLParser.DoubleValue)
            {
                if (exp.Operator != null)
                {
                    rowFilterString = string.Format(" {0}{1} ", exp.Operator.Value, (exp.Right as SQLParser.DoubleValue).Value);
                }
                else
                {
                    rowFilterString = Convert.ToString((exp.Right as SQLParser.DoubleValue).Value);
                }
                rowFilter.Append(rowFilterString);
                return new DAL.Literal(rowFilterString);
            }
            else if (exp.Right is SQLParser.Placeholder)
            {
                // The index is advanced before use, so each placeholder takes the next parameter
                // in order.
                paramIndex ++;
                // A value read as a search argument is only stored in searchArgument, and the flag
                // is cleared. Nothing is added to the row filter, and the method falls through to
                // return null.
                if (retrievingSearchArgument)
                {
                    searchArgument = Convert.ToString(parameters[paramIndex].Value);
                    retrievingSearchArgument = false;
                }
                else
                {
                    value = parameters[paramIndex].Value;
                    // The parameter is formatted by its runtime type for the row filter, and then
                    // recorded as a search value when collection is on.
                    rowFilterString = Common.Util.GetFormattedRowFilterValue(value, value.GetType(), false, false);
                    rowFilter.Append(string.Format(" {0} ", rowFilterString));
                    AddSearchValue(value);
                    return new DAL.Constant(parameters[paramIndex].Value);
                }
            }
            else if (exp.Right is SQLParser.PatternExpression)
            {
                return ProcessPatternExpression(exp.Right as SQLParser.PatternExpression, parameters, ref paramIndex, searchKey,
                    ref isBlaiseDataSet, guid, postQueryItems, selectedItems, rowFilter, sortOrder, dataRecord, ref retrievingSearchArgument, ref searchArgument);
            }
            // Expression types not handled above add nothing to the filter.
            return null;
        }

        /// <summary>
        /// AddSearchValue.
        /// </summary>
        private void AddSearchValue(object value)
        {
            // Values are added only while an "=" condition is being processed, which keeps them
            // paired by position with the field names added under the same flag.
            if (_collectSearchArguments && _searchValues != null)
            {
                _searchValues.Add(value);
            }
        }
        /// <summary>
        /// UseSearchData. Indicates if search argument information is collected.
        /// </summary>
        private bool UseSearchData
        {
            get
            {
                // Names and values are paired by position, so both lists must have the same
                // non-zero length. For example, A = ? AND B = ? gives two names and two values,
                // and the key search is used.
                return _searchFieldNames != null && _searchValues != null &&
                    _searchFieldNames.Count == _searchValues.Count && _searchValues.Count > 0;
            }
        }
    }
}
