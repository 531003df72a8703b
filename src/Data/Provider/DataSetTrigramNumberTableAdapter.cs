/*
 * Turns one saved record into parameter lists for the trigram number table; the parameterless
 * Update is left empty. It first builds a primary key list describing the row as stored before
 * this save, using the previous begin stamp. It then walks the adapter's own record fields. For
 * each field with a value, it builds a list with one entry per table column, holding the field's
 * mapped item ID, its answer status and its value.
 */
using System;
using System.Data;
using System.Collections.Generic;

using PritaNor.Blaise.Data.DataStructure;
using PritaNor.Blaise.Data.Interface;
using PritaNor.Blaise.Data.DataValues;
using PritaNor.Blaise.Data.Shared;
using PritaNor.Blaise.Meta.Runtime;
using IDataRecord = PritaNor.Blaise.Data.DataStructure.IDataRecord;
using Convert = System.Convert;

namespace PritaNor.Blaise.Data.Provider
{
    internal class DataSetTrigramNumberTableAdapter : DataSetBaseTableAdapter
    {
        internal DataSetTrigramNumberTableAdapter(DataInterface dataInterface, Table table, DataTable dataTable)
            : base(dataInterface, table, dataTable)
        {
        }

        //DataSet can't fill this table
        internal override void Update()
        {
        }

        /// <summary>
        /// The fields to visit come from the adapter's own _dataRecord, while their values are
        /// always read from the dataRecord argument.
        /// </summary>
        internal override void Update(
            long formID,
            IEnumerable<Shared.IFieldData> pkFields,
            Guid guid,
            DateTime beginstamp,
            DateTime oldBeginstamp,
            IDataRecord dataRecord,
            bool useVersioning,
            BlaiseDataAdapter.UpdateKindEnum updateKind,
            DataRow mainDataRow)
        {
            int totalColCount = _table.Columns.Count;
            List<Object> parms = null;
            object value = null;
            bool found = false;
            PritaNor.Blaise.Data.Interface.ItemMapping itemMapping = null;

            List<Column> pkColumns = _table.GetPrimaryKey().ColumnList;
            // Capacity is one below the key column count because the ResultKey column adds no
            // value to this list.
            parms = new List<object>(pkColumns.Count - 1);

            foreach (Column col in pkColumns)
            {
                switch (col.ColumnType)
                {
                    // The key uses oldBeginstamp to match the row version saved earlier, whereas
                    // the per-field lists below use beginstamp for the new version.
                    case ColumnTypeEnum.Updatestamp:
                        parms.Add(oldBeginstamp);
                        break;
                    case ColumnTypeEnum.DocumentVersionId:
                        // Document version is fixed at -1 in both the key list and the column
                        // lists.
                        parms.Add(-1);
                        break;
                    case ColumnTypeEnum.Urn:
                        parms.Add(formID);
                        break;
                    case ColumnTypeEnum.ResultKey:
                        // continue moves to the next key column without adding anything, so this
                        // list holds no result key entry.
                        continue;
                    case ColumnTypeEnum.RuleId:
                    default:
                        // RuleId and every other key column take the value of the record field
                        // named by the column; a null value becomes DBNull.Value.
                        value = DataRecordHelper.GetValue(dataRecord.GetField(col.FieldName) as IDataField, dataRecord);
                        if (value == null)
                        {
                            parms.Add(DBNull.Value);
                        }
                        else
                        {
                            parms.Add(value);
                        }
                        break;
                }
            }

            foreach (IDataField dataField in this._dataRecord.Fields.GetDataFields())
            {
                value = DataRecordHelper.GetValue(dataField, dataRecord);
                if (value == null)
                {
                    // Fields without a value produce no column list.
                    continue;
                }
                // The mapping found under the field's full name supplies the ResultKey item ID and
                // the columns searched in the default case below.
                itemMapping = this._dataInterface.ItemMappings[dataField.FullName];
                // A fresh list for each field, filled in the order of the table's columns.
                parms = new List<object>(totalColCount);
                foreach (Column col in _table.Columns.Values)
                {
                    switch (col.ColumnType)
                    {
                        case ColumnTypeEnum.DocumentVersionId:
                            parms.Add(-1);
                            break;
                        case ColumnTypeEnum.Updatestamp:
                            parms.Add(beginstamp);
                            break;
                        case ColumnTypeEnum.Urn:
                            parms.Add(formID);
                            break;
                        case ColumnTypeEnum.ResultKey:
                            parms.Add(itemMapping.ItemID);
                            break;
                        case ColumnTypeEnum.ResponseStatus:
                            // An empty or whitespace answer status is stored as DBNull.Value; any
                            // other status goes in as its string form.
                            string answerStatus = Convert.ToString(((IDataField)dataRecord.GetField(dataField.FullName)).Value.AnswerStatus);
                            if (string.IsNullOrWhiteSpace(answerStatus))
                            {
                                parms.Add(DBNull.Value);
                            }
                            else
                            {
                                parms.Add(answerStatus);
                            }
                            break;
                        default:
                        // The first mapped column with the same column type takes the field's
                        // value. If none matches, or the value is null, DBNull.Value is added, so
                        // each column adds exactly one entry.
                        found = false;
                        foreach (Column trgColumn in itemMapping.Columns.Values)
                        {
                            if (trgColumn.ColumnType == col.ColumnType)
                            {
                                found = true;
                                value = DataRecordHelper.GetValue(dataField, dataRecord);
                                if (value == null)
                                {
                                    parms.Add(DBNull.Value);
                                    break;
                                }
                                else
                                {
                                    parms.Add(value);
                                }
                                break;
                            }
                        }
                        if (!found)
                        {
                            parms.Add(DBNull.Value);
                        }
                        break;
                    }
                }
            }
        }
    }
}
