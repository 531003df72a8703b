/*
 * Maintains the case-info table, which maps a case's key values, or its GUID, to a numeric form
 * ID. CreateStatements builds the select, insert, update and delete statements from the table's
 * columns and primary key. When the FormID column is an identifier column, it also builds a
 * form-ID lookup filtered on the record's PRIMARY key fields or, failing that, on the GUID column.
 * The GetFormID overloads run that lookup and, on a miss, insert a row through Update and look it
 * up again, so the caller receives the ID actually stored. Under sequence generation form IDs come
 * from the FormID sequence; under auto-numbering the insert leaves the ID to the database and it
 * is read back.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Data;

using PritaNor.Blaise.Data.Interface;
using PritaNor.Blaise.Data.DataStructure;
using PritaNor.Blaise.Data.DAL;
using PritaNor.Blaise.Data.Shared;
using PritaNor.Blaise.Data.Common;

using IDataRecord = PritaNor.Blaise.Data.DataStructure.IDataRecord;
using Convert = System.Convert;
using Parameter = PritaNor.Blaise.Data.DAL.Parameter;

#endregion Using Directives

namespace PritaNor.Blaise.Data.Provider
{
    internal class CaseInfoTableAdapter : BaseTableAdapter
    {
        #region Fields

        /// <summary>
        /// Next-value statement on the FormID sequence. It is built only when the FormID column is
        /// an identifier column and IDs come from a sequence, and it stays null otherwise.
        /// </summary>
        protected SequenceNextValStatementBase _selectNextFormIDStatement;
        /// <summary>
        /// Form-ID lookup exposed by SelectFormIDStatement and run by every GetFormID lookup. It is
        /// built only when the FormID column is an identifier column.
        /// </summary>
        protected SelectStatementBase _selectFormIDStatement;
        /// <summary>
        /// FormID sequence, looked up once at construction. Under sequence generation it is passed
        /// to GetNewFormID for every row Update inserts.
        /// </summary>
        protected Sequence _formIDSequence;

        #endregion Fields

        #region Constructors
        internal CaseInfoTableAdapter(BlaiseConnection blaiseConnection, Table table, ConnectionBase connectionBase)
            : base(blaiseConnection, table, connectionBase)
		{
            _formIDSequence = blaiseConnection.DataInterface.GetFirstSequenceByType(Sequence.SequenceTypeEnum.FormID);
        }

        #endregion Constructors

        #region Methods
        /// <summary>
		/// Create the Transact SQL statement used by this pre-compiled query.
		/// </summary>
		protected override void CreateStatements(ConnectionBase connectionBase)
		{
            CommandBuilderBase commandBuilder = connectionBase.CommandBuilder;
            _selectStatement = commandBuilder.CreateSelect();
            _insertStatement = commandBuilder.CreateInsert();
            _deleteStatement = commandBuilder.CreateDelete();
            _updateStatement = commandBuilder.CreateUpdate();

            // The form-ID lookup is needed only when the FormID column is an identifier column,
            // because only then must the ID be read back after an insert.
            Column identifierColumn = _table.Columns.GetFirstColumnByType(ColumnTypeEnum.FormID);
            if (identifierColumn != null && identifierColumn.IsIdentifierColumn)
            {
                CreateSelectFormIDStatements(connectionBase);
            }

            Parameter parameter = null;
            Identifier identifier = null;
            // Database-specific current-time expression. Insertstamp columns take it as a literal
            // keyword in the insert, so Update supplies no parameter for them.
            string sysdate = commandBuilder.SysdateString;
			foreach (Column column in _table.Columns.Values)
			{
                identifier = new Identifier(column.Name);
                parameter = new Parameter(DataRecordHelper.GetDbType(column,_dataRecord));

                // Every column is selected, whatever its type.
                _selectStatement.Select.Add(identifier);
                switch (column.ColumnType)
				{
                    case ColumnTypeEnum.FormID:
                        // An identifier FormID column is written by the insert only under sequence
                        // generation, where a drawn value is supplied; under auto-numbering it is
                        // left out so the database fills it. A non-identifier FormID column is
                        // always written.
                        if (column.IsIdentifierColumn)
                        {
                            if (connectionBase.CommandBuilder.IDGenerationType == CommandBuilderBase.IDGenerationTypeEnum.Sequence)
                            {
                                _insertStatement.Values.Add(identifier, parameter);
                            }
                        }
                        else
                        {
                            _insertStatement.Values.Add(identifier, parameter);
                        }
                        break;
                    case ColumnTypeEnum.Key:
                        _insertStatement.Values.Add(identifier, parameter);
                        break;
                    case ColumnTypeEnum.Insertstamp:
                        _insertStatement.Values.Add(identifier, new Keyword(sysdate));
                        break;
                    default:
                        _insertStatement.Values.Add(identifier, parameter);
                        // Only columns that are not part of the primary key enter the update's SET
                        // list; key columns identify the row instead.
                        if (!column.IsPrimaryKeyColumn != false)
                        {
                            _updateStatement.Set.Add(identifier, parameter);
                        }
                        break;
				}
			}

            _selectStatement.From.Add(_table.FullyQualifiedName);
            _insertStatement.TableName = _table.FullyQualifiedName;
            _deleteStatement.TableName = _table.FullyQualifiedName;
            _updateStatement.TableName = _table.FullyQualifiedName;

            // Every primary key column, whatever its type, adds an equality condition to the
            // select, update and delete, joined with AND. For example, a two-column key gives two
            // AND-ed conditions whose parameters follow key column order.
            Index primaryKey = _table.GetPrimaryKey();
            if (primaryKey != null)
			{
                foreach (Column primaryKeyColumn in primaryKey.ColumnList)
				{
                    parameter = new Parameter(DataRecordHelper.GetDbType(primaryKeyColumn, _dataRecord));
                    ConditionEqual condition = new ConditionEqual(primaryKeyColumn.FullyQualifiedName, parameter);
                    switch (primaryKeyColumn.ColumnType)
					{
                        case ColumnTypeEnum.Key:
                            _selectStatement.Where.And(condition);
                            _updateStatement.Where.And(condition);
                            _deleteStatement.Where.And(condition);
                            break;
                        default:
                            _selectStatement.Where.And(condition);
                            _updateStatement.Where.And(condition);
                            _deleteStatement.Where.And(condition);
                            break;
					}
				}
			}
        }

        /// <summary>
        /// Builds the statement that reads the FormID column for one case. Its WHERE list decides
        /// what callers must bind: one value per field of the record's key named PRIMARY, in field
        /// order, or, when no such key exists, a single GUID string. If there is neither such a key
        /// nor a GUID column, the select gets no conditions.
        /// </summary>
        protected void CreateSelectFormIDStatements(ConnectionBase connectionBase)
        {
            _selectFormIDStatement = connectionBase.CommandBuilder.CreateSelect();
            Column blaiseFieldColumn = null;
            Column column = _table.Columns.GetFirstColumnByType(ColumnTypeEnum.FormID);

            _selectFormIDStatement.Select.Add(new Identifier(column.FullyQualifiedName));
            _selectFormIDStatement.From.Add(_table.FullyQualifiedName);

            // Compare on primary key columns
            IKey key = null;
            int keyIdx = _dataRecord.Keys.IndexOf("PRIMARY");
            if (keyIdx >= 0)
            {
                key = _dataRecord.Keys[keyIdx];
            }
            if (key != null)
            {
                foreach (IDataField blaiseField in key.Fields)
                {
                    // Each key field is mapped to its table column by the field's full name, which
                    // gives the column name and parameter type for the condition.
                    blaiseFieldColumn = _table.Columns.GetBlaiseFieldColumn(blaiseField.FullName);
                    Parameter parameter = new Parameter(DataRecordHelper.GetDbType(blaiseFieldColumn, _dataRecord));
                    ConditionEqual condition = new ConditionEqual(blaiseFieldColumn.FullyQualifiedName, parameter);
                    _selectFormIDStatement.Where.And(condition);
                }
            }
            else
            {
                blaiseFieldColumn = _table.Columns.GetFirstColumnByType(ColumnTypeEnum.GUID);
                if (blaiseFieldColumn != null)
                {
                    Parameter parameter = new Parameter(DataRecordHelper.GetDbType(blaiseFieldColumn, _dataRecord));
                    ConditionEqual condition = new ConditionEqual(blaiseFieldColumn.FullyQualifiedName, parameter);
                    _selectFormIDStatement.Where.And(condition);
                }
            }

            // The next-value statement is prepared only under sequence generation, the one case in
            // which GetFormID uses it.
            if (connectionBase.CommandBuilder.IDGenerationType == CommandBuilderBase.IDGenerationTypeEnum.Sequence)
            {
                _selectNextFormIDStatement = connectionBase.CommandBuilder.CreateSequenceNextVal();
                _selectNextFormIDStatement.ObjectName = _blaiseConnection.DataInterface.GetFirstSequenceByType(Sequence.SequenceTypeEnum.FormID).Name;
            }
        }

        internal SelectStatementBase SelectFormIDStatement
        {
            get
            {
                return _selectFormIDStatement;
            }
        }

        /// <summary>
        /// Finds the form ID for the key values and reports whether the case already exists. On a
        /// hit, formID holds the found ID and the result is Update. On a miss, a placeholder row
        /// with an empty GUID is inserted, formID is set to that row's stored ID, and the result
        /// stays Insert.
        /// </summary>
        internal BlaiseDataAdapter.UpdateKindEnum DetermineUpdateKind(Int32 dmKey, IEnumerable<IFieldData> keyFields, ref Int32 formID, ConnectionBase connectionBase)
        {
            BlaiseDataAdapter.UpdateKindEnum updateKind = BlaiseDataAdapter.UpdateKindEnum.Insert;
            formID = GetFormID(keyFields, connectionBase);
            // Existing or new object
            if (formID != -1)
            {
                updateKind = BlaiseDataAdapter.UpdateKindEnum.Update;
            }
            else
            {
                // Insert placeholder in case case in form parts (not yet committed) are being dealt with
                Update(dmKey, formID, Guid.Empty, keyFields, connectionBase);
                // This overload repeats the key lookup first, so it finds the placeholder just
                // inserted instead of inserting a second row.
                formID = GetFormID(dmKey, keyFields, connectionBase);
            }

            return updateKind;
        }

        /// <summary>
        /// Returns the case's form ID and creates the row when none matches. A hit is returned at
        /// once. On a miss the row is inserted with an empty GUID and the ID is read back by key
        /// values, so the result is the stored value whichever way it was generated. For a
        /// generation type other than the two handled, a miss returns -1.
        /// </summary>
        internal Int32 GetFormID(Int32 dmKey, IEnumerable<IFieldData> keyFields, ConnectionBase connectionBase)
        {
            Int32 formID = -1;

            formID = GetFormID(keyFields, connectionBase);
            if (formID == -1)
            {
                switch (connectionBase.CommandBuilder.IDGenerationType)
                {
                    case CommandBuilderBase.IDGenerationTypeEnum.AutoNumberColumn:
                        Update(dmKey, formID, Guid.Empty, keyFields, connectionBase);
                        formID = GetFormID(keyFields, connectionBase);
                        break;
                    case CommandBuilderBase.IDGenerationTypeEnum.Sequence:
                        // Under sequences Update draws the ID itself, so it is read back afterwards.
                        formID = Convert.ToInt32(connectionBase.ExecuteScalar(_selectNextFormIDStatement, false));
                        Update(dmKey, formID, Guid.Empty, keyFields, connectionBase);
                        formID = GetFormID(keyFields, connectionBase);
                        break;
                }
            }

            return formID;
        }

        /// <summary>
        /// Inserts a row for the GUID with no key values (pkFields is null) and then reads its form
        /// ID back by GUID. No lookup precedes the insert. Returns -1 if the read finds nothing.
        /// </summary>
        internal Int32 GetFormID(Int32 dmKey, Guid guid, ConnectionBase connectionBase)
        {
            Int32 formID = -1;

            Update(dmKey, formID, guid, null, connectionBase);
            formID = GetFormID(guid, connectionBase);

            return formID;
        }

        /// <summary>
        /// Looks up an existing form ID by key values and returns -1 when no row matches. Values
        /// are bound in enumeration order, so keyFields must follow the order of the conditions
        /// CreateSelectFormIDStatements added. Nulls become DBNull and strings are upper-cased
        /// invariantly; for example, "ab12" is compared as "AB12".
        /// </summary>
        protected Int32 GetFormID(IEnumerable<IFieldData> keyFields, ConnectionBase connectionBase)
        {
            var keyValues = new List<object>();
            foreach (IFieldData keyField in keyFields)
            {
                var value = DataRecordHelper.GetValue(keyField, null);
                if (value == null)
                {
                    keyValues.Add(DBNull.Value);
                }
                else if (value is string)
                {
                    keyValues.Add(((string)value).ToUpperInvariant());
                }
                else
                {
                    keyValues.Add(value);
                }
            }
            DataTable formIDTable = connectionBase.ExecuteDataTable(SelectFormIDStatement, keyValues, true);
            if (formIDTable.Rows.Count > 0)
            {
                // Only the first row's first column is read, and any further matches are ignored.
                return Convert.ToInt32(formIDTable.Rows[0][0]);
            }
            return -1;
        }

        /// <summary>
        /// Looks up a form ID by the GUID's string form and returns -1 if no row matches. It binds
        /// a single value, so it lines up with the lookup only when that lookup was built on the
        /// GUID column, that is, when the record has no PRIMARY key.
        /// </summary>
        internal Int32 GetFormID(Guid guid, ConnectionBase connectionBase)
        {
            var keyValues = new List<object>();
            keyValues.Add(guid.ToString());
            // Blaise GUIDs are already upper case
            DataTable formIDTable = connectionBase.ExecuteDataTable(SelectFormIDStatement, keyValues, false);
            if (formIDTable.Rows.Count > 0)
            {
                return Convert.ToInt32(formIDTable.Rows[0][0]);
            }
            return -1;
        }

        /// <summary>
        /// Draws the next value from the given sequence with a freshly built next-value statement.
        /// Returns -1 when the query yields no row.
        /// </summary>
        protected Int32 GetNewFormID(ConnectionBase connectionBase, Sequence sequence)
        {
            Int32 newFormID = -1;
            SequenceNextValStatementBase newFormIDStatement = connectionBase.CommandBuilder.CreateSequenceNextVal();
            newFormIDStatement.ObjectName = sequence.Name;
            DataTable newFormIDTable = connectionBase.ExecuteDataTable(newFormIDStatement, false);
            if (newFormIDTable.Rows.Count > 0)
            {
                newFormID = Convert.ToInt32(newFormIDTable.Rows[0][0]);
            }

            return newFormID;
        }

        /// <summary>
        /// Base-class entry point. Only dmKey, formID, guid, pkFields and the connection are passed
        /// on; the other arguments play no part for case info.
        /// </summary>
        internal override void Update(long dmKey, long formID, IEnumerable<IFieldData> pkFields, Guid guid, DateTime beginstamp, DateTime oldBeginstamp, IDataRecord dataRecord, bool useVersioning, BlaiseDataAdapter.UpdateKindEnum updateKind, ConnectionBase connectionBase)
        {
            Update(dmKey, formID, guid, pkFields, connectionBase);
        }

        /// <summary>
        /// Inserts one case-info row with values gathered in the table's column order, which must
        /// line up with the insert's value list from CreateStatements. Key takes dmKey, GUID its
        /// string form, and FormID a fresh sequence value only under sequence generation.
        /// Insertstamp takes nothing because the insert carries the sysdate keyword, and other
        /// columns take the matching key field's value or DBNull. The formID argument itself is not
        /// written.
        /// </summary>
        internal virtual void Update(long dmKey, long formID, Guid guid, IEnumerable<IFieldData> pkFields, ConnectionBase connectionBase)
        {
            Int32 columnsCount = _table.Columns.Count;
            var parameters = new List<Object>();
            Object value;

            parameters = new List<Object>(columnsCount - 1);
            foreach (Column column in _table.Columns.Values)
            {
                switch (column.ColumnType)
                {
                    case ColumnTypeEnum.Key:
                        parameters.Add(dmKey);
                        break;
                    case ColumnTypeEnum.GUID:
                        parameters.Add(guid.ToString());
                        break;
                    case ColumnTypeEnum.FormID:
                        if (connectionBase.CommandBuilder.IDGenerationType == CommandBuilderBase.IDGenerationTypeEnum.Sequence)
                        {
                            parameters.Add(GetNewFormID(connectionBase, _formIDSequence));
                        }
                        break;
                    case ColumnTypeEnum.Insertstamp:
                        break;
                    default:
                        value = DataRecordHelper.GetValue(Util.GetKeyField(column.FieldName, pkFields), null);
                        if (value == null)
                        {
                            parameters.Add(DBNull.Value);
                        }
                        else
                        {
                            parameters.Add(value);
                        }
                        break;
                }
            }

            connectionBase.ExecuteNonQuery(InsertStatement, parameters, false);
        }

        /// <summary>
        /// Adds the primary key conditions. Identifier columns restrict only the update and delete,
        /// so the select filters on the remaining key columns; every other key column restricts all
        /// three statements.
        /// </summary>
        protected override void AddPrimaryKey()
        {
            Parameter parameter = null;
            Index primaryKey = _table.GetPrimaryKey();
            if (primaryKey != null)
            {
                foreach (Column primaryKeyColumn in primaryKey.ColumnList)
                {
                    if (primaryKeyColumn.IsIdentifierColumn)
                    {
                        parameter = new Parameter(DataRecordHelper.GetDbType(primaryKeyColumn, _dataRecord));
                        ConditionEqual condition = new ConditionEqual(primaryKeyColumn.FullyQualifiedName, parameter);
                        _updateStatement.Where.And(condition);
                        _deleteStatement.Where.And(condition);
                    }
                    else
                    {
                        parameter = new Parameter(DataRecordHelper.GetDbType(primaryKeyColumn, _dataRecord));
                        ConditionEqual condition = new ConditionEqual(primaryKeyColumn.FullyQualifiedName, parameter);
                        _selectStatement.Where.And(condition);
                        _updateStatement.Where.And(condition);
                        _deleteStatement.Where.And(condition);
                    }
                }
            }
        }
        #endregion Methods
    }
}
