/*
 * Maps generic form records onto one database table. CreateStatements builds parameterised select,
 * insert, update and delete statements from the table's column list, and the Update overloads fill
 * those parameters by walking the same columns in the same order, so each value lines up with its
 * placeholder by position. Callers can first ask DetermineUpdateKind whether a matching active row
 * exists, then call Update with Insert or Update. When the table has a Stamp column, inserts let
 * the database set the stamp and updates take a new stamp from the database clock; the stamps from
 * the last call are kept in BeginStamp and OldBeginStamp. When the table has a ModStamp column,
 * key checks, stamp lookups and updates only match rows where it is null.
 */
using PritaNor.Blaise.Data.Common;
using PritaNor.Blaise.Data.DataStructure;
using PritaNor.Blaise.Data.DAL;
using PritaNor.Blaise.Data.GeneralDataInterface;
using PritaNor.Blaise.Data.Interface;
using PritaNor.Blaise.Data.Shared;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using IDataRecord = PritaNor.Blaise.Data.DataStructure.IDataRecord;
using Convert = System.Convert;
using Parameter = PritaNor.Blaise.Data.DAL.Parameter;

namespace PritaNor.Blaise.Data.Provider
{
    using Constants = PritaNor.Blaise.Data.Common.Constants; // the namespace PritaNor.Blaise.Constants would be found first
    /// <summary>
    /// This class is the base table adapter class for generic forms.
    /// </summary>
    internal class FormInfoTableAdapter : CaseInfoTableAdapter
    {
        /// <summary>
        /// Stamp read back after the most recent insert, or the new stamp taken by the most recent
        /// update. It is set only when the table has a Stamp column, and each such call overwrites
        /// it.
        /// </summary>
        private DateTime _beginstamp = Constants.MIN_BEGIN_STAMP;
        /// <summary>
        /// Stamp of the matching active row as it was just before the most recent update; inserts
        /// leave it unchanged.
        /// </summary>
        private DateTime _oldbeginstamp = Constants.MIN_BEGIN_STAMP;
        /// <summary>
        /// Update that sets ModStamp to the database's current time for the active row with the
        /// given primary key values.
        /// </summary>
        private UpdateStatementBase _updateHistoricalStatement;
        /// <summary>
        /// Selects the primary key columns of the active row matching the key values; the key
        /// checks only test whether any row comes back.
        /// </summary>
        private SelectStatementBase _selectKeyIsActiveStatement;
        /// <summary>
        /// Selects the database's current time; on Oracle it reads from DUAL.
        /// </summary>
        private SelectStatementBase _selectSysdateStatement;
        /// <summary>
        /// Selects the Stamp column of the active row for the given primary key values.
        /// </summary>
        private SelectStatementBase _selectBeginStampStatement;
        /// <summary>
        /// Counts the active rows for the given primary key values.
        /// </summary>
        private SelectStatementBase _selectCountStatement;
        /// <summary>
        /// Set by CreateStatements when it finds a Stamp column; while false, no stamps are read
        /// from or written back to the database.
        /// </summary>
        private bool _preparedForDataVersioning = false;
        /// <summary>
        /// Whether the table's FormID column is an identity column; this decides whether the insert
        /// path may skip the form id value.
        /// </summary>
        private bool _formIDIsIdentifierColumn = false;

        internal FormInfoTableAdapter(BlaiseConnection blaiseConnection, Table table, ConnectionBase connectionBase)
			: base(blaiseConnection, table, connectionBase)
        {
			// Only the first FormID column is inspected; with no such column the lookup gives null
			// and the flag stays false.
			Column c = table.Columns.GetFirstColumnByType(ColumnTypeEnum.FormID);
			if (c != null)
			{
				this._formIDIsIdentifierColumn = c.IsIdentifierColumn;
			}
        }

        /// <summary>
        /// Holds Constants.MIN_BEGIN_STAMP until an Update call on a table with a Stamp column, and
        /// DateTime.MinValue if that call found no active row for the key.
        /// </summary>
        internal DateTime BeginStamp
        {
            get { return this._beginstamp; }
        }

        /// <summary>
        /// Filled only by the update path; DateTime.MinValue when no active row matched the key at
        /// that time.
        /// </summary>
        internal DateTime OldBeginStamp
        {
            get { return this._oldbeginstamp; }
        }

        /// <summary>
        /// Always inserts with no data record. Casting null to IDataRecord routes the call through
        /// the record-based overload, so ValidationStatus and the data stream become DBNull, the
        /// active mode and data entry status are null, and the other columns take their values from
        /// keyFields.
        /// </summary>
        internal override void Update(long dmKey, long formID, Guid guid, IEnumerable<IFieldData> keyFields, ConnectionBase connectionBase)
        {
            this.Update(dmKey, formID, keyFields, guid, DateTime.MinValue, DateTime.MinValue, (IDataRecord)null, false, BlaiseDataAdapter.UpdateKindEnum.Insert, connectionBase);
        }

        /// <summary>
        /// Writes one row from already serialised record bytes. For an insert it builds one value
        /// per insert placeholder, in the column order CreateStatements used, and runs
        /// InsertStatement; any other update kind goes to DoUpdate with the bytes and validation
        /// status as given and no data record.
        /// </summary>
        internal void Update(long dmKey, long formID, IEnumerable<IFieldData> keyFields, Guid guid, DateTime beginstamp, DateTime oldBeginstamp, byte[] recordData, ValidationStatus validationStatus, bool useVersioning, BlaiseDataAdapter.UpdateKindEnum updateKind, ConnectionBase connectionBase, string dataEntryStatus, string activeMode)
        {
            int columnCount = this._table.Columns.Count;
            List<object> parameters = null;
            object val = null;

            if (updateKind == BlaiseDataAdapter.UpdateKindEnum.Insert)
            {
                // The starting capacity is the column count less the columns that get no value:
                // Stamp, which the database clock sets, and an identity FormID with no sequence.
                // For example, 10 columns with a Stamp column and an identity FormID but no
                // sequence give 8. The capacity is only a size hint; the list still grows if
                // needed.
                if (this._formIDIsIdentifierColumn)
                {
                    if (this._preparedForDataVersioning && this._formIDSequence == null)
                    {
                        parameters = new List<object>(columnCount - 2);
                    }
                    else
                    {
                        parameters = new List<object>(columnCount - 1);
                    }
                }
                else if (this._preparedForDataVersioning)
                {
                    parameters = new List<object>(columnCount - 1);
                }
                else
                {
                    parameters = new List<object>(columnCount);
                }

                // Walks the columns in the same order as CreateStatements, so each value added
                // here matches one insert placeholder by position; a case that adds nothing must
                // match a column that has no placeholder.
                foreach (Column c in this._table.Columns.Values)
                {
                    switch (c.ColumnType)
                    {
                        case ColumnTypeEnum.DMKey:
                            parameters.Add(dmKey);
                            break;
                        case ColumnTypeEnum.ActiveMode:
                            // A null or empty active mode is stored as DBNull rather than as an
                            // empty string.
                            if (!String.IsNullOrEmpty(activeMode))
                            {
                                parameters.Add(activeMode);
                            }
                            else
                            {
                                parameters.Add(DBNull.Value);
                            }
                            break;
                        case ColumnTypeEnum.ActionType:
                            parameters.Add(DBNull.Value);
                            break;
                        case ColumnTypeEnum.ModStamp:
                            parameters.Add(DBNull.Value);
                            break;
                        // No value is added: the insert statement sets this column from the
                        // database clock.
                        case ColumnTypeEnum.Stamp:
                            break;
                        case ColumnTypeEnum.RevIndexRev:
                            parameters.Add(-1);
                            break;
                        case ColumnTypeEnum.GUID:
                            // The GUID is written in its string form as produced by Guid.ToString,
                            // not as a binary value.
                            parameters.Add(guid.ToString());
                            break;
                        case ColumnTypeEnum.FormID:
                            // the edft column will be added later, when preparedForDataVersioning
                            if (c.IsIdentifierColumn && this._formIDSequence == null)
                            {
                                break;
                            }

                            // A formID of -1 with a sequence present means a new id is drawn from
                            // the sequence; formID is overwritten so the stamp lookup after the
                            // insert uses the drawn id. With no sequence, -1 is inserted as given.
                            if (this._formIDSequence != null && formID == -1)
                            {
                                formID = Convert.ToInt64(this.GetNewFormID(connectionBase, this._formIDSequence));
                                parameters.Add(formID);
                                break;
                            }
                            parameters.Add(formID);
                            break;
                        case ColumnTypeEnum.ValidationStatus:
                            // The validation status is stored as its integer value.
                            parameters.Add((int)validationStatus);
                            break;
                        case ColumnTypeEnum.ModRev:
                            parameters.Add(-1);
                            break;
                        case ColumnTypeEnum.LastRev:
                            parameters.Add(0);
                            break;
                        case ColumnTypeEnum.ModCha:
                            parameters.Add(-1);
                            break;
                        case ColumnTypeEnum.ModIdx:
                            parameters.Add(-1);
                            break;
                        case ColumnTypeEnum.ModMod:
                            parameters.Add(-1);
                            break;
                        case ColumnTypeEnum.ModSeq:
                            parameters.Add(-1);
                            break;
                        case ColumnTypeEnum.DataEntryStatus:
                            // A null or empty data entry status is stored as DBNull rather than as
                            // an empty string.
                            if (!String.IsNullOrEmpty(dataEntryStatus))
                            {
                                parameters.Add(dataEntryStatus);
                            }
                            else
                            {
                                parameters.Add(DBNull.Value);
                            }
                            break;
                        case ColumnTypeEnum.Reserved:
                            parameters.Add(DBNull.Value);
                            break;
                        default:
                            // DataStream has no case of its own in this switch, so it is caught
                            // here before the key lookup and gets recordData as passed.
                            if (c.ColumnType == ColumnTypeEnum.DataStream)
                            {
                                parameters.Add(recordData);
                                break;
                            }
                            // When using versioning, the least required fields are the key fields so simply obtain the value
                            val = DataRecordHelper.GetValue(Util.GetKeyField(c.FieldName, keyFields), null);
                            // A null value is stored as DBNull so the parameter carries a database
                            // null.
                            if (val == null)
                            {
                                parameters.Add(DBNull.Value);
                            }
                            else
                            {
                                parameters.Add(val);
                            }
                            break;
                    }
                   
                }
                connectionBase.ExecuteNonQuery(InsertStatement, parameters, false);
                // After the insert, the stamp the database gave the new row is read back into
                // BeginStamp. The lookup uses formID when the table has a FormID column and the
                // key fields otherwise. When a sequence supplied the ID, formID holds the drawn ID
                // here.
                if (_preparedForDataVersioning)
                {
                    if (this._table.GetFirstColumnByType(ColumnTypeEnum.FormID) != null)
                    {
                        this._beginstamp = this.GetCurrentBeginStamp(formID, dmKey, connectionBase);
                    }
                    else
                    {
                        // Key field values are sent in their given order, so keyFields must list
                        // the primary key values in the order of the primary key columns.
                        this._beginstamp = this.GetCurrentBeginStamp(keyFields, dmKey, connectionBase);
                    }
                }
            }
            else
            {
                // Non-insert kinds pass a null record, so in DoUpdate any column not found in
                // keyFields is written as DBNull.
                this.DoUpdate(dmKey, formID, keyFields, guid, recordData, null, validationStatus, useVersioning, connectionBase, columnCount, ref parameters, ref val, dataEntryStatus, activeMode);
            }
        }

        /// <summary>
        /// Updates the active row for the primary key. With a Stamp column it first reads the row's
        /// current stamp into OldBeginStamp and takes the database's current time as the new
        /// BeginStamp. When useVersioning is true it stops there and runs no statement; otherwise
        /// it fills the set values, then the where values, and runs UpdateStatement. Values come
        /// from recordData and validationStatus when given, else from record; GetFieldValue prefers
        /// keyFields over record. parameters and val are replaced through their references.
        /// </summary>
        private void DoUpdate(long dmKey, long formID, IEnumerable<IFieldData> keyFields, Guid guid, byte[] recordData, IDataRecord record, ValidationStatus? validationStatus, bool useVersioning, ConnectionBase connectionBase, int columnCount, ref List<object> parameters, ref object val, string dataEntryStatus, string activeMode)
        {
            if (_preparedForDataVersioning)
            {
                if (this._table.GetFirstColumnByType(ColumnTypeEnum.FormID) != null)
                {
                    // The old stamp is read before the new one is taken so OldBeginStamp holds the
                    // stamp of the row being replaced; it is DateTime.MinValue when no active row
                    // matches.
                    this._oldbeginstamp = this.GetCurrentBeginStamp(formID, dmKey, connectionBase);
                }
                else
                {
                    this._oldbeginstamp = this.GetCurrentBeginStamp(keyFields, dmKey, connectionBase);
                }
                // The new stamp comes from the database server's clock, as on the insert path
                // where the database sets Stamp itself.
                this._beginstamp = this.GetNewBeginStamp(connectionBase);
            }
            // With useVersioning set, no update statement runs here; only the two stamp fields
            // change.
            if (!useVersioning)
            {
                // Set values come first, in column order, matching the set entries added in
                // CreateStatements; the where values follow in primary key order.
                parameters = new List<object>(columnCount);
                ColumnTypeEnum columnType;
                foreach (Column c in this._table.Columns.Values)
                {
                    columnType = c.ColumnType;
                    switch (columnType)
                    {
                        // Reached only when the table has a Stamp column, so _beginstamp has just
                        // been set from the database clock above.
                        case ColumnTypeEnum.Stamp:
                            parameters.Add(this._beginstamp);
                            break;
                        case ColumnTypeEnum.ActiveMode:
                            if (!String.IsNullOrEmpty(activeMode))
                            {
                                parameters.Add(activeMode);
                            }
                            else
                            {
                                parameters.Add(DBNull.Value);
                            }
                            break;
                        case ColumnTypeEnum.ActionType:
                            parameters.Add(DBNull.Value);
                            break;
                        case ColumnTypeEnum.ModStamp:
                            parameters.Add(DBNull.Value);
                            break;
                        case ColumnTypeEnum.RevIndexRev:
                            parameters.Add(-1);
                            break;
                        case ColumnTypeEnum.GUID:
                            parameters.Add(guid.ToString());
                            break;
                        case ColumnTypeEnum.ValidationStatus:
                            // A validationStatus passed in takes precedence; otherwise the
                            // record's status is used, so record must not be null when
                            // validationStatus is null.
                            if (validationStatus.HasValue)
                            {
                                parameters.Add((int)validationStatus.Value);
                            }
                            else
                            {
                                parameters.Add((int)record.ValidationStatus);
                            }
                            break;
                        case ColumnTypeEnum.ModRev:
                            parameters.Add(-1);
                            break;
                        case ColumnTypeEnum.ModCha:
                            parameters.Add(-1);
                            break;
                        case ColumnTypeEnum.LastRev:
                            parameters.Add(0);
                            break;
                        case ColumnTypeEnum.ModIdx:
                            parameters.Add(-1);
                            break;
                        case ColumnTypeEnum.ModMod:
                            parameters.Add(-1);
                            break;
                        case ColumnTypeEnum.ModSeq:
                            parameters.Add(-1);
                            break;
                        case ColumnTypeEnum.DataEntryStatus:
                            if (!String.IsNullOrEmpty(dataEntryStatus))
                            {
                                parameters.Add(dataEntryStatus);
                            }
                            else
                            {
                                parameters.Add(DBNull.Value);
                            }
                            break;
                        case ColumnTypeEnum.Reserved:
                            parameters.Add(DBNull.Value);
                            break;
                        case ColumnTypeEnum.DataStream:
                            // Bytes given by the caller are used as they are; otherwise the record
                            // is compressed into the data stream.
                            if (recordData != null)
                            {
                                parameters.Add(recordData);
                            }
                            else
                            {
                                byte[] tmpRecordData = DataRecordHelper.GetCompressedData(record);
                                parameters.Add(tmpRecordData);
                            }
                            break;
                        case ColumnTypeEnum.UpperKeyValues:
                            // String values are stored upper-cased with the invariant culture, so
                            // "ab1" becomes "AB1"; values of other types are stored unchanged.
                            val = this.GetFieldValue(c.FieldName, keyFields, record);
                            if (val == null)
                            {
                                parameters.Add(DBNull.Value);
                            }
                            else if (val is String)
                            {
                                parameters.Add((val as String).ToUpperInvariant());
                            }
                            else
                            {
                                parameters.Add(val);
                            }
                            break;

                        // get value for key columns in where clause
                        case ColumnTypeEnum.DMKey:
                        case ColumnTypeEnum.FormID:
                            // DMKey and FormID get no set value; their values are added with the
                            // where values below.
                            break;
                        default:
                            // Primary key columns are left out of the set part, as in
                            // CreateStatements, and supplied in the where part instead.
                            if (!c.IsPrimaryKeyColumn)
                            {
                                val = this.GetFieldValue(c.FieldName, keyFields, record);
                                parameters.Add(val);
                            }
                            break;
                    }
                }

                // Where values in primary key column order, matching the conditions built in
                // CreateStatements. A Stamp key column adds no value here because CreateStatements
                // puts that condition only on the plain select and the delete; the ModStamp null
                // condition takes no value.
                foreach (Column c in this._table.GetPrimaryKey().ColumnList)
                {
                    columnType = c.ColumnType;
                    switch (columnType)
                    {
                        case ColumnTypeEnum.DMKey:
                            parameters.Add(dmKey);
                            break;
                        case ColumnTypeEnum.FormID:
                            parameters.Add(formID);
                            break;
                        case ColumnTypeEnum.Stamp:
                            break;
                        default:
                            val = this.GetFieldValue(c.FieldName, keyFields, record);
                            parameters.Add(val);
                            break;

                    }
                }

                // When the table has a ModStamp column, only the active row for the key can be
                // changed.
                connectionBase.ExecuteNonQuery(this.UpdateStatement, parameters, false);

            }
        }

        /// <summary>
        /// Takes the active mode from the record, or null when there is none, and leaves the data
        /// entry status null, so that column is written as DBNull.
        /// </summary>
        internal override void Update(long dmKey, long formID, IEnumerable<IFieldData> pkFields, Guid guid, DateTime beginstamp, DateTime oldBeginstamp,
          IDataRecord dataRecord, bool useVersioning, BlaiseDataAdapter.UpdateKindEnum updateKind, ConnectionBase connectionBase)
        {
            this.Update(dmKey, formID, pkFields, guid, beginstamp, oldBeginstamp, dataRecord, useVersioning, updateKind, connectionBase, null, dataRecord != null ? dataRecord.ActiveMode : null);
        }

        /// <summary>
        /// Record-based form of the byte overload: the data stream, validation status and other
        /// column values come from dataRecord, and with no record they fall back to pkFields or
        /// DBNull. Non-insert kinds pass the record to DoUpdate with no bytes and no validation
        /// status, so DoUpdate takes both from the record.
        /// </summary>
        internal void Update(long dmKey, long formID, IEnumerable<IFieldData> pkFields, Guid guid, DateTime beginstamp, DateTime oldBeginstamp,
          IDataRecord dataRecord, bool useVersioning, BlaiseDataAdapter.UpdateKindEnum updateKind, ConnectionBase connectionBase, string dataEntryStatus, string activeMode)
        {
            int columnCount = this._table.Columns.Count;
            List<object> parameters = null;
            object val = null;

            if (updateKind == BlaiseDataAdapter.UpdateKindEnum.Insert)
            {
                // Same capacity rule as the byte overload: Stamp and an identity FormID with no
                // sequence add no value.
                if (this._formIDIsIdentifierColumn)
                {
                    if (this._preparedForDataVersioning && this._formIDSequence == null)
                    {
                        parameters = new List<object>(columnCount - 2);
                    }
                    else
                    {
                        parameters = new List<object>(columnCount - 1);
                    }
                }
                else if (this._preparedForDataVersioning)
                {
                    parameters = new List<object>(columnCount - 1);
                }
                else
                {
                    parameters = new List<object>(columnCount);
                }

                foreach (Column c in this._table.Columns.Values)
                {
                    switch (c.ColumnType)
                    {
                        case ColumnTypeEnum.DMKey:
                            parameters.Add(dmKey);
                            break;
                        case ColumnTypeEnum.ActiveMode:
                            if (!String.IsNullOrEmpty(activeMode))
                            {
                                parameters.Add(activeMode);
                            }
                            else
                            {
                                parameters.Add(DBNull.Value);
                            }
                            break;
                        case ColumnTypeEnum.ActionType:
                            parameters.Add(DBNull.Value);
                            break;
                        case ColumnTypeEnum.ModStamp:
                            parameters.Add(DBNull.Value);
                            break;
                        case ColumnTypeEnum.Stamp:
                            break;
                        case ColumnTypeEnum.RevIndexRev:
                            parameters.Add(-1);
                            break;
                        case ColumnTypeEnum.GUID:
                            parameters.Add(guid.ToString());
                            break;
                        case ColumnTypeEnum.FormID:
                            // the edft column will be added later, when preparedForDataVersioning
                            if (c.IsIdentifierColumn && this._formIDSequence == null)
                            {
                                break;
                            }

                            // Same sequence rule as the byte overload: -1 with a sequence draws a
                            // new id and formID keeps it for the stamp lookup.
                            if (formID == -1 && this._formIDSequence != null)
                            {
                                formID = Convert.ToInt64(this.GetNewFormID(connectionBase, this._formIDSequence));
                                parameters.Add(formID);
                                break;
                            }
                            parameters.Add(formID);
                            break;
                        case ColumnTypeEnum.ValidationStatus:
                            // With no record the validation status is stored as DBNull, not as a
                            // default status value.
                            if (dataRecord == null)
                            {
                                parameters.Add(DBNull.Value);
                            }
                            else
                            {
                                parameters.Add((int)dataRecord.ValidationStatus);
                            }
                            break;
                        case ColumnTypeEnum.ModRev:
                            parameters.Add(-1);
                            break;
                        case ColumnTypeEnum.LastRev:
                            parameters.Add(0);
                            break;
                        case ColumnTypeEnum.ModCha:
                            parameters.Add(-1);
                            break;
                        case ColumnTypeEnum.ModIdx:
                            parameters.Add(-1);
                            break;
                        case ColumnTypeEnum.ModMod:
                            parameters.Add(-1);
                            break;
                        case ColumnTypeEnum.ModSeq:
                            parameters.Add(-1);
                            break;
                        case ColumnTypeEnum.DataEntryStatus:
                            if (!String.IsNullOrEmpty(dataEntryStatus))
                            {
                                parameters.Add(dataEntryStatus);
                            }
                            else
                            {
                                parameters.Add(DBNull.Value);
                            }
                            break;
                        case ColumnTypeEnum.Reserved:
                            parameters.Add(DBNull.Value);
                            break;
                        case ColumnTypeEnum.DataStream:
                            // With a record, the data stream is the record's serialised stream.
                            if (dataRecord == null)
                            {
                                parameters.Add(DBNull.Value);
                            }
                            else
                            {
                                // ToArray returns only the bytes written to the stream.
                                byte[] recordData = DataRecordHelper.GetRecordStream(dataRecord).ToArray();
                                parameters.Add(recordData);
                            }
                            break;
                        default:
                            // When using versioning, the least required fields are the key fields so simply obtain the value
                            // from the pkFields that were specified.
                            if (dataRecord == null)
                            {
                                // With neither a record nor key fields, every such column is
                                // stored as DBNull.
                                if (pkFields != null)
                                {
                                    val = DataRecordHelper.GetValue(Util.GetKeyField(c.FieldName, pkFields), null);
                                    if (val == null)
                                    {
                                        parameters.Add(DBNull.Value);
                                    }
                                    else
                                    {
                                        parameters.Add(val);
                                    }
                                }
                                else
                                {
                                    parameters.Add(DBNull.Value);
                                }
                            }
                            else
                            {
                                // fall back to record
                                val = DataRecordHelper.GetValue(dataRecord.GetField(c.FieldName) as IDataField, dataRecord);
                                if (val == null)
                                {
                                    parameters.Add(DBNull.Value);
                                }
                                else
                                {
                                    parameters.Add(val);
                                }
                            }
                            break;
                    }
                }

                connectionBase.ExecuteNonQuery(InsertStatement, parameters, false);
                // The stamp is looked up by formID when the table has a FormID column and by the
                // key fields otherwise.
                if (_preparedForDataVersioning)
                {
                    // The stamp is read back with the form id, which holds any id drawn from the
                    // sequence, or with pkFields in their given order.
                    if (this._table.GetFirstColumnByType(ColumnTypeEnum.FormID) != null)
                    {
                        this._beginstamp = this.GetCurrentBeginStamp(formID, dmKey, connectionBase);
                    }
                    else
                    {
                        this._beginstamp = this.GetCurrentBeginStamp(pkFields, dmKey, connectionBase);
                    }
                }
            }
            else
            {
                this.DoUpdate(dmKey, formID, pkFields, guid, null, dataRecord, null, useVersioning, connectionBase, columnCount, ref parameters, ref val, dataEntryStatus, activeMode);
            }
        }

        /// <summary>
        /// Returns the value to use in sql queries
        /// </summary>
        /// <param name="val">The value</param>
        /// <returns>The value to use; can be DbNull.Value</returns>
        private object GetDBValue(object val)
        {
            // A null value becomes DBNull.Value; any other value, including an empty string, is
            // returned unchanged.
            if (val == null)
            {
                return DBNull.Value;
            }
            return val;
        }

        /// <summary>
        /// Looks up a column value, trying the key fields first and the record second. It returns
        /// DBNull.Value when neither source has the field or the found value is null. For example,
        /// with pkFields holding only key fields, a non-key column is read from the record.
        /// </summary>
        private object GetFieldValue(string fieldName, IEnumerable<IFieldData> pkFields, IDataRecord record)
        {
            object val = System.DBNull.Value;
            if (pkFields != null)
            {
                IFieldData keyField = Util.GetKeyField(fieldName, pkFields);
                if (keyField != null)
                {
                    val = this.GetDBValue(DataRecordHelper.GetValue(keyField, null));
                }
                else if (record != null)
                {
                    val = this.GetDBValue(DataRecordHelper.GetValue(record.GetField(fieldName) as IDataField, record));
                }
            }
            else if (record != null)
            {
                val = this.GetDBValue(DataRecordHelper.GetValue(record.GetField(fieldName) as IDataField, record));
            }
            return val;
        }

        /// <summary>
        /// Gives Update when an active row with this form id exists and Insert otherwise.
        /// </summary>
        internal BlaiseDataAdapter.UpdateKindEnum DetermineUpdateKind(long formID, ConnectionBase connectionBase)
        {
            BlaiseDataAdapter.UpdateKindEnum result = BlaiseDataAdapter.UpdateKindEnum.Insert;
            if (this.FormIDIsActive(formID, connectionBase))
            {
                result = BlaiseDataAdapter.UpdateKindEnum.Update;
            }
            return result;
        }

        /// <summary>
        /// Runs the key-active select with the form id as its only value; the select has one where
        /// value per primary key column, so this matches a key made of the form id alone.
        /// </summary>
        private bool FormIDIsActive(long formID, ConnectionBase connectionBase)
        {
            bool result = false;
            List<object> parameter = new List<object>();
            parameter.Add(formID);
            using (IDataReader dataReader = connectionBase.ExecuteDataReader(this._selectKeyIsActiveStatement, parameter, false))
            {
                int recordCount = 0;
                // Only whether a row exists matters, so reading stops after the first row.
                while (dataReader.Read())
                {
                    recordCount += 1;
                    break;
                }
                result = recordCount > 0;
            }
            return result;
        }

        /// <summary>
        /// For generic data interfaces the key is the form id plus the data model key; otherwise it
        /// is the given key field values in their order. The result is Update when an active row
        /// matches and Insert otherwise.
        /// </summary>
        internal BlaiseDataAdapter.UpdateKindEnum DetermineUpdateKind(long dmKey, long formID, IEnumerable<IFieldData> pkFields, ConnectionBase connectionBase)
        {
            BlaiseDataAdapter.UpdateKindEnum result = BlaiseDataAdapter.UpdateKindEnum.Insert;
            if (this._blaiseConnection.DataInterface.IsGeneric)
            {
                if (this.PrimaryKeyIsActive(dmKey, formID, connectionBase))
                {
                    result = BlaiseDataAdapter.UpdateKindEnum.Update;
                }
            }
            else
            {
                if (this.PrimaryKeyIsActive(dmKey, pkFields, connectionBase))
                {
                    result = BlaiseDataAdapter.UpdateKindEnum.Update;
                }
            }
 
            return result;
        }

        private bool PrimaryKeyIsActive(long dmKey, IEnumerable<IFieldData> pkFields, ConnectionBase connectionBase)
        {
            bool result = false;
            // No key values means no query and a result of false, so DetermineUpdateKind then
            // gives Insert.
            if (pkFields != null && pkFields.Count() > 0)
            {
                List<object> parameters = new List<object>();
                foreach (IFieldData p in pkFields)
                {
                    parameters.Add(DataRecordHelper.GetValue(p, null));
                }
                result = this.PrimaryKeyIsActive(parameters, connectionBase);
            }

            return result;
        }

        /// <summary>
        /// selectparams must hold one value per primary key condition, in primary key column order.
        /// </summary>
        private bool PrimaryKeyIsActive(List<Object> selectparams, ConnectionBase connectionBase)
        {
            bool result = false;
            using (IDataReader dataReader = connectionBase.ExecuteDataReader(this._selectKeyIsActiveStatement, selectparams, false))
            {
                int recordCount = 0;
                while (dataReader.Read())
                {
                    recordCount += 1;
                    break;
                }
                result = recordCount > 0;
            }
            return result;
        }

        private bool PrimaryKeyIsActive(long dmKey, long formID, ConnectionBase connectionBase)
        {
            // Form id goes first and data model key second; this order must match the primary key
            // column order used for the where conditions.
            List<object> parameters = new List<object>();
            parameters.Add(formID);
            parameters.Add(dmKey);
            return this.PrimaryKeyIsActive(parameters, connectionBase);
        }

        /// <summary>
        /// Determines the beginstamp to use for a new record.
        /// </summary>
        /// <param name="connectionBase">The connection base</param>
        /// <returns>The beginstamp to use; DateTime.MinValue if not found</returns>
        private DateTime GetNewBeginStamp(ConnectionBase connectionBase)
        {
            DateTime result = DateTime.MinValue;
            // The value comes from the database server's clock through the sysdate select; only
            // the first column of the first row is read.
            DataTable dataTable = connectionBase.ExecuteDataTable(this._selectSysdateStatement, false);
            if (dataTable.Rows.Count > 0)
            {
                result = Convert.ToDateTime(dataTable.Rows[0][0]);
            }
            return result;
        }

        /// <summary>
        /// Gets the current beginstamp for a record with the specified key fields.
        /// </summary>
        /// <param name="pkFields">The key fields</param>
        /// <param name="dmKey">The identifier for the data model</param>
        /// <returns>The beginstamp of the current record, can be DateTime.MinValue if the record has not been found</returns>
        private DateTime GetCurrentBeginStamp(IEnumerable<IFieldData> pkFields, long dmKey, ConnectionBase connectionBase)
        {
            DataTable dataTable = null;
            DateTime result = DateTime.MinValue;
            List<object> selectParams = new List<object>();
            // The key field values are passed in the order they are given, as in the key check.
            // This must match the primary key columns in the WHERE clause.
            foreach (IFieldData p in pkFields)
            {
                selectParams.Add(DataRecordHelper.GetValue(p, null));
            }
            
            dataTable = connectionBase.ExecuteDataTable(this._selectBeginStampStatement, selectParams, false);
            // The first row's Stamp value is returned; with no matching active row the result
            // stays DateTime.MinValue.
            if (dataTable.Rows.Count > 0)
            {
                result = Convert.ToDateTime(dataTable.Rows[0][0]);
            }
            return result;
        }

        /// <summary>
        /// Gets the current beginstamp for a record with the specified form id.
        /// </summary>
        /// <param name="formID">The form id</param>
        /// <param name="dmKey">The identifier for the data model</param>
        /// <returns>The beginstamp of the current record, can be DateTime.MinValue if the record has not been found</returns>
        private DateTime GetCurrentBeginStamp(long formID, long dmKey, ConnectionBase connectionBase)
        {
            DataTable dataTable = null;
            DateTime result = DateTime.MinValue;
            List<object> selectParams = null;
            // The values must match the primary key conditions: form id then data model key when
            // the table has a DMKey column, the form id alone otherwise.
            if (this._table.Columns.GetFirstColumnByType(ColumnTypeEnum.DMKey) != null)
            {
                selectParams = new List<object>(2);
                selectParams.Add(formID);
                selectParams.Add(dmKey);
            }
            else
            {
                selectParams = new List<object>(1);
                selectParams.Add(formID);
            }
            dataTable = connectionBase.ExecuteDataTable(this._selectBeginStampStatement, selectParams, false);
            if (dataTable.Rows.Count > 0)
            {
                result = Convert.ToDateTime(dataTable.Rows[0][0]);
            }
            return result;
        }

        /// <summary>
        /// Builds every statement from the column list in one pass, then adds table names, the
        /// primary key where conditions and the ModStamp filter. The order in which columns are
        /// added here fixes the positional order in which the Update methods supply values. Finding
        /// a Stamp column also sets _preparedForDataVersioning, so the stamp handling in Update
        /// depends on this method having run first.
        /// </summary>
        protected override void CreateStatements(ConnectionBase connectionBase)
        {
            CommandBuilderBase builder = connectionBase.CommandBuilder;

            _selectStatement = builder.CreateSelect();
            _selectSysdateStatement = builder.CreateSelect();
            _selectBeginStampStatement = builder.CreateSelect();
            _selectCountStatement = builder.CreateSelect();
            _selectKeyIsActiveStatement = builder.CreateSelect();

            _insertStatement = builder.CreateInsert();
            _deleteStatement = builder.CreateDelete();
            _updateStatement = builder.CreateUpdate();
            _updateHistoricalStatement = builder.CreateUpdate();

            // An identity FormID column also needs the form id select statements built by
            // CreateSelectFormIDStatements.
            Column formIDColumn = this._table.Columns.GetFirstColumnByType(ColumnTypeEnum.FormID);
            if (formIDColumn != null && formIDColumn.IsIdentifierColumn)
            {
                this.CreateSelectFormIDStatements(connectionBase);
            }

            Parameter parameter = null;
            Identifier identifier = null;
            string sysdateString = builder.SysdateString;

            foreach (Column column in this._table.Columns.Values)
            {
                // Every column is listed by the plain select, whatever its type.
                identifier = new Identifier(column.Name);
                parameter = new Parameter(DataRecordHelper.GetDbType(column, this._dataRecord));

                _selectStatement.Select.Add(identifier);

                switch (column.ColumnType)
                {
                    case ColumnTypeEnum.Stamp:
                        // Stamp is set from the database clock on insert, so the insert has no
                        // parameter for it; the update sets it from a parameter, and finding this
                        // column marks the adapter as prepared for versioning.
                        _insertStatement.Values.Add(identifier, new Keyword(sysdateString));
                        _updateStatement.Set.Add(identifier, parameter);
                        _selectBeginStampStatement.Select.Add(identifier);
                        this._preparedForDataVersioning = true;
                        break;
                    case ColumnTypeEnum.ModStamp:
                        // ModStamp gets a parameter on insert and update, which the Update methods
                        // fill with DBNull, while the historical update sets it to the database's
                        // current time.
                        _insertStatement.Values.Add(identifier, parameter);
                        _updateStatement.Set.Add(identifier, parameter);
                        _updateHistoricalStatement.Set.Add(identifier, new Keyword(sysdateString));
                        break;
                    case ColumnTypeEnum.FormID:
                        if (column.IsIdentifierColumn)
                        {
                            // An identity FormID is part of the insert only when ids come from a
                            // sequence; otherwise the database fills it and the insert leaves it
                            // out.
                            if (connectionBase.CommandBuilder.IDGenerationType == CommandBuilderBase.IDGenerationTypeEnum.Sequence)
                            {
                                _insertStatement.Values.Add(identifier, parameter);
                            }
                        }
                        else
                        {
                            _insertStatement.Values.Add(identifier, parameter);
                        }

                        if (column.IsPrimaryKeyColumn)
                        {
                            _selectKeyIsActiveStatement.Select.Add(identifier);
                        }
                            
                        break;
                    case ColumnTypeEnum.DMKey:
                        // DMKey is inserted but never put in the set part; the Update methods
                        // supply it only as a where value.
                        this._insertStatement.Values.Add(identifier, parameter);
                        break;
                    default:
                        // Primary key columns are listed by the key-active select and inserted,
                        // but kept out of the set part so an update does not change the key.
                        if (column.IsPrimaryKeyColumn)
                        {
                            _selectKeyIsActiveStatement.Select.Add(identifier);
                        }
                        _insertStatement.Values.Add(identifier, parameter);
                        if (!column.IsPrimaryKeyColumn)
                        {
                            _updateStatement.Set.Add(identifier, parameter);
                        }
                        break;
                }
            }

            _selectSysdateStatement.Select.Add(new Keyword(connectionBase.CommandBuilder.SysdateString));
            // The sysdate and count selects use keywords, so they add no parameters to the select
            // list.
            _selectCountStatement.Select.Add(new Keyword("COUNT(*)"));

            // Oracle needs a FROM clause, so the sysdate select reads from DUAL there; other
            // databases run it without a table.
            if (((DataInterfaceBase)this._blaiseConnection.DataInterface).ConnectionInfo.DataSource == DataSourceTypeEnum.Oracle)
            {
                this._selectSysdateStatement.From.Add("DUAL");
            }

            _selectStatement.From.Add(this._table.FullyQualifiedName);
            _selectBeginStampStatement.From.Add(this._table.FullyQualifiedName);
            _selectCountStatement.From.Add(this._table.FullyQualifiedName);
            _selectKeyIsActiveStatement.From.Add(this._table.FullyQualifiedName);

            _insertStatement.TableName = this._table.FullyQualifiedName;
            _deleteStatement.TableName = this._table.FullyQualifiedName;
            _updateStatement.TableName = this._table.FullyQualifiedName;
            _updateHistoricalStatement.TableName = this._table.FullyQualifiedName;

            // Each primary key column adds one equality condition with one parameter; callers pass
            // their where values in this same column order.
            Index index = this._table.GetPrimaryKey();
            if (index != null)
            {
                foreach (Column column in index.ColumnList)
                {
                    parameter = new Parameter(DataRecordHelper.GetDbType(column, this._dataRecord));
                    ConditionEqual condition = new ConditionEqual(column.FullyQualifiedName, parameter);
                    ColumnTypeEnum columnType = column.ColumnType;
                    switch (columnType)
                    {
                        // A Stamp key column only narrows the plain select and the delete; the
                        // stamp lookup, key check, count and updates match on the other key
                        // columns and use the ModStamp filter to pick the active row.
                        case ColumnTypeEnum.Stamp:
                            _selectStatement.Where.And(condition);
                            _deleteStatement.Where.And(condition);
                            break;
                        default:
                            _selectStatement.Where.And(condition);
                            _selectBeginStampStatement.Where.And(condition);
                            _selectKeyIsActiveStatement.Where.And(condition);
                            _selectCountStatement.Where.And(condition);
                            _updateStatement.Where.And(condition);
                            _deleteStatement.Where.And(condition);
                            _updateHistoricalStatement.Where.And(condition);
                            break;
                    }
                }
            }

            // only select the ones that are still active.
            Column modStampColumn = this._table.Columns.GetFirstColumnByType(ColumnTypeEnum.ModStamp);
            // These conditions take no parameter, so they do not shift the positional values; the
            // plain select and the delete are left unfiltered and also match inactive rows.
            if (modStampColumn != null)
            {
                ConditionIsNull condition = new ConditionIsNull(new Identifier(modStampColumn.Name));
                _updateStatement.Where.And(condition);
                _updateHistoricalStatement.Where.And(condition);
                _selectBeginStampStatement.Where.And(condition);
                _selectCountStatement.Where.And(condition);
                _selectKeyIsActiveStatement.Where.And(condition);
            }
        }
    }
}
