/*
 * Maintains trigram index rows: text is uppercased, padded with one space on each side and cut
 * into every three-character window. TrigramSearchTableAdapter keeps the distinct trigrams of a
 * search argument per GUID and replaces them inside one transaction. TrigramTableAdapter adds a
 * delete-by-DMKey statement to the base statements. On Update it deletes a record's old trigram
 * rows by key, then writes one numbered row per window of the value of the data model's trigram
 * key that matches the table.
 */
using System;
using System.Collections.Generic;
using System.Data;
using PritaNor.Blaise.Data.DataStructure;
using PritaNor.Blaise.Data.Interface;
using PritaNor.Blaise.Data.DAL;
using PritaNor.Blaise.Data.Shared;
using IDataRecord = PritaNor.Blaise.Data.DataStructure.IDataRecord;
using Convert = System.Convert;
using Parameter = PritaNor.Blaise.Data.DAL.Parameter;

namespace PritaNor.Blaise.Data.Provider
{
    #region internal class: TrigramSearchTableAdapter

    /// <summary>
    /// Represents the connection and commands used to retrieve and save data.
    /// </summary>
    internal class TrigramSearchTableAdapter : BaseTableAdapter
    {
        internal TrigramSearchTableAdapter(
            BlaiseConnection blaiseConnection,
            Interface.Table table,
            ConnectionBase connectionBase)
            : base(blaiseConnection, table, connectionBase)
        {
        }

        /// <summary>
        /// Make sure everything in the PK is specified correctly
        /// </summary>
        protected override void AddPrimaryKey()
        {
            Parameter parameter = null;
            // The key is the first IDCOL column alone, used for select, update and delete, with
            // the parameter type taken from the column type only.
            Column column = _table.Columns.GetFirstColumnByType(ColumnTypeEnum.IDCOL);
            parameter = new Parameter(DataRecordHelper.GetDbType(column.ColumnType));
            ConditionEqual condition = new ConditionEqual(column.FullyQualifiedName, parameter);
            _selectStatement.Where.And(condition);
            _updateStatement.Where.And(condition);
            _deleteStatement.Where.And(condition);
        }

        /// <summary>
        /// Removes every trigram row stored for one GUID, passed in its string form, the same form
        /// Update writes into the IDCOL column.
        /// </summary>
        internal void Delete(Guid guid, ConnectionBase connectionBase)
        {
            List<object> prmValue = new List<object>();
            prmValue.Add(guid.ToString());
            connectionBase.ExecuteNonQuery(DeleteStatement, prmValue, false);
        }

        internal void Update(Guid guid, String searchArgument, ConnectionBase connectionBase)
        {
            // A null or blank search argument changes nothing: the method returns before the
            // delete, so rows stored earlier for this GUID stay.
            if (!String.IsNullOrWhiteSpace(searchArgument))
            {
                var upperSearchArg = searchArgument.ToUpperInvariant();
                // Padding with spaces gives the first and last letters their own trigrams; "ab"
                // becomes " AB " and yields " AB" and "AB ".
                var searchArg = string.Format(" {0} ", upperSearchArg);
                try
                {
                    // The delete and the inserts share one transaction, so the old trigrams are
                    // replaced as a whole or not at all.
                    connectionBase.BeginTransaction();
                    Delete(guid, connectionBase);
                    List<object> prmValue = new List<object>();
                    int columnCount = _table.Columns.Count;
                    var trigramList = new List<string>();
                    // The bound Length - 2 gives one window per starting position. For " AAAA "
                    // (length 6) the windows are " AA", "AAA", "AAA" and "AA ", and the repeated
                    // "AAA" is inserted only once.
                    for (var i = 0; i < searchArg.Length - 2; i++)
                    {
                        string trigram = searchArg.Substring(i, 3);
                        // trigramList remembers each trigram already stored for this argument, so
                        // no duplicate row is inserted for the same GUID.
                        if (!trigramList.Contains(trigram))
                        {
                            trigramList.Add(trigram);
                            prmValue = new List<object>();
                            // Only the IDCOL and Trigram columns receive values, in table column
                            // order; other column types add nothing to the list.
                            foreach (Column column in _table.Columns.Values)
                            {
                                switch (column.ColumnType)
                                {
                                    case ColumnTypeEnum.IDCOL:
                                        prmValue.Add(guid.ToString());
                                        break;
                                    case ColumnTypeEnum.Trigram:
                                        prmValue.Add(trigram);
                                        break;
                                }
                            } // column
                            connectionBase.ExecuteNonQuery(InsertStatement, prmValue, false);
                        }
                    }
                    connectionBase.CommitTransaction();
                }
                catch
                {
                    // Any failure rolls back the delete and the inserts together. The exception is
                    // not rethrown, so the caller returns normally.
                    connectionBase.RollbackTransaction();
                }
            }
        }

        /// <summary>
        /// Not supported, use Update(Guid guid, String searchArgument, ConnectionBase connectionBase) instead
        /// </summary>
        /// <exception cref="System.NotSupportedException"></exception>
        internal override void Update(long dmKey, ConnectionBase connectionBase)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Not supported, use Update(Guid guid, String searchArgument, ConnectionBase connectionBase) instead
        /// </summary>
        /// <exception cref="System.NotSupportedException"></exception>
        internal override void Update(long dmKey, long formID, IEnumerable<IFieldData> pkFields, Guid guid, DateTime beginstamp, DateTime oldBeginstamp, IDataRecord dataRecord, Boolean useVersioning, BlaiseDataAdapter.UpdateKindEnum updateKind, ConnectionBase connectionBase)
        {
            throw new NotSupportedException();
        }
    }

    #endregion internal class: TrigramSearchTableAdapter

    #region internal class: TrigramTableAdapter

    /// <summary>
    /// Represents the connection and commands used to retrieve and save data.
    /// </summary>
    internal class TrigramTableAdapter : BaseTableAdapter
    {
        /// <summary>
        /// A second delete that filters on DMKey alone, built next to the base statements.
        /// </summary>
        private DeleteStatementBase _deleteIndexValuesStatement;

        internal TrigramTableAdapter(
            BlaiseConnection blaiseConnection,
            Interface.Table table,
            ConnectionBase connectionBase)
            : base(blaiseConnection, table, connectionBase)
        {
        }

        protected override void CreateStatements(ConnectionBase connectionBase)
        {
            // The base statements are created first. The extra delete then targets the same table
            // with DMKey equal to a parameter; when the table has no DMKey column, no condition is
            // added.
            base.CreateStatements(connectionBase);
            _deleteIndexValuesStatement = connectionBase.CommandBuilder.CreateDelete();
            _deleteIndexValuesStatement.TableName = _table.FullyQualifiedName;
            Parameter parameter = null;
            ConditionEqual condition = null;
            Column column = _table.Columns.GetFirstColumnByType(ColumnTypeEnum.DMKey);
            if (column != null)
            {
                parameter = new Parameter(DataRecordHelper.GetDbType(column.ColumnType));
                condition = new ConditionEqual(column.FullyQualifiedName, parameter);
                _deleteIndexValuesStatement.Where.And(condition);
            }
        }

        /// <summary>
        /// Returns the DMKey delete built in CreateStatements; it is null until that method has
        /// run.
        /// </summary>
        internal DeleteStatementBase DeleteIndexValuesStatement
        {
            get { return _deleteIndexValuesStatement; }
        }

        /// <summary>
        /// Make sure everything in the PK is specified correctly
        /// </summary>
        protected override void AddPrimaryKey()
        {
            Parameter parameter = null;
            Index index = _table.GetPrimaryKey();
            // Primary key:
            // DMKEY, BEGINSTAMP, NR, TRIGRAM
            if (index != null)
            {
                // Every key column gets one equality condition, which is added to both the select
                // and update statements.
                foreach (Column column in index.ColumnList)
                {
                    parameter = new Parameter(DataRecordHelper.GetDbType(column, _dataRecord));
                    ConditionEqual condition = new ConditionEqual(column.FullyQualifiedName, parameter);
                    _selectStatement.Where.And(condition);
                    _updateStatement.Where.And(condition);
                    // The trigram number and trigram text are left out of the delete condition so one
                    // delete removes every trigram row of a key for a form.
                    if (column.ColumnType != ColumnTypeEnum.TrigramNumber
                        && column.ColumnType != ColumnTypeEnum.Trigram)
                    {
                        _deleteStatement.Where.And(condition);
                    }
                }
            }
        }

        internal override void Update(long dmKey, long formID, IEnumerable<IFieldData> pkFields, Guid guid, DateTime beginstamp, DateTime oldBeginstamp, IDataRecord dataRecord, bool useVersioning, BlaiseDataAdapter.UpdateKindEnum updateKind, ConnectionBase connectionBase)
        {
            int columnCount = _table.Columns.Count;
            List<object> prmValue = null;
            object value = null;
            List<Column> pkColumns = _table.GetPrimaryKey().ColumnList;
            prmValue = new List<object>(pkColumns.Count - 1);
            // The delete removes the old version's rows, keyed by oldBeginstamp, and the inserts
            // below write the new version's rows under beginstamp.
            foreach (Column column in pkColumns)
            {
                switch (column.ColumnType)
                {
                    case ColumnTypeEnum.BeginStamp:
                        prmValue.Add(oldBeginstamp);
                        break;
                    case ColumnTypeEnum.DMKey:
                        prmValue.Add(dmKey);
                        break;
                    case ColumnTypeEnum.FormID:
                        prmValue.Add(formID);
                        break;
                    // No parameter is added for the trigram number or trigram text, matching the
                    // delete condition built without them.
                    case ColumnTypeEnum.TrigramNumber:
                    case ColumnTypeEnum.Trigram:
                        // No Value required!
                        continue;
                    default:
                        value = DataRecordHelper.GetValue(dataRecord.GetField(column.FieldName) as IDataField, dataRecord);
                        if (value == null)
                        {
                            prmValue.Add(DBNull.Value);
                        }
                        else
                        {
                            prmValue.Add(value);
                        }
                        break;
                }
            }
            // Old rows are removed before the key is examined, so if no key matches or its value
            // is blank, the record ends with no trigram rows.
            connectionBase.ExecuteNonQuery(DeleteStatement, prmValue, false);
            // Now add the records
            foreach (Meta.Runtime.IKeyDefinition keydef in _blaiseConnection.DataModel.Keys)
            {
                // The table serves the data model key of kind Trigram whose name equals the
                // table's BlaiseObjectName, ignoring case. Only the first such key is processed,
                // because of the break after its rows.
                if (keydef.Kind == Meta.Runtime.KeyKind.Trigram
                    && string.Compare(keydef.Name, _table.BlaiseObjectName, true) == 0)
                {
                    value = null;
                    System.Text.StringBuilder keyValue = new System.Text.StringBuilder();
                    foreach (Meta.Runtime.Expressions.INameExpression nameNode in keydef.Fields)
                    {
                        string fieldName = nameNode.ToString();
                        // The key's field values are joined as text with no separator, and a null
                        // value contributes an empty string.
                        keyValue.Append(Convert.ToString(DataRecordHelper.GetValue(dataRecord.GetField(fieldName) as IDataField, dataRecord)));
                    }
                    // A blank joined value writes nothing and leaves the key loop.
                    if (string.IsNullOrWhiteSpace(keyValue.ToString()))
                    {
                        break;
                    }
                    var upperKeyValue = keyValue.ToString().ToUpperInvariant();
                    var searchArg = string.Format(" {0} ", upperKeyValue);
                    // Unlike the search table, every window is inserted, repeats included, and
                    // numbered from 1. For "ab", the padded " AB " gives rows (1, " AB") and (2,
                    // "AB ").
                    for (var pos = 0; pos < searchArg.Length - 2; pos++)
                    {
                        prmValue = new List<object>();
                        foreach (Column column in _table.Columns.Values)
                        {
                            switch (column.ColumnType)
                            {
                                case ColumnTypeEnum.DMKey:
                                    prmValue.Add(dmKey);
                                    break;
                                case ColumnTypeEnum.BeginStamp:
                                    prmValue.Add(beginstamp);
                                    break;
                                case ColumnTypeEnum.FormID:
                                    prmValue.Add(formID);
                                    break;
                                case ColumnTypeEnum.TrigramNumber:
                                    prmValue.Add(pos + 1);
                                    break;
                                case ColumnTypeEnum.Trigram:
                                    prmValue.Add(searchArg.Substring(pos, 3));
                                    break;
                                default:
                                    // Any other column, such as a key column, takes the value of
                                    // the field that the column names in dataRecord, written as
                                    // DBNull when null.
                                    value = DataRecordHelper.GetValue(dataRecord.GetField(column.FieldName) as IDataField, dataRecord);
                                    if (value == null)
                                    {
                                        prmValue.Add(DBNull.Value);
                                    }
                                    else
                                    {
                                        prmValue.Add(value);
                                    }
                                    break;
                            }
                        }
                        connectionBase.ExecuteNonQuery(InsertStatement, prmValue, false);
                    }
                    break;
                }
            }
        }
    }

    #endregion internal class: TrigramTableAdapter
}
