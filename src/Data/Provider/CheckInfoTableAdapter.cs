/*
 * Rewrites the check results stored for one record. Update first deletes the record's existing
 * rows, matched on its primary key values with the old begin stamp, then inserts one row per check
 * that has a value, stamped with the new begin stamp. AddPrimaryKey keeps the Rule, AutomaticValue
 * and AnswerMissing columns out of the delete's conditions, so a single delete removes the rows of
 * all the record's checks. Update skips the same three column types when it builds the delete
 * parameters, which keeps the two in step.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Data;

using PritaNor.Blaise.Data.Interface;
using PritaNor.Blaise.Data.DataStructure;
using PritaNor.Blaise.Data.DAL;
using PritaNor.Blaise.Data.Shared;

using IDataRecord = PritaNor.Blaise.Data.DataStructure.IDataRecord;
using Convert = System.Convert;
using Parameter = PritaNor.Blaise.Data.DAL.Parameter;

#endregion Using Directives

namespace PritaNor.Blaise.Data.Provider
{
    internal class CheckInfoTableAdapter : BaseTableAdapter
    {
        #region Constructors
        internal CheckInfoTableAdapter(BlaiseConnection blaiseConnection, Table table, ConnectionBase connectionBase) : base(blaiseConnection,table, connectionBase)
		{
        }

        #endregion Constructors
        #region Methods
        /// <summary>
        /// Delete parameters follow the primary key column order and skip exactly the column types
        /// that AddPrimaryKey keeps out of the delete conditions. Other key columns take the
        /// record's field value, or DBNull when it is null.
        /// </summary>
        internal override void Update(long dmKey, long formID, IEnumerable<IFieldData> pkFields, Guid guid, DateTime beginstamp, DateTime oldBeginstamp, IDataRecord dataRecord, bool useVersioning, BlaiseDataAdapter.UpdateKindEnum updateKind, ConnectionBase connectionBase)
        {
            Int32 columnsCount = _table.Columns.Count;
            List<Object> parameters = null;
            Object value;

            var primaryKey = _table.GetPrimaryKey();
            parameters = new List<Object>(primaryKey.ColumnList.Count - 1);
            foreach (Column column in primaryKey.ColumnList)
			{
                switch (column.ColumnType)
				{
                    case ColumnTypeEnum.BeginStamp:
                        // The delete matches rows written under the previous begin stamp, while
                        // the rows inserted below get the new one.
                        parameters.Add(oldBeginstamp);
                        break;
                    case ColumnTypeEnum.Key:
                        parameters.Add(dmKey);
                        break;
                    case ColumnTypeEnum.Identifier:
                        parameters.Add(formID);
                        break;
                    case ColumnTypeEnum.Rule:
                        break;
                    case ColumnTypeEnum.AutomaticValue:
                        break;
                    case ColumnTypeEnum.AnswerMissing:
                        break;
                    default:
                        value = DataRecordHelper.GetValue((IFieldData)(dataRecord.GetField(column.FieldName) as IDataField), dataRecord);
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

            connectionBase.ExecuteNonQuery(DeleteStatement, parameters, false);

            // Checks whose Value is null are skipped, so they leave no row behind after the
            // delete.
            foreach (IBaseCheck check in dataRecord.Checks.GetBaseChecks())
            {
                if (check.Value != null)
                {
                    parameters = new List<Object>();
                    // Values follow the table's column order. Check values are stored as integers:
                    // IsSuppressed true becomes 1 and false becomes 0, and Kind becomes its enum
                    // number.
                    foreach (Column column in _table.Columns.Values)
                    {
                        switch (column.ColumnType)
                        {
                            case ColumnTypeEnum.Key:
                                parameters.Add(dmKey);
                                break;
                            case ColumnTypeEnum.BeginStamp:
                                parameters.Add(beginstamp);
                                break;
                            case ColumnTypeEnum.Identifier:
                                parameters.Add(formID);
                                break;
                            case ColumnTypeEnum.Rule:
                                parameters.Add(check.ID);
                                break;
                            case ColumnTypeEnum.AutomaticValue:
                                parameters.Add(Convert.ToInt32(check.Value.Kind));
                                break;
                            case ColumnTypeEnum.AnswerMissing:
                                parameters.Add(Convert.ToInt32(check.Value.Value));
                                break;
                            case ColumnTypeEnum.IsSuppressed:
                                parameters.Add(Convert.ToInt32(check.Value.IsSuppressed));
                                break;
                            default:
                                // Other columns get a value only when they belong to the primary
                                // key; non-key columns outside the listed types add no parameter.
                                if (column.IsPrimaryKeyColumn)
                                {
                                    value = DataRecordHelper.GetValue((IFieldData)(dataRecord.GetField(column.FieldName) as IDataField), dataRecord);
                                    if (value == null)
                                    {
                                        parameters.Add(DBNull.Value);
                                    }
                                    else
                                    {
                                        parameters.Add(value);
                                    }
                                }
                                break;
                        }
                    }

                    connectionBase.ExecuteNonQuery(InsertStatement, parameters, false);
                }
            }
        }

        /// <summary>
        /// Every key column restricts the select and update. Rule, AutomaticValue and AnswerMissing
        /// are kept out of the delete so that it spans all checks of the record.
        /// </summary>
        protected override void AddPrimaryKey()
        {
            Parameter parameter = null;
            Index primaryKey = _table.GetPrimaryKey();
            if (primaryKey != null)
            {
                foreach (Column primaryKeyColumn in primaryKey.ColumnList)
                {
                    parameter = new Parameter(DataRecordHelper.GetDbType(primaryKeyColumn, _dataRecord));
                    ConditionEqual condition = new ConditionEqual(primaryKeyColumn.FullyQualifiedName, parameter);
                    _selectStatement.Where.And(condition);
                    _updateStatement.Where.And(condition);
                    if (primaryKeyColumn.ColumnType != ColumnTypeEnum.Rule
                        && primaryKeyColumn.ColumnType != ColumnTypeEnum.AutomaticValue
                        && primaryKeyColumn.ColumnType != ColumnTypeEnum.AnswerMissing)
                    {
                        _deleteStatement.Where.And(condition);
                    }
                }
            }
        }
        #endregion Methods
    }
}
