/*
 * Reads, writes, deletes, searches and queries records of a Blaise data source through one
 * BlaiseConnection, which the DataFileName setter creates from a data file name. The read, write,
 * delete, search and query methods start with CheckState, which throws when there is no connection
 * or data model, opens the connection and returns its state from before the call. Most of them
 * build SQL text with string.Format, bind values to positional ? markers in the same order, and
 * run it through a BlaiseCommand and a BlaiseDataAdapter. In their finally blocks they close the
 * connection only when it was closed on entry, and the read and write methods also require
 * KeepConnectionOpen to be false. Query results are turned into typed Blaise values column by
 * column, using a data record taken from the connection and disposed afterwards.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using PritaNor.Blaise.Data.Common;
using PritaNor.Blaise.Data.DAL;
using PritaNor.Blaise.Data.DataStructure;
using PritaNor.Blaise.Data.DataValues;
using PritaNor.Blaise.Data.Interface;
using PritaNor.Blaise.Data.Shared;
using PritaNor.Blaise.Meta.Runtime;
using PritaNor.Blaise.Meta.ValueTypes;
using Convert = System.Convert;
using IDataRecord = PritaNor.Blaise.Data.DataStructure.IDataRecord;

namespace PritaNor.Blaise.Data.Provider
{
    using Constants = PritaNor.Blaise.Data.Common.Constants; // the namespace PritaNor.Blaise.Constants would be found first
    /// <summary>
    /// Implements IDataProvider on top of the single BlaiseConnection in _blaiseConnection, which
    /// all operations share, so every call on one instance uses the same connection and may open or
    /// close it.
    /// </summary>
    public class RecordAccessor : IDataProvider
    {

        #region private fields

        /// <summary>
        /// The connection every method works on. It stays null until DataFileName is set, and the
        /// setter replaces it with a new connection each time.
        /// </summary>
        private BlaiseConnection _blaiseConnection;
        #endregion

        #region private methods

        /// <summary>
        /// Guards every operation that calls it: it throws BlaiseDataProviderException when no
        /// connection exists or the connection has no DataModel, then opens the connection if
        /// needed. The returned value is the state before opening, so a caller that gets Closed
        /// knows it opened the connection itself and may close it in its finally block, while a
        /// caller that gets Open leaves the connection to whoever opened it.
        /// </summary>
        private ConnectionState CheckState()
        {

            if (_blaiseConnection == null)
            {
                throw new BlaiseDataProviderException("Connection has not been specified. Specify a data file (prefered) or a data model name");
            }

            if (_blaiseConnection.DataModel == null)
            {
                throw new BlaiseDataProviderException("Connection has been specified, but no DataModel could be created. Check whether the data file contains all the required information like data model file, etc.)");
            }

            // Captured before the Open below; returning the later state would always report Open,
            // and callers would then never close a connection they opened.
            ConnectionState connState = _blaiseConnection.State;

            if ( _blaiseConnection.State != ConnectionState.Open)
            {
                _blaiseConnection.Open();
            }
            return connState;
        }

        #endregion
     
        #region public properties
        /// <summary>
        /// Gets the connection.
        /// </summary>
        /// <value>The connection.</value>
        public BlaiseConnection Connection
        {
            // Hands out the connection opened if it was not open. The field is used without a null
            // check, so DataFileName must have been set before this getter is read.
            get
            {
                if (_blaiseConnection.State != ConnectionState.Open)
                {
                    _blaiseConnection.Open(); ;
                }
                return _blaiseConnection;
            }
            
        }

        public void SetDataModelName(string fileName) 
        {

        }

        public string ActiveKey
	    {
		    get
		    {
                return null;
		    }set
		    {  } 
	    } 
        
        /// <summary>
        /// The getter returns the "Data Source" entry of the connection string builder as a string,
        /// or null when there is no connection, no builder or no such entry.
        /// </summary>
        public string DataFileName
        {
            get
            {
                if (_blaiseConnection == null)
                    return null;

                if (_blaiseConnection.ConnectionStringBuilder != null && _blaiseConnection.ConnectionStringBuilder.ContainsKey("Data Source"))
                {
                    return _blaiseConnection.ConnectionStringBuilder["Data Source"] as string;
                }

                return null;
            }
            set
            {
                try
                {
                    // A new connection is built on each set, with its connection string made by
                    // CreateConnectionStringForDataFile; it is not opened here, since CheckState
                    // opens it on the first operation.
                    _blaiseConnection = new BlaiseConnection();

                    _blaiseConnection.ConnectionString = BlaiseConnectionStringBuilder.CreateConnectionStringForDataFile(value);
                }
                catch (Exception e)
                {
                    throw e;
                }
            }
        }
        #endregion
     
        #region public read methods

        /// <summary> 
        /// Reads a single record from the data file as though it was a single table
        /// and returns an <see cref="IStoredRecord" /> object containing the record.
        /// </summary>
        /// <param name="keyFields">Key fields.</param>
        /// <param name="keyName">Name of the active key.</param>        
        /// <returns>An <see cref="IStoredRecord" /> object containing the record.</returns>
        /// <exception cref="BlaiseDataKeyNotFoundException">
        ///         A record with the specified key could not be found.
        /// </exception>
        /// <exception cref="BlaiseDataProviderException"> The following error occured: record could not be read.</exception>
        public IStoredRecord ReadRecord(IEnumerable<IFieldData> keyFields, string keyName)
        {
            // Check whether the connection is open or not
            ConnectionState connState = CheckState();
            // record stays null until the dataset yields a row; errorText records a missing
            // dataset and is turned into an exception in finally, after the connection has been
            // cleaned up.
            IStoredRecord record = null;
            string errorText = null;
            // Taken once the connection is open and disposed in finally, on success and failure
            // alike.
            PooledConnection pooledConnection = null;

            try
            {
                IDataSet blaiseDataSet = null;
                BlaiseParameter param = null;
                BlaiseCommand command = new BlaiseCommand();
                command.Connection = _blaiseConnection;

                // CheckState has normally opened the connection already; this check makes sure it
                // is open before a pooled connection is taken from it.
                if (_blaiseConnection.State != ConnectionState.Open)
                {
                    _blaiseConnection.Open();
                }

                pooledConnection = _blaiseConnection.GetPooledConnection();

                StringBuilder commandTextBuilder = new StringBuilder();
                // Template: {0} becomes the selected column, {1} the quoted data model name, and
                // {2}, {3}, and so on one key field name each, added by the loop below.
                commandTextBuilder.Append("select {0} from {1} where ");
                // Starts at 2 because slots 0 and 1 hold the column and table names; argIndex > 2
                // therefore means a condition is already written and " and " must come first.
                int argIndex = 2;

                int fieldCount = 0;
                object fieldValue = null;

                // Each key field adds one "{n} = ?" condition and one parameter in the same order,
                // because the ? markers are bound by position. Example: fields A and B give "where
                // {2} = ? and {3} = ?", with A's value bound first and B's second. With no fields
                // the text ends at "where " with no condition.
                foreach (IFieldData field in keyFields)
                {
                    fieldCount++;

                    if (argIndex > 2)
                    {
                        commandTextBuilder.Append(" and ");
                    }

                    commandTextBuilder.Append("{");
                    commandTextBuilder.Append(string.Format("{0}", argIndex));
                    commandTextBuilder.Append("} = ?");

                    param = new BlaiseParameter(DataRecordHelper.GetDbType(field, null));

                    fieldValue = DataRecordHelper.GetValue(field, null);
                    param.Value = fieldValue;

                    command.Parameters.Add(param);

                    argIndex++;
                }

                // quote the arguments (key field names)
                string[] selectParams = new string[2 + fieldCount];
                // The selected column is [BLAISE_DATASET]; only the data model name goes through
                // GetQuotedIdentifier, while the key field names below are inserted as given.
                selectParams[0] = "[BLAISE_DATASET]";
                selectParams[1] = Common.Util.GetQuotedIdentifier(_blaiseConnection.DataModel.Name);

                for (int i = 0; i < fieldCount; i++)
                {
                    // keyFields is enumerated a second time here by position, so it must yield the
                    // same fields in the same order as in the loop above, or names and bound
                    // values would not line up. ElementAt on a sequence that is not a list walks
                    // from its start on each call.
                    selectParams[i + 2] = keyFields.ElementAt(i).Name;
                }

                // Example: data model M with key fields A and B gives "select [BLAISE_DATASET]
                // from <quoted M> where A = ? and B = ?". All slots are filled in one pass, so
                // braces inside a name are not read again as placeholders.
                command.CommandText = string.Format(commandTextBuilder.ToString(),selectParams);

                BlaiseDataAdapter adapter = new BlaiseDataAdapter(command);
                // GetBlaiseDataSet runs the command and returns the result as an IDataSet; a null
                // result is reported through errorText rather than thrown here.
                blaiseDataSet = adapter.GetBlaiseDataSet();

                if (blaiseDataSet != null)
                {
                    if (blaiseDataSet.ContainsData)
                    {
                        // Navigates to the first row in the order of the key named by keyName;
                        // only that row is read, even when the key conditions match more than one.
                        DataRow navigateRow = blaiseDataSet.Navigate(NavigationTypeEnum.First, keyName, null);
                        // The as-cast requires the adapter to return an ExclusiveDataSet; for any
                        // other IDataSet the call fails and the catch reports it as a
                        // BlaiseDataProviderException.
                        record = (blaiseDataSet as ExclusiveDataSet).ReadRecord(navigateRow);
                    }
                    else
                    {
                        // No data means no row matched. This exception type leaves the catch below
                        // unwrapped, unlike every other exception in this method.
                        throw new BlaiseDataKeyNotFoundException("A record with the specified key couldn't be found");
                    }
                }
                else
                {
                    errorText = "Error while reading record. Could not retrieve BlaiseDataSet";
                }
            }
            catch (Exception e)
            {
                if (e is BlaiseDataKeyNotFoundException)
                {
                    throw;
                }
                // Any other failure, from the command, the adapter or the dataset read, becomes a
                // BlaiseDataProviderException that carries only the original message.
                throw new BlaiseDataProviderException(string.Format("Error while reading record.\n\rThe following error occured:\n\r{0}", e.Message));
            }
            finally
            {
                // Closes only a connection this call found closed, and even then not when
                // KeepConnectionOpen is set; a connection that was open on entry stays open.
                if (connState == ConnectionState.Closed)
                {
                    if (!_blaiseConnection.ConnectionStringBuilder.KeepConnectionOpen)
                        _blaiseConnection.Close();
                }

                // Disposed after the close decision, whether the read succeeded or threw.
                if (pooledConnection != null)
                    pooledConnection.Dispose();

                // Thrown from finally so that it comes after close and dispose. It is reached only
                // when the dataset was null, since every other path has either set a record or
                // already thrown.
                if (!String.IsNullOrEmpty(errorText))
                {
                    throw new BlaiseDataProviderException(errorText);
                }
            }

            return record;
        }

        /// <summary>
        /// Reads a single record from the data pool as though it was a single table
        /// and returns an <see cref="IStoredRecord" /> object containing the record.
        /// </summary>
        /// <param name="formID">Unique FormID.</param>
        /// <returns>An <see cref="IStoredRecord" /> object containing the record.</returns>
        /// <exception cref="BlaiseDataKeyNotFoundException">
        ///         A record with the specified formID could not be found.
        /// </exception>
        /// <exception cref="BlaiseDataProviderException"> The following error occured: record could not be read.</exception>
        public IStoredRecord ReadRecord(int formID)
        {
            // Same connection handling as the key-based overload; the record is found through the
            // [FORMID] column instead of key fields.
            ConnectionState connState = CheckState();
            IStoredRecord record = null;
            PooledConnection pooledConnection = null;

            // FormID lookups depend on the data interface. Without SupportsFormIDs the else branch
            // closes any connection CheckState opened and throws NotSupportedException, which is
            // not wrapped.
            if (_blaiseConnection.DataInterface.SupportsFormIDs)
            {
                IDataSet blaiseDataSet = null;
                try
                {
                    if (_blaiseConnection.State != ConnectionState.Open)
                    {
                        _blaiseConnection.Open();
                    }
                    pooledConnection = _blaiseConnection.GetPooledConnection();
                    // Example: data model M gives "select [BLAISE_DATASET] from <quoted M> where
                    // [FORMID] = ?", with the single ? bound to formID as Int32.
                    BlaiseCommand command = new BlaiseCommand
                    {
                        Connection = _blaiseConnection,
                        CommandText = string.Format("select {0} from {1} where {2} = ?", "[BLAISE_DATASET]", Common.Util.GetQuotedIdentifier(_blaiseConnection.DataModel.Name), "[FORMID]")
                    };

                    BlaiseParameter param = new BlaiseParameter(DbType.Int32);

                    param.Value = formID;

                    command.Parameters.Add(param);

                    BlaiseDataAdapter adapter = new BlaiseDataAdapter(command);
                    blaiseDataSet = adapter.GetBlaiseDataSet();

                    // Unlike the key-based overload, a null dataset is not reported: record stays
                    // null and null is returned.
                    if (blaiseDataSet != null)
                    {
                        if (blaiseDataSet.ContainsData)
                        {
                            // Navigation uses [FORMID] as the key name, the same column the query
                            // filtered on.
                            DataRow navigateRow = blaiseDataSet.Navigate(NavigationTypeEnum.First, "[FORMID]", null);
                            record = (blaiseDataSet as ExclusiveDataSet).ReadRecord(navigateRow);
                        }
                        else
                        {
                            throw new BlaiseDataKeyNotFoundException("A record with the specified key couldn't be found");
                        }
                    }
                }
                catch (Exception e)
                {
                    if (e is BlaiseDataKeyNotFoundException)
                    {
                        throw;
                    }
                    throw new BlaiseDataProviderException(string.Format("Error while reading record.\n\rThe following error occured:\n\r{0}", e.Message));
                }
                finally
                {
                    if (connState == ConnectionState.Closed)
                    {
                        if (!_blaiseConnection.ConnectionStringBuilder.KeepConnectionOpen)
                            _blaiseConnection.Close();
                    }
                    if (pooledConnection != null)
                        pooledConnection.Dispose();

                }
            }
            else
            {
                // The else branch has no try around it, so it applies the finally's close rule by
                // hand before throwing.
                if (connState == System.Data.ConnectionState.Closed)
                {
                    if (!_blaiseConnection.ConnectionStringBuilder.KeepConnectionOpen)
                        _blaiseConnection.Close();
                }
                throw new NotSupportedException("Cannot read a record according FormID; this data file does not support FormIDs");
            }

            return record;
        }

        /// <summary>
        /// Reads a single record from the data pool as though it was a single table
        /// and returns a byte array containing the record.
        /// </summary>
        /// <param name="formID">Unique FormID.</param>
        /// <returns>Byte array containing the record.</returns>
        /// <exception cref="BlaiseDataKeyNotFoundException">
        ///         A record with the specified formID could not be found.
        /// </exception>
        /// <exception cref="BlaiseDataProviderException"> The following error occured: record could not be read.</exception>
        public byte[] ReadCompressedData(int formID)
        {
            // Follows ReadRecord(int) step for step, but serializes the found row with
            // ReadRecordAsByteArray and returns bytes instead of an IStoredRecord.
            ConnectionState connState = CheckState();
            byte[] buffer = null;
            PooledConnection pooledConnection = null;

            if (_blaiseConnection.DataInterface.SupportsFormIDs)
            {
                IDataSet blaiseDataSet = null;
                try
                {
                    if (_blaiseConnection.State != ConnectionState.Open)
                    {
                        _blaiseConnection.Open();
                    }
                    // A data record from the connection is passed to ReadRecordAsByteArray
                    // together with the found row.
                    IDataRecord record = _blaiseConnection.GetDataRecord();
                    pooledConnection = _blaiseConnection.GetPooledConnection();
                    BlaiseCommand command = new BlaiseCommand
                    {
                        Connection = _blaiseConnection,
                        CommandText = string.Format("select {0} from {1} where {2} = ?", "[BLAISE_DATASET]", Common.Util.GetQuotedIdentifier(_blaiseConnection.DataModel.Name), "[FORMID]")
                    };

                    BlaiseParameter param = new BlaiseParameter(DbType.Int32);

                    param.Value = formID;

                    command.Parameters.Add(param);

                    BlaiseDataAdapter adapter = new BlaiseDataAdapter(command);
                    blaiseDataSet = adapter.GetBlaiseDataSet();

                    // A null dataset leaves buffer null, so null is returned without an exception.
                    if (blaiseDataSet != null)
                    {
                        if (blaiseDataSet.ContainsData)
                        {
                            DataRow navigateRow = blaiseDataSet.Navigate(NavigationTypeEnum.First, "[FORMID]", null);
                            buffer = (blaiseDataSet as ExclusiveDataSet).ReadRecordAsByteArray(navigateRow, record);
                        }
                        else
                        {
                            throw new BlaiseDataKeyNotFoundException("A record with the specified key couldn't be found");
                        }
                    }
                }
                catch (Exception e)
                {
                    if (e is BlaiseDataKeyNotFoundException)
                    {
                        throw;
                    }
                    throw new BlaiseDataProviderException(string.Format("Error while reading record.\n\rThe following error occured:\n\r{0}", e.Message));
                }
                finally
                {
                    if (connState == ConnectionState.Closed)
                    {
                        if (!_blaiseConnection.ConnectionStringBuilder.KeepConnectionOpen)
                            _blaiseConnection.Close();
                    }
                    if (pooledConnection != null)
                        pooledConnection.Dispose();
                }
            }
            else
            {
                if (connState == System.Data.ConnectionState.Closed)
                {
                    if (!_blaiseConnection.ConnectionStringBuilder.KeepConnectionOpen)
                        _blaiseConnection.Close();
                }
                throw new NotSupportedException("Cannot read a record according FormID; this data file does not support FormIDs");
            }

            return buffer;
        }
        #endregion
 
        #region public write methods
        /// <summary>
        /// Writes one record and returns its FormID, or -1 when none is known. The record is copied
        /// into a data record from the connection; if that record has a key named PRIMARY, the
        /// stored row is looked up by that key's field values, otherwise by formID when the file
        /// supports FormIDs. The data partition type then decides the write: table-based partitions
        /// update or add a row in the first LBO table, and the Stream partition goes through
        /// WriteCompressedData. Every failure is rethrown as BlaiseDataProviderException.
        /// </summary>
        public int WriteRecord(IUpdateRecord record, ValidationStatus validationStatus, int? formID, string dataEntryStatus = "", string activeMode = "")
        {
            ConnectionState connState = CheckState();
            IDataSet blaiseDataSet = null;
            IDataRecord blaiseRecord = null;

            try
            {
                // The record comes from the connection and is disposed as a PooledDataRecord in
                // finally, whether the write succeeds or not.
                blaiseRecord = _blaiseConnection.GetDataRecord();
                // Assign copies the caller's values into this record, so the key field values read
                // below are those of the record being written.
                blaiseRecord.Assign(record);

                IKey key = null;
                // IndexOf gives a negative number when there is no PRIMARY key, and key then stays
                // null, which selects the no-key branch below.
                int key_index = blaiseRecord.Keys.IndexOf("PRIMARY");
                if (key_index >= 0)
                {
                    key = blaiseRecord.Keys[key_index];
                }

                #region key based
                // Key-based path: the stored row is searched for by the values of the PRIMARY key
                // fields.
                if (key != null)
                {
                    if (_blaiseConnection.State != ConnectionState.Open)
                    {
                        _blaiseConnection.Open();
                    }
                    BlaiseCommand readCommand = new BlaiseCommand();
                    readCommand.Connection = _blaiseConnection;

                    BlaiseParameter param = null;
                    StringBuilder commandTextBuilder = new StringBuilder();
                    commandTextBuilder.Append("select {0} from {1} where ");
                    // Slots 0 and 1 hold the selected column and the table name, so key field
                    // names start at {2}.
                    int argIndex = 2;

                    foreach (IDataField field in key.Fields)
                    {
                        if (argIndex > 2)
                        {
                            commandTextBuilder.Append(" and ");
                        }

                        commandTextBuilder.Append("{");
                        commandTextBuilder.Append(string.Format("{0}", argIndex));
                        commandTextBuilder.Append("} = ?");

                        param = new BlaiseParameter(DataRecordHelper.GetDbType(field, false));

                        // The value comes from the assigned record's key field, so the query finds
                        // the stored row with the same key, if there is one.
                        param.Value = DataRecordHelper.GetValue(field, null);

                        readCommand.Parameters.Add(param);

                        argIndex++;
                    }

                    // quote the arguments (key field names)
                    string[] selectParams = new string[2 + key.Fields.Count];
                    selectParams[0] = "[BLAISE_DATASET]";
                    selectParams[1] = Common.Util.GetQuotedIdentifier(_blaiseConnection.DataModel.Name);

                    for (int i = 0; i < key.Fields.Count; i++)
                    {
                        // key.Fields is walked twice, once to bind parameters and here for names;
                        // both passes must give the same order to keep each name aligned with its
                        // ? marker.
                        selectParams[i + 2] = key.Fields.ElementAt(i).Name;
                    }

                    // Example: a PRIMARY key with fields A and B on data model M gives "select
                    // [BLAISE_DATASET] from <quoted M> where A = ? and B = ?".
                    readCommand.CommandText = string.Format(commandTextBuilder.ToString(), selectParams);

                    BlaiseDataAdapter readAdapter = new BlaiseDataAdapter(readCommand);

                    // readAdapter keeps this dataset and is used again for Update below, so the
                    // changed rows are written through the adapter that read them.
                    blaiseDataSet = readAdapter.GetBlaiseDataSet();

                    if (blaiseDataSet != null)
                    {
                        // The partition type decides where the record goes. The four table-based
                        // types write the record stream into the first LBO table of the fetched
                        // dataset and save it with Update; Stream hands the bytes to
                        // WriteCompressedData; any other type throws NotImplementedException,
                        // which the catch wraps.
                        switch (blaiseDataSet.DataInterface.DataPartitionType)
                        {
                            case DataPartitionTypeEnum.Database:
                            case DataPartitionTypeEnum.LargeBinaryObjects:
                            case DataPartitionTypeEnum.DataAndLargeBinaryObjects:
                            case DataPartitionTypeEnum.AuditTrailAndLargeBinaryObjects:
                                // GetFirstTableByType finds the LBO table in the data interface;
                                // its name is then used to find the matching DataTable in the
                                // fetched dataset. Without such a table the row step is skipped,
                                // yet Update below still runs.
                                Table table = blaiseDataSet.DataInterface.GetFirstTableByType(Table.TableTypeEnum.LBO);
                                if (table != null)
                                {
                                    // The as-cast requires the adapter's dataset to be an
                                    // ExclusiveDataSet.
                                    DataTable lboTable = (blaiseDataSet as ExclusiveDataSet).DataSet.Tables[table.Name];
                                    // A fetched row means the key matched a stored record, which
                                    // is overwritten in place; with no row a new one is added, so
                                    // the same call inserts or updates.
                                    if (lboTable.Rows.Count > 0)
                                    {
                                        // ToArray returns only the bytes written to the stream,
                                        // not the unused tail of its internal buffer.
                                        lboTable.Rows[0]["DataStream"] = DataRecordHelper.GetRecordStream(blaiseRecord).ToArray() ;
                                        // ValidationStatus is stored as its int value.
                                        lboTable.Rows[0]["ValidationStatus"] = Convert.ToInt32(validationStatus);
                                    }
                                    else
                                    {
                                        // NewRow takes the table's columns; only DataStream and
                                        // ValidationStatus are filled before the row is added.
                                        DataRow newRow = lboTable.NewRow();
                                        newRow["DataStream"] = DataRecordHelper.GetRecordStream(blaiseRecord).ToArray();
                                        newRow["ValidationStatus"] = Convert.ToInt32(validationStatus);
                                        lboTable.Rows.Add(newRow);
                                    }
                                }
                                // Saves the changed dataset through the same adapter that filled
                                // it.
                                readAdapter.Update(blaiseDataSet, true, false);
                                break;
                            case DataPartitionTypeEnum.Stream:
                                // Data.Interface's stream partition keeps the whole record in its form row, as
                                // WriteCompressedData stores it.
                                formID = WriteCompressedData(DataRecordHelper.GetRecordStream(blaiseRecord).ToArray(), validationStatus, key.Fields, formID, false, dataEntryStatus, activeMode);
                                break;
                            default:
                                throw new NotImplementedException("WriteRecord is not implemented yet for this data partition type");
                        }

                    }

                }
                #endregion
                #region no key based
                else
                {
                    if (_blaiseConnection.State != ConnectionState.Open)
                    {
                        _blaiseConnection.Open();
                    }
                    StringBuilder commandTextBuilder = new StringBuilder();
                    BlaiseCommand readCommand = new BlaiseCommand { Connection = _blaiseConnection };

                    // The FormID query is used only when the file supports FormIDs and a value was
                    // given. The "?" in it is bound to the given FormID.
                    if (_blaiseConnection.DataInterface.SupportsFormIDs && formID.HasValue)
                    {
                        commandTextBuilder.Append(string.Format("select {0} from {1} where {2} = ?",
                                                                    "[BLAISE_DATASET]",
                                                                         Common.Util.GetQuotedIdentifier(_blaiseConnection.DataModel.Name),
                                                                    "[FORMID]"));
                        BlaiseParameter formIDParam = new BlaiseParameter(DbType.Int32);
                        formIDParam.Value = formID.Value;
                        readCommand.Parameters.Add(formIDParam);

                    }
                    else
                    {
                        // The condition 1 < 0 is never true, so no stored row is fetched and the
                        // table-based branch below adds a new row rather than overwriting one.
                        commandTextBuilder.Append(string.Format("select {0} from {1} where 1 < 0",
                                                                    "[BLAISE_DATASET]",
                                                                      Common.Util.GetQuotedIdentifier(_blaiseConnection.DataModel.Name)
                                                                ));
                    }

                    // The command text is assigned after the adapter is created; GetBlaiseDataSet
                    // runs only afterwards, so the text is in place when the command executes.
                    BlaiseDataAdapter ReadAdapter = new BlaiseDataAdapter(readCommand);

                    readCommand.CommandText = commandTextBuilder.ToString();

                    blaiseDataSet = ReadAdapter.GetBlaiseDataSet();

                    if (blaiseDataSet != null)
                    {
                        switch (blaiseDataSet.DataInterface.DataPartitionType)
                        {
                            case DataPartitionTypeEnum.Database:
                            case DataPartitionTypeEnum.LargeBinaryObjects:
                            case DataPartitionTypeEnum.DataAndLargeBinaryObjects:
                            case DataPartitionTypeEnum.AuditTrailAndLargeBinaryObjects:
                                Table table = blaiseDataSet.DataInterface.GetFirstTableByType(Table.TableTypeEnum.LBO);
                                if (table != null)
                                {
                                    DataTable lboTable = (blaiseDataSet as ExclusiveDataSet).DataSet.Tables[table.Name];
                                    if (lboTable.Rows.Count > 0)
                                    {
                                        lboTable.Rows[0]["DataStream"] = DataRecordHelper.GetRecordStream(blaiseRecord).ToArray();
                                        lboTable.Rows[0]["ValidationStatus"] = Convert.ToInt32(validationStatus);
                                    }
                                    else
                                    {
                                        DataRow newRow = lboTable.NewRow();
                                        newRow["DataStream"] = DataRecordHelper.GetRecordStream(blaiseRecord).ToArray();
                                        newRow["ValidationStatus"] = Convert.ToInt32(validationStatus);
                                        lboTable.Rows.Add(newRow);
                                    }
                                }
                                // Same write path as the key-based branch; only the way the
                                // dataset was fetched differs.
                                ReadAdapter.Update(blaiseDataSet, true, false);
                                break;
                            case DataPartitionTypeEnum.Stream:
                                // Without a key, null key fields and the given formID, which may
                                // itself be null, are passed on.
                                formID = WriteCompressedData(DataRecordHelper.GetRecordStream(blaiseRecord).ToArray(), validationStatus, null, formID, false, dataEntryStatus, activeMode);
                                break;
                            default:
                                throw new NotImplementedException("WriteRecord is not implemented yet for this data partition type");
                        }
                    }
                }
                #endregion
                #region return formID if available
                // formID holds the caller's value, or the value returned by WriteCompressedData in
                // the Stream case; the table-based branches do not change it.
                if (formID.HasValue)
                {
                    return formID.Value;
                }
                else
                {
                    return -1; // nb: formID not available / unknown
                }
                #endregion
            }
            catch (Exception e)
            {
                // Every failure, including NotImplementedException for other partition types and a
                // BlaiseDataProviderException from the nested call, is rethrown as a new
                // BlaiseDataProviderException with the original message.
                throw new BlaiseDataProviderException(string.Format("Error while writing record.\n\rThe following error occured:\n\r{0}", e.Message));
            }
            finally
            {
                // The record came from the connection's pool, so it is cast to PooledDataRecord to
                // be disposed.
                if (blaiseRecord != null)
                    (blaiseRecord as PooledDataRecord).Dispose();
                // As in the read methods, the connection is closed only when it was closed on
                // entry and KeepConnectionOpen is not set.
                if (connState == ConnectionState.Closed)
                {
                    if (!_blaiseConnection.ConnectionStringBuilder.KeepConnectionOpen)
                        _blaiseConnection.Close();
                }
            }
           
        }

        /// <summary>
        /// Delete a single record from the data file by keys.
        /// </summary>
        /// <param name="keyFields">Key fields.</param>
        /// <exception cref="BlaiseDataProviderException">
        /// </exception>
        public void DeleteRecord(IEnumerable<IFieldData> keyFields)
        {
            // Deletes the rows matching all given key fields. The row count from ExecuteNonQuery
            // is not used, so a delete that matched nothing ends without error.
            ConnectionState connState = CheckState();

            BlaiseCommand command = null;

            try
            {
                if (_blaiseConnection.State != ConnectionState.Open)
                {
                    _blaiseConnection.Open();
                }
                command = new BlaiseCommand();
                command.Connection = _blaiseConnection;

                StringBuilder commandTextBuilder = new StringBuilder();
                // Template: {0} is the quoted data model name and {1}, {2}, and so on the key
                // field names, so conditions start at index 1, not at 2 as in the select methods.
                commandTextBuilder.Append("delete from {0} where ");
                int argIndex = 1;

                int fieldCount = 0;
                object fieldValue = null;
                BlaiseParameter param = null;

                // Example: key fields A and B give "delete from <quoted M> where A = ? and B = ?",
                // with A's value bound first. keyFields is enumerated again by position below, so
                // its order must be the same in both passes.
                foreach (IFieldData field in keyFields)
                {
                    fieldCount++;

                    if (argIndex > 1)
                    {
                        commandTextBuilder.Append(" and ");
                    }

                    commandTextBuilder.Append("{");
                    commandTextBuilder.Append(string.Format("{0}", argIndex));
                    commandTextBuilder.Append("} = ?");

                    param = new BlaiseParameter(DataRecordHelper.GetDbType(field, null));

                    fieldValue = DataRecordHelper.GetValue(field, null);
                    param.Value = fieldValue;

                    command.Parameters.Add(param);

                    argIndex++;
                }

                // quote the arguments (key field names)
                string[] deleteParams = new string[1 + fieldCount];
                // Only the data model name is quoted; the key field names are placed into the
                // condition as given.
                deleteParams[0] = Common.Util.GetQuotedIdentifier(_blaiseConnection.DataModel.Name);

                for (int i = 0; i < fieldCount; i++)
                {
                    deleteParams[i + 1] = keyFields.ElementAt(i).Name;
                }

                command.CommandText = string.Format(commandTextBuilder.ToString(), deleteParams);

                // Errors from ExecuteNonQuery are wrapped by the catch, and the finally still
                // closes a connection this call opened.
                command.ExecuteNonQuery();
            }
            catch (Exception e)
            {
                throw new BlaiseDataProviderException(string.Format("Error while deleting record.\n\rThe following error occured:\n\r{0}", e.Message));
            }
            finally
            {
                if (connState == ConnectionState.Closed)
                {
                    if (!_blaiseConnection.ConnectionStringBuilder.KeepConnectionOpen)
                        _blaiseConnection.Close();
                }
            }
        }


        /// <summary>
        /// Delete a single record from the data file by formID.
        /// </summary>
        /// <param name="formID">FormID.</param>    
        /// <exception cref="BlaiseDataProviderException">
        /// </exception>
        public void DeleteRecord(int formID)
        {
            // Unlike ReadRecord(int), a data file without FormID support makes this method throw
            // BlaiseDataProviderException rather than NotSupportedException.
            ConnectionState connState = CheckState();

            if (_blaiseConnection.DataInterface.SupportsFormIDs)
            {
                try
                {
                    if (_blaiseConnection.State != ConnectionState.Open)
                    {
                        _blaiseConnection.Open();
                    }
                    BlaiseCommand command = new BlaiseCommand();
                    command.Connection = _blaiseConnection;

                    StringBuilder commandTextBuilder = new StringBuilder();
                    commandTextBuilder.Append("delete from {0} where ");
                    commandTextBuilder.Append("{");
                    commandTextBuilder.Append(string.Format("{0}", 1));
                    commandTextBuilder.Append("} = ?");

                    BlaiseParameter param = new BlaiseParameter(DbType.Int32);

                    param.Value = formID;

                    command.Parameters.Add(param);

                    // Example: data model M gives "delete from <quoted M> where [FORMID] = ?",
                    // with formID bound as Int32. The template is built piece by piece, but only
                    // slots {0} and {1} remain in it.
                    command.CommandText = string.Format(commandTextBuilder.ToString(),
                                                         Common.Util.GetQuotedIdentifier(_blaiseConnection.DataModel.Name),"[FORMID]");

                    command.ExecuteNonQuery();
                }
                catch (Exception e)
                {
                    throw new BlaiseDataProviderException(string.Format("Error while deleting record.\n\rThe following error occured:\n\r{0}", e.Message));
                }
                finally
                {
                    if (connState == ConnectionState.Closed)
                    {
                        if (!_blaiseConnection.ConnectionStringBuilder.KeepConnectionOpen)
                            _blaiseConnection.Close();
                    }
                }

            }
            else
            {

                if (connState == System.Data.ConnectionState.Closed)
                {
                    if (!_blaiseConnection.ConnectionStringBuilder.KeepConnectionOpen)
                        _blaiseConnection.Close();
                }
                throw new BlaiseDataProviderException("Data file does not support FormID's. Cannot delete record");
            }
        }

        #endregion 

        #region public search
        /// <summary>
        /// Returns records from one key at or above a search value. The key named keyName is looked
        /// up, the query selects either the fieldFilter columns or all data fields where
        /// [SEARCHARGUMENT] &gt;= searchString, and each fetched row becomes a row of typed values.
        /// maxResults and startIndex limit the fetch through a top clause and then skip and cut
        /// rows in memory. An empty searchString or keyName throws before any query runs; an
        /// unknown key throws inside the try and is wrapped.
        /// </summary>
        public ISearchResult SearchRecords(string searchString, string keyName,int maxResults, IEnumerable<string> fieldFilter, int? startIndex)
        {
            ConnectionState connState = CheckState();
            if (string.IsNullOrWhiteSpace(searchString))
            {
                throw new BlaiseDataProviderException("Error while searching records. SearchString cannot be empty");
            }
            if (string.IsNullOrWhiteSpace(keyName))
            {
                throw new BlaiseDataProviderException("Error while searching records. KeyName cannot be empty");
            }

            SearchResult searchResult = null;
            IDataRecord blaiseRecord = null;
            try
            {
                blaiseRecord = _blaiseConnection.GetDataRecord();

                IKeyDefinition key = null;
                // The position found in the record's keys is used to index the data model's Keys,
                // so both lists must hold the keys in the same order.
                int key_index = blaiseRecord.Keys.IndexOf(keyName);
                if (key_index >= 0)
                {
                    key = _blaiseConnection.DataModel.Keys[key_index];
                }
                else
                {
                    // Thrown inside the try, so the catch wraps it once more and the final message
                    // contains both texts.
                    throw new BlaiseDataProviderException(string.Format("Error while searching records. Key {0} is not part of the data model.", keyName));
                }

                BlaiseParameter param = null;
                // split the search string
                string[] searchParams = searchString.Split(';');

                if (_blaiseConnection.State != ConnectionState.Open)
                {
                    _blaiseConnection.Open();
                }
                BlaiseCommand command = new BlaiseCommand();
                command.Connection = _blaiseConnection;

               
                StringBuilder selectCommandTextBuilder = new StringBuilder();
                StringBuilder commandTextBuilder = new StringBuilder();
                List<string> fields = new List<string>();
           
                // fieldFilter is enumerated by Count() and again by the foreach. Filter names are
                // quoted as given, while the other branch uses each data field's FullName. fields
                // keeps the unquoted names in column order, which later pairs every column with
                // its field definition.
                if (fieldFilter != null && fieldFilter.Count() > 0)
                {
                    foreach (string field in fieldFilter)
                    {
                        if (!string.IsNullOrEmpty(commandTextBuilder.ToString()))
                        {
                            commandTextBuilder.Append(",");
                        }
                        commandTextBuilder.Append(Common.Util.GetQuotedIdentifier(field));
                        fields.Add(field);
                    }
                }
                else
                {
                    foreach (IField field in blaiseRecord.Fields.GetAllDataFields())
                    {
                        if (!string.IsNullOrEmpty(commandTextBuilder.ToString()))
                        {
                            commandTextBuilder.Append(",");
                        }
                        commandTextBuilder.Append(Common.Util.GetQuotedIdentifier(field.FullName));
                        fields.Add(field.FullName);
                    }
                }

                // initial selectcommandtext -> select ... top
                if (maxResults >= 0)
                {
                    // With startIndex the fetch covers rows 1 to maxResults + startIndex, and rows
                    // before startIndex are skipped below. Example: maxResults 10, startIndex 5
                    // gives "top 15" and returns rows 5 to 14. Without startIndex it fetches
                    // maxResults + 1 rows, so "top 11" for 10, one more than the loop keeps. A
                    // negative maxResults leaves out the top clause.
                    selectCommandTextBuilder.Append(string.Format("select top {0} ",startIndex.HasValue ? maxResults + startIndex.Value : maxResults + 1));
                    selectCommandTextBuilder.Append("{0} from {1} where ");
                }
                else
                {
                    selectCommandTextBuilder.Append("select {0} from {1} where ");
                }
                object fieldValue = null;

                // The comparison is >= rather than =, so key values equal to or greater than the
                // search value match, not only an exact one.
                selectCommandTextBuilder.Append(string.Format("{0} >= ?", "[SEARCHARGUMENT]"));

                param = new BlaiseParameter(System.Data.DbType.String);
                // The whole searchString is bound as one String parameter.
                fieldValue = searchString;

                param.Value = fieldValue;

                command.Parameters.Add(param);

                // Two slots: {0} is the comma-separated column list and {1} the quoted key name,
                // which takes the place of the data model name used by the read methods. Example:
                // fields A and B, key K, maxResults 10 and no startIndex give "select top 11
                // <quoted A>,<quoted B> from <quoted K> where [SEARCHARGUMENT] >= ?".
                string[] selectParams = new string[2];
                selectParams[0] = commandTextBuilder.ToString();
                selectParams[1] = string.Format("{0}", Common.Util.GetQuotedIdentifier(key.Name));
               
                command.CommandText = string.Format(selectCommandTextBuilder.ToString(),selectParams);

                BlaiseDataAdapter adapter = new BlaiseDataAdapter(command);
                DataTable dt = new DataTable();
                // Fill returns the number of rows it added to dt.
                int rowsFetched = adapter.Fill(dt);

                if (dt != null)
                {
                    searchResult = new SearchResult();

                    if (rowsFetched > 0)
                    {
                        // copy metadata information from blaisedataset
                        searchResult.FieldNames = fields;

                        // rows
                        searchResult.ResultCount = dt.Rows.Count;
                        // ResultCount, set just above, counts fetched rows and can exceed the
                        // number of returned DataRows; with maxResults 10 and no startIndex up to
                        // 11 rows are fetched but at most 10 returned.
                        searchResult.StartIndex = startIndex;

                        List<IDataRow> rows = new List<IDataRow>();

                        List<IDataField> fieldsInfo = new List<IDataField>();
                        // fieldsInfo[i] is the field definition for the i-th selected column. A
                        // fieldFilter name that is not a data field gives null here and fails when
                        // its value is built, which the catch reports as a
                        // BlaiseDataProviderException.
                        foreach (string field in fields)
                        {
                            IDataField f = blaiseRecord.GetField(field) as IDataField;
                            fieldsInfo.Add(f);
                        }

                        int counter = 0;
                        
                        foreach (DataRow row in dt.Rows)
                        {
                            // counter is 1-based, so a startIndex of 1 or less skips nothing and a
                            // startIndex n skips the first n - 1 rows.
                            counter++;

                            if (startIndex.HasValue && counter < startIndex.Value)
                                continue;
                            
                            BlaiseDataRow blaiseDataRow = new BlaiseDataRow();

                            blaiseRecord.ClearData();

                            int i = 0;

                            foreach (object item in row.ItemArray)
                            {

                                // For a Keyset key the last column is left out, so each row holds
                                // one value fewer than dt has columns.
                                if (key.Kind == KeyKind.Keyset && i == dt.Columns.Count - 1)
                                    break;


                                // A value of the field's data type is created first; when the item
                                // is null or DBNull it is added without an assigned value.
                                IDataValue value = ValueFactory.CreateValue(fieldsInfo[i].Value.DataType);


                                if (item != null && item != DBNull.Value)
                                {
                                    // Integer and Money items are converted to whole numbers
                                    // before being stored in a decimal value, Set goes through
                                    // DataValues.Convert.ToSet from its string form, and Date and
                                    // Time both become DateTime; a data type not listed here
                                    // leaves the value unassigned.
                                    switch (fieldsInfo[i].Value.DataType)
                                    {
                                        case DataType.String:
                                            ((value as IDataValue<string>).Value) = Convert.ToString(item);
                                            break;
                                        case DataType.Date:
                                            (value as IDataValue<DateTime>).Value = Convert.ToDateTime(item);
                                            break;
                                        case DataType.Integer:
                                            (value as IDataValue<decimal>).Value = Convert.ToInt32(item);
                                            break;
                                        case DataType.Money:
                                            (value as IDataValue<decimal>).Value = Convert.ToInt64(item);
                                            break;
                                        case DataType.Real:
                                            (value as IDataValue<decimal>).Value = Convert.ToDecimal(item);
                                            break;
                                        case DataType.Set:
                                            (value as IDataValue<int[]>).Value = DataValues.Convert.ToSet(Convert.ToString(item));
                                            break;
                                        case DataType.Text:
                                            (value as IDataValue<string>).Value = Convert.ToString(item);
                                            break;
                                        case DataType.Time:
                                            (value as IDataValue<DateTime>).Value = Convert.ToDateTime(item);
                                            break;
                                    }
                                }

                                // Values are added in column order, so a row's i-th value belongs
                                // to fields[i].
                                blaiseDataRow.Add(value);
                                i++;
                            }
                            rows.Add(blaiseDataRow);

                            // Stops once maxResults rows are kept. With maxResults 0 or less there
                            // is no cut here, and only the top clause limits the rows.
                            if (maxResults > 0 && rows.Count >= maxResults)
                            {
                                break;
                            }
                        }
                        searchResult.DataRows = rows;
                    }
                    else
                    {
                        // A query without rows still yields a SearchResult, with ResultCount 0 and
                        // no field names or rows set.
                        searchResult.ResultCount = 0;
                    }
                }
            }
            catch (Exception e)
            {
                throw new BlaiseDataProviderException(string.Format("Error while searching records.\n\rThe following error occured:\n\r{0}", e.Message));
            }
            finally
            {
                if (connState == ConnectionState.Closed)
                {
                   // This finally closes the connection whenever it was closed on entry, without
                   // looking at KeepConnectionOpen as the read and write methods do.
                   _blaiseConnection.Close();
                }
                if (blaiseRecord != null)
                    (blaiseRecord as PooledDataRecord).Dispose(); ;
            }

            return searchResult;
        }
        #endregion

        #region public read commands
        /// <summary>
        /// Reads a single compressed record from the data file as though it was a single table
        /// and returns a byte array containing the record.
        /// </summary>
        /// <param name="keyFields">Key fields.</param>
        /// <param name="keyName">Name of the active key.</param>        
        /// <exception cref="BlaiseDataKeyNotFoundException">
        ///         A record with the specified key could not be found.
        /// </exception>
        /// <exception cref="BlaiseDataProviderException"> The following error occured: record could not be read.</exception>
        public byte[] ReadCompressedData(IEnumerable<IFieldData> keyFields, string keyName)
        {
            // Check whether the connection is open or not
            ConnectionState connState = CheckState();
            // Returns the record's bytes. For the LargeBinaryObjects partition the stored
            // [DATASTREAM] column is read directly; for every other partition the record is read
            // through the dataset and serialized by ReadRecordAsByteArray. With SQL logging on,
            // the entries of one call share a Guid so they can be matched.
            byte[] buffer = null;
            string errorText = null;

            // check doSQL Flag
            bool doSQL = _blaiseConnection.DoSqlLog;
            // Guid.Empty stays in place when logging is off; the value is used only in log
            // entries.
            Guid sqlId = Guid.Empty;
            if (doSQL)
            {
                sqlId = Guid.NewGuid();
                _blaiseConnection.AddToSqlLog(String.Format("Executing RecordAccessor ReadCompressedData: Guid {0}",sqlId.ToString()));
            }

            // Taken before the try and released in its finally; ReadRecordAsByteArray uses it in
            // the non-LBO branch.
            IDataRecord record = _blaiseConnection.GetDataRecord();
            try
            {
                IDataSet blaiseDataSet = null;
                BlaiseParameter param = null;

                if (_blaiseConnection.State != ConnectionState.Open)
                {
                    _blaiseConnection.Open();
                }
                BlaiseCommand command = new BlaiseCommand();
                command.Connection = _blaiseConnection;

                StringBuilder commandTextBuilder = new StringBuilder();
                // Both branches build the same key condition, "{2} = ? and {3} = ?" and so on, and
                // differ only in the selected column and in how the result is read.
                if (_blaiseConnection.DataInterface.DataPartitionType == DataPartitionTypeEnum.LargeBinaryObjects)
                {
                    commandTextBuilder.Append("select {0} from {1} where ");
                    int argIndex = 2;

                    int fieldCount = 0;
                    object fieldValue = null;

                    foreach (IFieldData field in keyFields)
                    {
                        fieldCount++;

                        if (argIndex > 2)
                        {
                            commandTextBuilder.Append(" and ");
                        }

                        commandTextBuilder.Append("{");
                        commandTextBuilder.Append(string.Format("{0}", argIndex));
                        commandTextBuilder.Append("} = ?");

                        param = new BlaiseParameter(DataRecordHelper.GetDbType(field, null));

                        fieldValue = DataRecordHelper.GetValue(field, null);
                        param.Value = fieldValue;

                        command.Parameters.Add(param);

                        argIndex++;
                    }

                    // quote the arguments (key field names)
                    string[] selectParams = new string[2 + fieldCount];
                    // Only the stored data stream column is selected, so the bytes come back as
                    // stored, with no dataset or record conversion.
                    selectParams[0] = "[DATASTREAM]";
                    selectParams[1] = Common.Util.GetQuotedIdentifier(_blaiseConnection.DataModel.Name);

                    for (int i = 0; i < fieldCount; i++)
                    {
                        selectParams[i + 2] = keyFields.ElementAt(i).Name;
                    }

                    command.CommandText = string.Format(commandTextBuilder.ToString(), selectParams);


                    BlaiseDataAdapter adapter = new BlaiseDataAdapter(command);
                    DataTable blaiseTable = new DataTable();
                    adapter.Fill(blaiseTable);

                    if (blaiseTable.Rows.Count > 0)
                    {
                        // The first column of the first row holds the stream; the as-cast gives
                        // null when the value is not a byte array, and that null is returned. Any
                        // further rows are ignored.
                        buffer = blaiseTable.Rows[0][0] as byte[];
                    }
                    else
                    {
                        errorText = "Error while reading record. Could not retrieve record data";
                        if (doSQL)
                        {
                            _blaiseConnection.AddToSqlLog(String.Format("RecordAccessor ReadCompressedData: Guid {0} executed with error {1}", 
                                                              sqlId.ToString(),
                                                              errorText));
                        }
                        // Thrown as not found; the catch logs it again and rethrows it unwrapped.
                        throw new BlaiseDataKeyNotFoundException(errorText);
                    }
                }
                else
                {
                    commandTextBuilder.Append("select {0} from {1} where ");
                    int argIndex = 2;

                    int fieldCount = 0;
                    object fieldValue = null;

                    foreach (IFieldData field in keyFields)
                    {
                        fieldCount++;

                        if (argIndex > 2)
                        {
                            commandTextBuilder.Append(" and ");
                        }

                        commandTextBuilder.Append("{");
                        commandTextBuilder.Append(string.Format("{0}", argIndex));
                        commandTextBuilder.Append("} = ?");

                        param = new BlaiseParameter(DataRecordHelper.GetDbType(field, null));

                        fieldValue = DataRecordHelper.GetValue(field, null);
                        param.Value = fieldValue;

                        command.Parameters.Add(param);

                        argIndex++;
                    }

                    // quote the arguments (key field names)
                    string[] selectParams = new string[2 + fieldCount];
                    // Other partitions select [BLAISE_DATASET] as ReadRecord does, and serialize
                    // the found row instead of returning it as a stored record.
                    selectParams[0] = "[BLAISE_DATASET]";
                    selectParams[1] = Common.Util.GetQuotedIdentifier(_blaiseConnection.DataModel.Name);

                    for (int i = 0; i < fieldCount; i++)
                    {
                        selectParams[i + 2] = keyFields.ElementAt(i).Name;
                    }

                    command.CommandText = string.Format(commandTextBuilder.ToString(), selectParams);

                    BlaiseDataAdapter adapter = new BlaiseDataAdapter(command);
                    blaiseDataSet = adapter.GetBlaiseDataSet();

                    if (blaiseDataSet != null)
                    {
                        if (blaiseDataSet.ContainsData)
                        {
                            // Navigation follows keyName; the first row in that key's order is the
                            // one serialized.
                            DataRow navigateRow = blaiseDataSet.Navigate(NavigationTypeEnum.First, keyName, null);
                            buffer = (blaiseDataSet as ExclusiveDataSet).ReadRecordAsByteArray(navigateRow, record);
                        }
                        else
                        {
                            errorText = "A record with the specified key couldn't be found";
                            if (doSQL)
                            {
                                _blaiseConnection.AddToSqlLog(String.Format("RecordAccessor ReadCompressedData: Guid {0} executed with error {1}", 
                                                                  sqlId.ToString(),
                                                                  errorText));
                            }
                            throw new BlaiseDataKeyNotFoundException(errorText);
                        }

                    }
                    else
                    {
                        // A null dataset is not thrown here; the error is logged and raised after
                        // finally, once the record is disposed and the connection closed.
                        errorText = "Error while reading record. Could not retrieve BlaiseDataSet";
                    }
                }

                // Logged as successful only when no error text was set.
                if (doSQL && String.IsNullOrEmpty(errorText))
                {
                    _blaiseConnection.AddToSqlLog(String.Format("RecordAccessor ReadCompressedData: Guid {0} executed without errors",sqlId.ToString()));
                }

            }
            catch (Exception e)
            {
                if (doSQL)
                {
                    _blaiseConnection.AddToSqlLog(String.Format("RecordAccessor ReadCompressedData: Guid {0} executed with error {1}", 
                                                              sqlId.ToString(),
                                                              e.Message));
                }
                if(e is BlaiseDataKeyNotFoundException)
                {
                    throw;
                }
                throw new BlaiseDataProviderException(string.Format("Error while reading record.\n\rThe following error occured:\n\r{0}", e.Message));
            }
            finally
            {
                // The record is disposed before the connection may be closed.
                if (record != null)
                    (record as PooledDataRecord).Dispose();
                if (connState == ConnectionState.Closed)
                {
                    if (!_blaiseConnection.ConnectionStringBuilder.KeepConnectionOpen)
                        _blaiseConnection.Close();
                }
            }

            // Reached only after the null-dataset case; its text becomes a
            // BlaiseDataProviderException.
            if (!String.IsNullOrEmpty(errorText))
            {
                if (doSQL)
                {
                    _blaiseConnection.AddToSqlLog(String.Format("RecordAccessor ReadCompressedData: Guid {0} executed with error {1}", 
                                                              sqlId.ToString(),
                                                              errorText));
                }
                throw new BlaiseDataProviderException(errorText);
            }

            return buffer;
        }

        /// <summary>
        /// Reads a single compressed record from the data file as though it was a single table
        /// and returns a byte array containing the record.
        /// </summary>
        /// <param name="keyValue">Active key value.</param>
        /// <param name="keyName">Name of the active key.</param>        
        /// <exception cref="BlaiseDataKeyNotFoundException">
        ///         A record with the specified key could not be found.
        /// </exception>
        /// <exception cref="BlaiseDataProviderException"> The following error occured: record could not be read.</exception>
        public byte[] ReadCompressedData(string keyValue, string keyName)
        {
            // Check whether the connection is open or not
            ConnectionState connState = CheckState();
            // Finds the record by key name and key value columns rather than by single key fields,
            // then serializes the first match with ReadRecordAsByteArray. Logging and error
            // handling follow the key-field overload.
            byte[] buffer = null;
            string errorText = null;

            // check doSQL Flag
            bool doSQL = _blaiseConnection.DoSqlLog;
            Guid sqlId = Guid.Empty;
            if (doSQL)
            {
                sqlId = Guid.NewGuid();
                _blaiseConnection.AddToSqlLog(String.Format("Executing RecordAccessor ReadCompressedData: Guid {0}",sqlId.ToString()));
            }

            IDataRecord record = _blaiseConnection.GetDataRecord();
            try
            {
                IDataSet blaiseDataSet = null;
                BlaiseParameter param = null;

                if (_blaiseConnection.State != ConnectionState.Open)
                {
                    _blaiseConnection.Open();
                }
                BlaiseCommand command = new BlaiseCommand();
                command.Connection = _blaiseConnection;

                // keyName goes into the command text as a quoted literal, so each single quote is
                // doubled to keep it inside the literal; O'Key becomes 'O''Key'. A null keyName is
                // formatted as an empty string, giving [KEYNAME] = ''.
                string escapedKeyName = keyName == null ? null : keyName.Replace("'", "''");
                // Example: data model M and key name Primary give "select [BLAISE_DATASET] from
                // <quoted M> where [KEYNAME] = 'Primary' and [KEYVALUE] = ?", with keyValue bound
                // as a String parameter.
                command.CommandText = string.Format("select {0} from {1} where {2} = '{3}' and {4} = ?", "[BLAISE_DATASET]",
                                                                                                     Common.Util.GetQuotedIdentifier(_blaiseConnection.DataModel.Name),
                                                                                                     "[KEYNAME]", escapedKeyName, "[KEYVALUE]");

                param = new BlaiseParameter(DbType.String);

                param.Value = keyValue;

                command.Parameters.Add(param);

                BlaiseDataAdapter adapter = new BlaiseDataAdapter(command);
                blaiseDataSet = adapter.GetBlaiseDataSet();

                if (blaiseDataSet != null)
                {
                    if (blaiseDataSet.ContainsData)
                    {
                        // Navigation uses the original keyName, not the escaped text.
                        DataRow navigateRow = blaiseDataSet.Navigate(NavigationTypeEnum.First, keyName, null);
                        buffer = (blaiseDataSet as ExclusiveDataSet).ReadRecordAsByteArray(navigateRow, record);
                    }
                    else
                    {
                        errorText = "A record with the specified key couldn't be found";
                        if (doSQL)
                        {
                            _blaiseConnection.AddToSqlLog(String.Format("RecordAccessor ReadCompressedData: Guid {0} executed with error {1}", 
                                                              sqlId.ToString(),
                                                              errorText));
                        }
                        throw new BlaiseDataKeyNotFoundException(errorText);
                    }

                }
                else
                {
                    errorText = "Error while reading record. Could not retrieve BlaiseDataSet";
                }
                if (doSQL && String.IsNullOrEmpty(errorText))
                {
                    _blaiseConnection.AddToSqlLog(String.Format("RecordAccessor ReadCompressedData: Guid {0} executed without errors", sqlId.ToString()));
                }

            }
            catch (Exception e)
            {
                if (doSQL)
                {
                    _blaiseConnection.AddToSqlLog(String.Format("RecordAccessor ReadCompressedData: Guid {0} executed with error {1}", 
                                                              sqlId.ToString(),
                                                              e.Message));
                }
                if(e is BlaiseDataKeyNotFoundException)
                {
                    throw;
                }
                throw new BlaiseDataProviderException(string.Format("Error while reading record.\n\rThe following error occured:\n\r{0}", e.Message));
            }
            finally
            {
                if (record != null)
                    (record as PooledDataRecord).Dispose();
                if (connState == ConnectionState.Closed)
                {
                    if (!_blaiseConnection.ConnectionStringBuilder.KeepConnectionOpen)
                        _blaiseConnection.Close();
                }
            }

            if (!String.IsNullOrEmpty(errorText))
            {
                if (doSQL)
                {
                    _blaiseConnection.AddToSqlLog(String.Format("RecordAccessor ReadCompressedData: Guid {0} executed with error {1}", 
                                                              sqlId.ToString(),
                                                              errorText));
                }
                throw new BlaiseDataProviderException(errorText);
            }

            return buffer;
        }
        #endregion

        #region public write command

        /// <summary>
        /// Writes a record to the data model.
        /// </summary>
        /// <param name="data">Blaise stream</param>
        /// <param name="validationStatus">Validation bits</param>
        /// <param name="keyFields">Key fields of the record</param>
        /// <param name="formID">FormId of the record. Only used when the fileformat is database</param>
        /// <param name="insertOnly">Specify whether the write is an update or that update is done regardless.</param>
        /// <param name="dataEntryStatus">Data entry status of the record</param>
        /// <param name="activeMode">ActiveMode of the record</param>
        public int WriteCompressedData(byte[] data, ValidationStatus validationStatus, IEnumerable<IFieldData> keyFields,
                                          int? formID, bool insertOnly = false, string dataEntryStatus = "", string activeMode = "")
        {
            // Stores already serialized record bytes through BlaiseDataAdapter.Update together
            // with the key fields, formID, validation status, data entry status and active mode,
            // and returns the FormID that Update reports. WriteRecord calls it for the Stream
            // partition.
            ConnectionState connState = CheckState();
            // check doSQL Flag
            bool doSQL = _blaiseConnection.DoSqlLog;
            if (doSQL)
            {
                _blaiseConnection.AddToSqlLog("Executing RecordAccessor WriteCompressedData");
            }
            int formIDresult = -1;
            try
            {
                // A new adapter on the shared connection serves this one write and is disposed by
                // the using block, also when Update throws.
                using (BlaiseDataAdapter adapter = new BlaiseDataAdapter(_blaiseConnection))
                {
                    formIDresult = adapter.Update(keyFields, formID, validationStatus, data, dataEntryStatus, activeMode);
                }
                if (doSQL)
                {
                    _blaiseConnection.AddToSqlLog("RecordAccessor WriteCompressedData executed without any errors");
                }
                // Returned inside try; the finally still runs and may close the connection before
                // the caller receives the value.
                return formIDresult;
            }
            catch (Exception e)
            {
                if (doSQL)
                {
                    _blaiseConnection.AddToSqlLog(String.Format("RecordAccessor WriteCompressedData: The following error occured: {0}", e.Message));
                }
                throw new BlaiseDataProviderException(string.Format("Error while writing record.\n\rThe following error occured:\n\r{0}", e.Message));
            }
            finally
            {
                // When WriteRecord calls this method the connection is already open, so connState
                // is Open and nothing is closed here.
                if (connState == ConnectionState.Closed)
                {
                    if (!_blaiseConnection.ConnectionStringBuilder.KeepConnectionOpen)
                        _blaiseConnection.Close();
                }
            }
        }


        /// <summary>
        /// Write multiple records to the data store ; utilizes the BlaiseDataAdapter internally:
        /// the BlaiseDataAdapter holds a collection of BlaieDataRecords .Add each record, and then Update the records using the BlaiseDataAdapter
        /// The formId property of the Blaise records is used as updating condition.
        /// Params:
        ///    records = multiple stores records
        ///    insertOnly = only insert is allowed
        ///    renew = renewes changed BlaiseDataRecords' data
        /// </summary>
        /// <param name="records"></param>
        public IEnumerable<int> WriteCompressedData(List<IRecordData> records, bool insertOnly = false, bool renew = true)
        {
            // Writes a list of record data in one adapter Update and returns the FormIDs it
            // reports. A null list returns null without calling CheckState, so the connection is
            // neither checked nor opened; an empty list is passed to Update as it is.
            IEnumerable<int> arrFormIDs = null;
            if (records != null)
            {
                ConnectionState connState = CheckState();
                bool doSQL = _blaiseConnection.DoSqlLog;
                if (doSQL)
                {
                    _blaiseConnection.AddToSqlLog("Executing RecordAccessor WriteCompressedData with multiple records");
                }
                try
                {
                    using (BlaiseDataAdapter adapter = new BlaiseDataAdapter(_blaiseConnection))
                    {
                        // insertOnly and renew are passed by name to the adapter, which decides
                        // how existing records are treated.
                        arrFormIDs = adapter.Update(records, insertOnly: insertOnly, renew: renew);
                    }
                    if (doSQL)
                    {
                        _blaiseConnection.AddToSqlLog("RecordAccessor WriteCompressedData multiple executed without any errors");
                    }
                    return arrFormIDs;
                }
                catch (Exception e)
                {
                    if (doSQL)
                    {
                        _blaiseConnection.AddToSqlLog(String.Format("RecordAccessor WriteCompressedData multiple: The following error occured: {0}", e.Message));
                    }
                    throw new BlaiseDataProviderException(string.Format("Error while writing multiple records.\n\rThe following error occured:\n\r{0}", e.Message));
                }
                finally
                {
                    if (connState == ConnectionState.Closed)
                    {
                        if (!_blaiseConnection.ConnectionStringBuilder.KeepConnectionOpen)
                            _blaiseConnection.Close();
                    }
                }
            }
            return arrFormIDs;
        }
        #endregion

        #region public queryData
        /// <summary>
        /// Runs caller-supplied SQL and returns its columns and rows as typed values. Parameters
        /// are bound by position in enumeration order; the column list comes from the SchemaTable
        /// found in the filled table's ExtendedProperties under Constants.SCHEMATABLENAME, and its
        /// absence is an error. Each cell is converted by its column type, Blaise field columns
        /// through the field's data type in a record taken from the connection.
        /// </summary>
        public IQueryResult QueryData(string commandText, IEnumerable<object> parameters)
        {
            ConnectionState connState = CheckState();

            if (string.IsNullOrWhiteSpace(commandText))
            {
                throw new BlaiseDataProviderException("Error while querying data. CommandText cannot be empty");
            }

            DataTable dt = null;
            QueryResult queryResult = null;
            IDataRecord blaiseRecord = null;
            try
            {
                blaiseRecord = _blaiseConnection.GetDataRecord();

                BlaiseParameter param = null;

                if (_blaiseConnection.State != ConnectionState.Open)
                {
                    _blaiseConnection.Open();
                }
                BlaiseCommand command = new BlaiseCommand();
                command.Connection = _blaiseConnection;

                // commandText runs exactly as given; only the values in parameters are bound, and
                // nothing in the text is quoted here.
                command.CommandText = commandText;

                if (parameters != null)
                {
                    foreach (object parameter in parameters)
                    {
                        // Untyped parameters: only the value is set, so the parameter type is left
                        // to BlaiseParameter.
                        param = new BlaiseParameter();
                        param.Value = parameter;
                        command.Parameters.Add(param);
                    }
                }

                BlaiseDataAdapter adapter = new BlaiseDataAdapter(command);
                dt = new DataTable();
                int rowsFetched = adapter.Fill(dt);

                if (dt != null)
                {
                    queryResult = new QueryResult();

                    List<ColumnInfo> columns = new List<ColumnInfo>();
                    List<IDataRow> rows = new List<IDataRow>();

                    SchemaTable schemaTable = null;
                    // The schema table is the only source of column types; if Fill did not attach
                    // one the query fails with this error, which the catch wraps again.
                    if (dt.ExtendedProperties.ContainsKey(Constants.SCHEMATABLENAME))
                    {
                        schemaTable = dt.ExtendedProperties[Constants.SCHEMATABLENAME] as SchemaTable;
                    }
                    if (schemaTable == null)
                    {
                        throw new BlaiseDataProviderException("Error while querying data. Cannot get query column information.");
                    }

                    // Columns are copied in the order of schemaTable.Columns.Values, and the loop
                    // below pairs columns[j] with the j-th item of each row, so that order must
                    // match the order of dt's columns.
                    foreach (ColumnInfo column in schemaTable.Columns.Values)
                    {
                        AddColumn(column, columns);
                    }

                    queryResult.Columns = columns;

                    IDataValue value = null;
                    IDataField typedField = null;
                    int i = 0;
                    foreach (DataRow row in dt.Rows)
                    {
                        // Rows marked Deleted are skipped; i counts the rows kept.
                        if (row.RowState != DataRowState.Deleted)
                        {
                            i++;
                            BlaiseDataRow blaiseDataRow = new BlaiseDataRow();
                            int j = 0;
                            foreach (object item in row.ItemArray)
                            {
                                switch (columns[j].ColumnType)
                                {
                                    case ColumnTypeEnum.BlaiseFieldColumn:
                                        // The column's FieldName must name a data field of the
                                        // record; otherwise typedField is null, the row fails, and
                                        // the catch rethrows it as BlaiseDataProviderException.
                                        typedField = blaiseRecord.GetField(columns[j].FieldName) as IDataField;
                                        value = ValueFactory.CreateValue(typedField.Value.DataType);

                                        if (item != null && item != DBNull.Value)
                                        {
                                            switch (typedField.Value.DataType)
                                            {
                                                case DataType.String:
                                                    ((value as IDataValue<string>).Value) = Convert.ToString(item);
                                                    break;
                                                case DataType.Date:
                                                    (value as IDataValue<DateTime>).Value = Convert.ToDateTime(item);
                                                    break;
                                                case DataType.Integer:
                                                    (value as IDataValue<decimal>).Value = Convert.ToInt32(item);
                                                    break;
                                                case DataType.Money:
                                                    (value as IDataValue<decimal>).Value = Convert.ToInt64(item);
                                                    break;
                                                case DataType.Real:
                                                    (value as IDataValue<decimal>).Value = Convert.ToDecimal(item);
                                                    break;
                                                case DataType.Set:
                                                    (value as IDataValue<int[]>).Value = DataValues.Convert.ToSet(Convert.ToString(item));
                                                    break;
                                                case DataType.Text:
                                                    (value as IDataValue<string>).Value = Convert.ToString(item);
                                                    break;
                                                case DataType.Time:
                                                    (value as IDataValue<DateTime>).Value = Convert.ToDateTime(item);
                                                    break;
                                            }
                                        }
                                        break;
                                    // Metric and Function columns are read as whole numbers into a
                                    // Money value.
                                    case ColumnTypeEnum.Metric:
                                        value = ValueFactory.CreateValue(DataType.Money);
                                        (value as IDataValue<decimal>).Value = Convert.ToInt64(item);
                                        break;
                                    case ColumnTypeEnum.Function:
                                        value = ValueFactory.CreateValue(DataType.Money);
                                        (value as IDataValue<decimal>).Value = Convert.ToInt64(item);
                                        break;
                                    default:
                                        // A value of the item's kind, holding the item.
                                        value = DataRecordHelper.CreateValue(item);
                                        if (value is IDataValue<decimal>) (value as IDataValue<decimal>).Value = Convert.ToDecimal(item);
                                        else if (value is IDataValue<string>) (value as IDataValue<string>).Value = Convert.ToString(item);
                                        else if (value is IDataValue<DateTime>) (value as IDataValue<DateTime>).Value = Convert.ToDateTime(item);
                                        break;
                                }
                                // Each item adds one value, so every row holds as many values as
                                // dt has columns.
                                blaiseDataRow.Add(value);
                                j++;
                            }
                            rows.Add(blaiseDataRow);
                        }
                    }
                    queryResult.DataRows = rows;
                }
            }
            catch (Exception e)
            {
                throw new BlaiseDataProviderException(string.Format("Error while querying data.\n\rThe following error occured:\n\r{0}", e.Message));
            }
            finally
            {
                if (connState == ConnectionState.Closed)
                {
                    // As in SearchRecords, KeepConnectionOpen is not consulted before closing
                    // here.
                    _blaiseConnection.Close();
                }
                if (blaiseRecord != null)
                    (blaiseRecord as PooledDataRecord).Dispose();
            }

            return queryResult;
        }

        /// <summary>
        /// Builds its SQL from query settings instead of taking command text: the caller's settings
        /// are copied into a QuerySettings bound to this connection's data interface, whose
        /// GetCommandText produces the query. Result columns are handled as in QueryData, with
        /// added metadata, text-like and data stream column types, and rows hold plain objects, so
        /// a data stream cell can be the raw item.
        /// </summary>
        public IQueryResult2 ExecuteQuery(IQuerySettings querySettings, IEnumerable<object> parameters)
        {
            ConnectionState connState = CheckState();

            if (querySettings == null)
            {
                throw new BlaiseDataProviderException("Error while querying data. QuerySettings are not assigned");
            }

            DataTable dt = null;
            QueryResult2 queryResult = null;
            IDataRecord blaiseRecord = null;
            try
            {
                blaiseRecord = _blaiseConnection.GetDataRecord();

                // Every setting is copied by hand so the text is generated against this
                // connection's DataInterface; a property of IQuerySettings that is not listed here
                // has no effect on the query.
                QuerySettings qs = new QuerySettings(_blaiseConnection.DataInterface)
                                        {
                                            IncludeActiveKeyFields = querySettings.IncludeActiveKeyFields,
                                            IncludeDataEntryBehaviour = querySettings.IncludeDataEntryBehaviour,
                                            IncludeFormID = querySettings.IncludeFormID,
                                            IncludeDataStream = querySettings.IncludeDataStream,
                                            IncludeCollectMode = querySettings.IncludeCollectMode,
                                            IncludeRowIdentification = querySettings.IncludeRowIdentification,
                                            IncludeValidationStatus = querySettings.IncludeValidationStatus,
                                            FieldFilter = querySettings.FieldFilter,
                                            RecordFilter = querySettings.RecordFilter,
                                            OrderBy = querySettings.OrderBy,
                                            Limit = querySettings.Limit,
                                            Last = querySettings.Last,
                                            Offset = querySettings.Offset,
                                            Parameters = querySettings.Parameters,
                                        };

                BlaiseParameter param = null;

                if (_blaiseConnection.State != ConnectionState.Open)
                {
                    _blaiseConnection.Open();
                }
                BlaiseCommand command = new BlaiseCommand();
                command.Connection = _blaiseConnection;

                command.CommandText = qs.GetCommandText();

                // Explicit parameters take precedence: qs.Parameters is used only when parameters
                // is null, and the two are never combined.
                if (parameters != null)
                {
                    foreach (object parameter in parameters)
                    {
                        param = new BlaiseParameter();
                        param.Value = parameter;
                        command.Parameters.Add(param);
                    }
                }
                else if (qs.Parameters != null)
                {
                    foreach (object parameter in qs.Parameters)
                    {
                        param = new BlaiseParameter();
                        param.Value = parameter;
                        command.Parameters.Add(param);
                    }
                }

                BlaiseDataAdapter adapter = new BlaiseDataAdapter(command);
                dt = new DataTable();
                int rowsFetched = adapter.Fill(dt);

                if (dt != null)
                {
                    queryResult = new QueryResult2();

                    List<ColumnInfo> columns = new List<ColumnInfo>();
                    List<IDataRow2> rows = new List<IDataRow2>();

                    SchemaTable schemaTable = null;
                    if (dt.ExtendedProperties.ContainsKey(Constants.SCHEMATABLENAME))
                    {
                        schemaTable = dt.ExtendedProperties[Constants.SCHEMATABLENAME] as SchemaTable;
                    }
                    if (schemaTable == null)
                    {
                        throw new BlaiseDataProviderException("Error while querying data. Cannot get query column information.");
                    }

                    foreach (ColumnInfo column in schemaTable.Columns.Values)
                    {
                        AddColumn(column, columns);
                    }

                    queryResult.Columns = columns;

                    object value = null;
                    IDataField typedField = null;
                    int i = 0;
                    foreach (DataRow row in dt.Rows)
                    {
                        if (row.RowState != DataRowState.Deleted)
                        {
                            i++;
                            BlaiseDataRow2 blaiseDataRow = new BlaiseDataRow2();
                            int j = 0;
                            foreach (object item in row.ItemArray)
                            {
                                // The same pairing by position as in QueryData holds: columns[j]
                                // describes the j-th item of the row.
                                ColumnTypeEnum columnType = columns[j].ColumnType;
                                switch (columnType)
                                {
                                    case ColumnTypeEnum.BlaiseFieldColumn:
                                        typedField = blaiseRecord.GetField(columns[j].FieldName) as IDataField;
                                        value = ValueFactory.CreateValue(typedField.Value.DataType);

                                        if (item != null && item != DBNull.Value)
                                        {
                                            switch (typedField.Value.DataType)
                                            {
                                                case DataType.String:
                                                    ((value as IDataValue<string>).Value) = Convert.ToString(item);
                                                    break;
                                                case DataType.Date:
                                                    (value as IDataValue<DateTime>).Value = Convert.ToDateTime(item);
                                                    break;
                                                case DataType.Integer:
                                                    (value as IDataValue<decimal>).Value = Convert.ToInt32(item);
                                                    break;
                                                case DataType.Money:
                                                    (value as IDataValue<decimal>).Value = Convert.ToInt64(item);
                                                    break;
                                                case DataType.Real:
                                                    (value as IDataValue<decimal>).Value = Convert.ToDecimal(item);
                                                    break;
                                                case DataType.Set:
                                                    (value as IDataValue<int[]>).Value = DataValues.Convert.ToSet(Convert.ToString(item));
                                                    break;
                                                case DataType.Text:
                                                    (value as IDataValue<string>).Value = Convert.ToString(item);
                                                    break;
                                                case DataType.Time:
                                                    (value as IDataValue<DateTime>).Value = Convert.ToDateTime(item);
                                                    break;
                                            }
                                        }
                                        break;
                                    // Metadata columns fill SpecialAnswer instead of Value, as
                                    // text; only the Money case also sets AnswerStatus to
                                    // SpecialAnswer.
                                    case ColumnTypeEnum.BlaiseMetadata:
                                        typedField = blaiseRecord.GetField(columns[j].FieldName) as IDataField;
                                        value = ValueFactory.CreateValue(typedField.Value.DataType);

                                        if (item != null && item != DBNull.Value)
                                        {
                                            switch (typedField.Value.DataType)
                                            {
                                                case DataType.String:
                                                    (value as IDataValue<string>).SpecialAnswer = Convert.ToString(item);
                                                    break;
                                                case DataType.Date:
                                                    (value as IDataValue<DateTime>).SpecialAnswer = Convert.ToString(item);
                                                    break;
                                                case DataType.Integer:
                                                    (value as IDataValue<decimal>).SpecialAnswer = Convert.ToString(item);
                                                    break;
                                                case DataType.Money:
                                                    (value as IDataValue<decimal>).AnswerStatus = DataValues.AnswerStatus.SpecialAnswer;
                                                    (value as IDataValue<decimal>).SpecialAnswer = Convert.ToString(item);
                                                    break;
                                                case DataType.Real:
                                                    (value as IDataValue<decimal>).SpecialAnswer = Convert.ToString(item);
                                                    break;
                                                case DataType.Set:
                                                    (value as IDataValue<int[]>).SpecialAnswer = Convert.ToString(item);
                                                    break;
                                                case DataType.Text:
                                                    (value as IDataValue<string>).SpecialAnswer = Convert.ToString(item);
                                                    break;
                                                case DataType.Time:
                                                    (value as IDataValue<DateTime>).SpecialAnswer = Convert.ToString(item);
                                                    break;
                                            }
                                        }
                                        break;
                                    case ColumnTypeEnum.Metric:
                                        value = ValueFactory.CreateValue(DataType.Money);
                                        (value as IDataValue<decimal>).Value = Convert.ToInt64(item);
                                        break;
                                    case ColumnTypeEnum.Function:
                                        value = ValueFactory.CreateValue(DataType.Money);
                                        (value as IDataValue<decimal>).Value = Convert.ToInt64(item);
                                        break;
                                    // Metric, Function and TotalFunction columns all become Money
                                    // values holding a whole number.
                                    case ColumnTypeEnum.TotalFunction:
                                        value = ValueFactory.CreateValue(DataType.Money);
                                        (value as IDataValue<decimal>).Value = Convert.ToInt64(item);
                                        break;
                                    // String, DataEntry, IfPlus, Alias, Case and Literal columns
                                    // all become Text values holding the item's string form;
                                    // Convert.ToString turns DBNull into an empty string.
                                    case ColumnTypeEnum.String:
                                        value = ValueFactory.CreateValue(DataType.Text);
                                        (value as IDataValue<string>).Value = Convert.ToString(item);
                                        break;
                                    case ColumnTypeEnum.DataEntry:
                                        value = ValueFactory.CreateValue(DataType.Text);
                                        (value as IDataValue<string>).Value = Convert.ToString(item);
                                        break;
                                    case ColumnTypeEnum.IfPlus:
                                        value = ValueFactory.CreateValue(DataType.Text);
                                        (value as IDataValue<string>).Value = Convert.ToString(item);
                                        break;
                                    case ColumnTypeEnum.Alias:
                                        value = ValueFactory.CreateValue(DataType.Text);
                                        (value as IDataValue<string>).Value = Convert.ToString(item);
                                        break;
                                    case ColumnTypeEnum.Case:
                                        value = ValueFactory.CreateValue(DataType.Text);
                                        (value as IDataValue<string>).Value = Convert.ToString(item);
                                        break;
                                    case ColumnTypeEnum.Literal:
                                        value = ValueFactory.CreateValue(DataType.Text);
                                        (value as IDataValue<string>).Value = Convert.ToString(item);
                                        break;
                                    case ColumnTypeEnum.DataStream:
                                        // The data stream cell is passed on unconverted, which the
                                        // object-typed BlaiseDataRow2 allows.
                                        value = item;
                                        break;
                                    default:
                                        // A value of the item's kind, holding the item.
                                        value = DataRecordHelper.CreateValue(item);
                                        if (value is IDataValue<decimal>) (value as IDataValue<decimal>).Value = Convert.ToDecimal(item);
                                        else if (value is IDataValue<string>) (value as IDataValue<string>).Value = Convert.ToString(item);
                                        else if (value is IDataValue<DateTime>) (value as IDataValue<DateTime>).Value = Convert.ToDateTime(item);
                                        break;
                                }
                                blaiseDataRow.Add(value);
                                j++;
                            }
                            rows.Add(blaiseDataRow);
                        }
                    }
                    queryResult.DataRows = rows;
                }

            }
            catch (Exception e)
            {
                throw new BlaiseDataProviderException(string.Format("Error while querying data.\n\rThe following error occured:\n\r{0}", e.Message));
            }
            finally
            {
                if (connState == ConnectionState.Closed)
                {
                    _blaiseConnection.Close();
                }
                if (blaiseRecord != null)
                    (blaiseRecord as PooledDataRecord).Dispose();
            }

            return queryResult;
        }

        /// <summary>
        /// Adds a copy of ci holding its column name, field name, column type, function type and
        /// group function, so the result does not share ColumnInfo objects with the schema table. A
        /// null column or list is ignored.
        /// </summary>
        private void AddColumn(ColumnInfo ci, List<ColumnInfo> columns)
        {
            if (ci != null && columns != null)
            {
                ColumnInfo column = new ColumnInfo();
                column.ColumnName = ci.ColumnName;
                column.FieldName = ci.FieldName;
                column.ColumnType = ci.ColumnType;
                column.FunctionType = ci.FunctionType;
                column.GroupFunction = ci.GroupFunction;
                columns.Add(column);
            }
        }

        /// <summary>
        /// Appends a DataStream built from the row's DataStream bytes. The row's table must have a
        /// DataStream column with a non-null value or this throws, and a value that is not a byte
        /// array makes the cast throw. A null row or list is ignored.
        /// </summary>
        private void AddRow(DataRow row, List<IDataStream> dataStreams)
        {
            if (row != null && dataStreams != null)
            {
                if (row.Table.Columns["DataStream"] == null || row["DataStream"] == DBNull.Value)
                {
                    throw new BlaiseDataProviderException("Error while querying data. Row does not contain DATASTREAM column");
                }

                byte[] rawData = (byte[])row["DataStream"];

                dataStreams.Add(new DataStream( rawData ));
            }
        }

        /// <summary>
        /// Runs caller SQL and returns the raw data streams and FormIDs of the matching records.
        /// For the RDBMS data format the rows are read with a data reader, where a FormID column is
        /// optional and a DataStream column required; other formats load a Blaise dataset that is
        /// walked with First and Next navigation along keyName.
        /// </summary>
        public IQueryStreamResult QueryDataStreams(string commandText, string keyName, IEnumerable<object> parameters)
        {
            QueryStreamResult queryResult = null;
            ConnectionState connState = CheckState();

            if (string.IsNullOrWhiteSpace(commandText))
            {
                throw new BlaiseDataProviderException("Error while querying data. CommandText cannot be empty");
            }
            try
            {

                if (_blaiseConnection.State != ConnectionState.Open)
                {
                    _blaiseConnection.Open();
                }
                BlaiseCommand command = new BlaiseCommand();
                command.Connection = _blaiseConnection;

                command.CommandText = commandText;

                if (parameters != null)
                {
                    foreach (object parameter in parameters)
                    {
                        BlaiseParameter param = new BlaiseParameter();
                        param.Value = parameter;

                        command.Parameters.Add(param);
                    }
                }

                // The data format decides how rows are read: RDBMS rows come one by one from a
                // data reader, every other format is loaded into a Blaise dataset first.
                if (_blaiseConnection.DataInterface.ConnectionInfo.DataFormatType == DataFormatTypeEnum.RDBMS)
                {
                    IDataReader dataReader = command.ExecuteReader();
                    if (dataReader != null)
                    {
                        queryResult = new QueryStreamResult();

                        int capacity = 0;
                        // When the command reports a limit of 0 or more, both lists are presized
                        // to it; a negative or missing value leaves capacity 0. This affects only
                        // allocation, not how many rows are read.
                        if (command.LimitSpecified.HasValue)
                        {
                            if (command.LimitSpecified.Value > -1)
                            {
                                capacity = command.LimitSpecified.Value;
                            }
                        }
                        List<int> formIDs = new List<int>(capacity);
                        List<IDataStream> streams = new List<IDataStream>(capacity);

                        int formIDordinal = -1;
                        try
                        {
                            // GetOrdinal throws when the column is missing; the empty catch turns
                            // that into -1, so a query without a FormID column returns an empty
                            // FormIDs list.
                            formIDordinal = dataReader.GetOrdinal("FormID");
                        }
                        catch
                        {
                        }
                        // DataStream has no such fallback: a missing column throws here and the
                        // outer catch wraps it.
                        int dataStreamOrdinal = dataReader.GetOrdinal("DataStream");

                        int rows = 0;
                        // The using block disposes the reader after the loop, also when a row
                        // fails.
                        using (dataReader)
                        {
                            while (dataReader.Read())
                            {
                                rows++;

                                if (formIDordinal > -1)
                                {
                                    // FormID is read as Int64 and cast to int. When the column
                                    // exists, formIDs[k] and streams[k] belong to the same row.
                                    long formID = dataReader.GetInt64(formIDordinal);
                                    formIDs.Add((int)formID);
                                }
                                // The DataStream cell must be a byte array; DBNull or another type
                                // makes the cast throw and the whole query fail.
                                byte[] rawData = (byte[])dataReader[dataStreamOrdinal];
                                streams.Add(new DataStream( rawData ));
                            }
                        }
                        queryResult.ResultCount = rows;
                        queryResult.Streams = streams;
                        queryResult.FormIDs = formIDs;
                    }
                }
                else
                {
                    // In this branch keyName sets the order in which the dataset is walked; the
                    // RDBMS branch does not use it.
                    BlaiseDataAdapter adapter = new BlaiseDataAdapter(command);
                    IDataSet dataSet = adapter.GetBlaiseDataSet();

                    if (dataSet != null)
                    {
                        queryResult = new QueryStreamResult();

                        // RecordCount presizes both lists and becomes ResultCount when the set
                        // holds data; without data the lists stay empty and ResultCount keeps its
                        // default.
                        int capacity = dataSet.RecordCount;

                        List<IDataStream> dataStreams = new List<IDataStream>(capacity);
                        List<int> formIDs = new List<int>(capacity);
                        if (dataSet.ContainsData)
                        {
                            queryResult.ResultCount = dataSet.RecordCount;
                            // Walks the dataset in keyName order from First until Navigate returns
                            // null; each row adds its FormID and its stream at the same position
                            // of the two lists.
                            DataRow navigateRow = dataSet.Navigate(NavigationTypeEnum.First, keyName, null);
                            while (navigateRow != null)
                            {
                                formIDs.Add(dataSet.ReadFormID(navigateRow));
                                AddRow(navigateRow, dataStreams);
                                navigateRow = dataSet.Navigate(NavigationTypeEnum.Next, keyName, null);
                            }
                        }
                        queryResult.Streams = dataStreams;
                        queryResult.FormIDs = formIDs;
                    }
                }
            }
            catch (Exception e)
            {
                throw new BlaiseDataProviderException(string.Format("Error while querying data.\n\rThe following error occured:\n\r{0}", e.Message));
            }
            finally
            {
                if (connState == ConnectionState.Closed)
                {
                    _blaiseConnection.Close();
                }
            }

            return queryResult;
        }

        #endregion

        #region public delete commands

        /// <summary>
        /// Empties the data source by format: a text file is rewritten with at most a header, an
        /// XML writer is begun and ended with no record written, file-based RDBMS data has its
        /// database objects created again through DataInterfaceFactory, and other RDBMS data gets a
        /// delete of all rows. Any other format is left as it is. CheckState is not called here.
        /// </summary>
        public void DeleteAll()
        {
            DataFormatTypeEnum formatType = _blaiseConnection.DataInterface.ConnectionInfo.DataFormatType;
            switch (formatType)
            {
                case DataFormatTypeEnum.Text:
                    DeleteAll_TextFile();
                    break;
                case DataFormatTypeEnum.XML:
                    DeleteAll_XMLFile();
                    break;
                case DataFormatTypeEnum.RDBMS:
                    // A file-based RDBMS store is reset by creating its database objects again
                    // rather than by deleting rows.
                    if (_blaiseConnection.DataInterface.ConnectionInfo.IsFileBased)
                    {
                        // The returned error text is empty on success; any other text is raised as
                        // BlaiseDataProviderException.
                        string errorText = Factory.DataInterfaceFactory.CreateDatabaseObjects(_blaiseConnection.DataInterface, true, Factory.DataInterfaceFactory.CreateOptionEnum.Execute, true);
                        if (!String.IsNullOrEmpty(errorText))
                        {
                            throw new BlaiseDataProviderException(string.Format("Deleting all records failed: {0}", errorText));
                        }
                    }
                    else
                    {
                        BlaiseCommand deleteCommand = new BlaiseCommand();
                        // Example: data model M gives "delete from `<quoted M>`", run on a
                        // connection opened just before.
                        deleteCommand.CommandText = string.Format("delete from `{0}`", Common.Util.GetQuotedIdentifier(_blaiseConnection.DataModel.Name));
                        deleteCommand.Connection = _blaiseConnection;
                        _blaiseConnection.Open();
                        deleteCommand.ExecuteNonQuery();
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Returns DataSource when it is an absolute path; otherwise asks the connection info for
        /// the data file rooted at the internal working directory from Factory.Util.GetInternalPWD.
        /// A null builder gives an empty string.
        /// </summary>
        private string GetRootedDataFileName(BlaiseConnectionStringBuilder csb)
        {
            string fileName = String.Empty;
            if (csb != null)
            {
                fileName = csb.DataSource;
                if(!Path.IsPathRooted(fileName))
                {
                    fileName = _blaiseConnection.DataInterface.ConnectionInfo.GetRootedDataFile(Factory.Util.GetInternalPWD());
                }
            }
            return fileName;
        }

        private void DeleteAll_XMLFile()
        {
            // The connection is closed before a separate writer works on the data file.
            _blaiseConnection.Close();

            BlaiseConnectionStringBuilder csb = new BlaiseConnectionStringBuilder(_blaiseConnection.DataInterface.ConnectionInfo.GetConnectionString(Factory.Util.GetInternalPWD()));

            // The writer is built on the internal hierarchical record behind the connection's
            // pooled record and on the rooted data file name.
            XmlData.XmlDataProvider dw = new XmlData.XmlDataProvider((_blaiseConnection.GetDataRecord() as PooledDataRecord).InternalDataRecord as Data.DataStructure.HierarchicalDataRecord,
                                                                       GetRootedDataFileName(csb), false, blaise4Compatible: false);
            try
            {
                // No record is written between BeginWrite and EndWrite; EndWrite runs in finally
                // even when BeginWrite throws.
                dw.BeginWrite();
            }
            finally
            {
                dw.EndWrite();
            }
        }

        private void DeleteAll_TextFile()
        {
            _blaiseConnection.Close();

            BlaiseConnectionStringBuilder csb = new BlaiseConnectionStringBuilder(_blaiseConnection.DataInterface.ConnectionInfo.GetConnectionString(Factory.Util.GetInternalPWD()));

            // Encoding and header layout come from the connection string through TextFileSettings.
            TextFileUtils.TextFileSettings settings = new TextFileUtils.TextFileSettings(csb);

            // append set to false truncates the file, so only what is written inside this block
            // remains.
            using (StreamWriter dw = new StreamWriter(GetRootedDataFileName(csb), false, settings.Encoding))
            {
                // With Header set in the connection string the header for the record's fields is
                // written back without a trailing newline; otherwise the file is left empty.
                if (csb.Header)
                {
                    // The record taken here supplies the field list for the header.
                    IDataRecord blaiseRecord = _blaiseConnection.GetDataRecord();
                    StringBuilder data = new StringBuilder();
                    TextFileUtils.TextFileUtils.WriteHeader(blaiseRecord, data, settings,
                                                           appendNewLine: false);
                    dw.Write(data.ToString());
                }
            }
        }


        #endregion
        /// <summary> 
        /// Reads a single record from the data pool
        /// and returns an <see cref="IStoredRecord" /> object containing the record.
        /// </summary>
        /// <param name="keyValue">Active key value.</param>
        /// <param name="keyName">Name of the active key.</param>        
        /// <returns>An <see cref="IStoredRecord" /> object containing the record.</returns>
        /// <exception cref="BlaiseDataKeyNotFoundException">
        ///         A record with the specified key could not be found.
        /// </exception>
        /// <exception cref="BlaiseDataProviderException"> The following error occured: record could not be read.</exception>
        public IStoredRecord ReadRecord(string keyValue, string keyName)
        {
            // Finds the record by the [KEYNAME] and [KEYVALUE] columns. Unlike
            // ReadCompressedData(string, string), both the key name and the key value are bound as
            // String parameters, in the order of the two ? markers.
            ConnectionState connState = CheckState();
            IStoredRecord record = null;
            string errorText = null;
            PooledConnection pooledConnection = null;
            try
            {
                IDataSet blaiseDataSet = null;
                BlaiseParameter param = null;

                BlaiseCommand command = new BlaiseCommand();
                command.Connection = _blaiseConnection;

                if (_blaiseConnection.State != ConnectionState.Open)
                {
                    _blaiseConnection.Open();
                }

                pooledConnection = _blaiseConnection.GetPooledConnection();
                // Example: data model M gives "select [BLAISE_DATASET] from <quoted M> where
                // [KEYNAME] = ? and [KEYVALUE] = ?"; keyName is added as the first parameter and
                // keyValue as the second, matching that order.
                command.CommandText = string.Format("select {0} from {1} where {2} = ? and {3} = ?",
                                                     "[BLAISE_DATASET]",
                                                     Common.Util.GetQuotedIdentifier(_blaiseConnection.DataModel.Name),
                                                     "[KEYNAME]",
                                                     "[KEYVALUE]");

                // The key name is bound rather than embedded in the text, so no quoting of keyName
                // is needed here.
                BlaiseParameter keyNameParam = new BlaiseParameter(DbType.String);

                keyNameParam.Value = keyName;

                command.Parameters.Add(keyNameParam);

                param = new BlaiseParameter(DbType.String);

                param.Value = keyValue;

                command.Parameters.Add(param);

                BlaiseDataAdapter adapter = new BlaiseDataAdapter(command);
                blaiseDataSet = adapter.GetBlaiseDataSet();

                if (blaiseDataSet != null)
                {
                    if (blaiseDataSet.ContainsData)
                    {
                        // keyName also sets the navigation order used to pick the first matching
                        // row.
                        DataRow navigateRow = blaiseDataSet.Navigate(NavigationTypeEnum.First, keyName, null);
                        record = (blaiseDataSet as ExclusiveDataSet).ReadRecord(navigateRow);
                    }
                    else
                    {
                        throw new BlaiseDataKeyNotFoundException("A record with the specified key couldn't be found");
                    }
                }
                else
                {
                    errorText = "Error while reading record. Could not retrieve BlaiseDataSet";
                }
            }
            catch (Exception e)
            {
                if (e is BlaiseDataKeyNotFoundException)
                {
                    throw;
                }
                throw new BlaiseDataProviderException(string.Format("Error while reading record.\n\rThe following error occured:\n\r{0}", e.Message));
            }
            finally
            {
                if (connState == ConnectionState.Closed)
                {
                    if (!_blaiseConnection.ConnectionStringBuilder.KeepConnectionOpen)
                        _blaiseConnection.Close();
                }
                if (pooledConnection != null)
                    pooledConnection.Dispose();

                // As in the key-field ReadRecord, a null dataset is raised here, after close and
                // dispose.
                if (!String.IsNullOrEmpty(errorText))
                {
                    throw new BlaiseDataProviderException(errorText);
                }
            }

            return record;
        }
   }
}
