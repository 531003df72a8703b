using DataSetTable = System.Data.DataTable;

namespace PritaNor.Blaise.Data.Provider
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;

    using PritaNor.Blaise.Data.Common;
    using PritaNor.Blaise.Data.Common.Pooling;
    using PritaNor.Blaise.Data.DataStructure;
    using PritaNor.Blaise.Data.DataValues;
    using PritaNor.Blaise.Data.Interface;
    using PritaNor.Blaise.Data.Shared;
    using PritaNor.Blaise.Meta.Runtime;
    using PritaNor.Blaise.Meta.Runtime.Types;

    using DateTime = System.DateTime;
    using IDataRecord = PritaNor.Blaise.Data.DataStructure.IDataRecord;
    using Convert = System.Convert;

    /// <summary>Internal class used when opening a dataset in rapid mode (only high-levels). Used for inserting, updating
    ///     and deleting rapid data records in the lowest level tables.</summary>
    internal class DataSetIDInfoTableAdapter : DataSetBaseTableAdapter
    {
        #region Constructor

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="dataInterface">The <see cref="PritaNor.Blaise.Data.Interface.DataInterface">data interface</see> belonging to
        /// the <see cref="IDataSet">dataset</see> that owns this table adapter.</param>
        /// <param name="table">The corresponding data interface <see cref="PritaNor.Blaise.Data.Interface.Table">table</see>,.</param>
        /// <param name="dataTable">The corresponding <see cref="DataSetTable">dataTable</see>.</param>
        internal DataSetIDInfoTableAdapter(DataInterface dataInterface, Table table, DataTable dataTable)
            : base(dataInterface, table, dataTable) {}

        #endregion

        /// <summary>Update the current row with the contents of it's <see cref="IDataSet">cached</see>
        ///     <see cref="IDataRecord">data record</see>.</summary>
        internal override void Update()
        {
            // Method intentionally left empty.
        }
        /// <summary>
        /// Builds one row of values per field that has a value: the primary-key values first, then
        /// for each such field a full column list for the lowest level table.
        /// </summary>
        internal override void Update(
            long formID,
            IEnumerable<IFieldData> pkFields,
            Guid guid,
            DateTime beginstamp,
            DateTime oldBeginstamp,
            IDataRecord dataRecord,
            bool useVersioning,
            BlaiseDataAdapter.UpdateKindEnum updateKind,
            DataRow mainDataRow)
        {
            int columnsCount = _table.Columns.Count;
            List<object> columnValidatedValues = null;
            object value = null;
            bool found = false;
            ItemMapping nextLowerMap = null;

            // The key values are gathered in primary-key column order. Begintime takes the old
            // stamp, because the key names the row as it was stored before this update.
            List<Column> primaryKeyColumns = _table.GetPrimaryKey().ColumnList;
            // The capacity is one less than the key column count, because the ReferenceWithinTable
            // column adds no value here.
            columnValidatedValues = new List<object>(primaryKeyColumns.Count - 1);
            foreach (Column columnPk in primaryKeyColumns)
            {
                switch (columnPk.ColumnType)
                {
                    case ColumnTypeEnum.BeginStamp:
                        columnValidatedValues.Add(oldBeginstamp);
                        continue;
                    case ColumnTypeEnum.NodeId:
                        // NodeId is always -1 in these rows.
                        columnValidatedValues.Add(-1);
                        continue;
                    case ColumnTypeEnum.FormID:
                        columnValidatedValues.Add(formID);
                        continue;
                    case ColumnTypeEnum.VersionId:
                        break;
                    // The field id is not known while building the key, so this column is skipped
                    // rather than filled with DBNull.
                    case ColumnTypeEnum.ReferenceWithinTable: // field id
                        continue;
                }
                // Only VersionId and key columns with other types reach this point. Their value is
                // read from the record field of the same name.
                value =
                    DataRecordHelper.GetValue(
                        dataRecord.GetField(columnPk.FieldName) as IDataField,
                        dataRecord);

                // A missing value is stored as DBNull.Value, because a DataRow does not accept
                // null.
                if (value == null)
                {
                    columnValidatedValues.Add(DBNull.Value);
                }
                else
                {
                    columnValidatedValues.Add(value);
                }
            }


            {
                /* Process all real fields and the invariant values needed */
                foreach (IDataField field in _dataRecord.Fields.GetDataFields())
                {
                    /* take the value and verify the special values are NOT set*/
                    value = DataRecordHelper.GetValue(field, dataRecord);
                    // Fields without a value get no row.
                    if (value != null)
                    {
                        // The field's item mapping gives the item id and the columns to match. An
                        // indexer lookup on a name with no mapping may throw before any row is
                        // built.
                        nextLowerMap = _dataInterface.ItemMappings[field.FullName];

                        // A new list is made per field, so every field's row has one entry per
                        // table column, in table column order.
                        columnValidatedValues = new List<object>(columnsCount);

                        /* Go through all the column definition collected from all the tables gathered for this dataset and based
                        on column type make a logical match. The column definition for the cells are found in the only fields of 
                        the second level there is. */

                        foreach (Column columnInTable in _table.Columns.Values)
                        {
                            switch (columnInTable.ColumnType)
                            {
                                case ColumnTypeEnum.NodeId:
                                    columnValidatedValues.Add(-1);
                                    break;
                                case ColumnTypeEnum.BeginStamp:
                                    columnValidatedValues.Add(beginstamp);
                                    break;
                                case ColumnTypeEnum.FormID:
                                    columnValidatedValues.Add(formID);
                                    break;
                                case ColumnTypeEnum.ReferenceWithinTable:
                                    // Each field is named by its mapped item id, not by the
                                    // field's own ID.
                                    columnValidatedValues.Add(nextLowerMap.ItemID);
                                    break;
                                case ColumnTypeEnum.DatamodelVersion:
                                    // AnswerStatus values used as text source
                                    string status = Convert.ToString(((ICoreDataValue)((IFieldData)field).Value).AnswerStatus);
                                    // A blank status is stored as DBNull rather than as an empty
                                    // string.
                                    if (String.IsNullOrWhiteSpace(status) == true)
                                    {
                                        columnValidatedValues.Add(DBNull.Value);
                                    }
                                    else
                                    {
                                        columnValidatedValues.Add(status);
                                    }
                                    break;
                                default: // ie ColumnTypeEnum.Unknown
                                    found = false;
                                    // A column is filled only when the mapping has a column of the
                                    // same type. Otherwise it is DBNull, so every column still
                                    // gets exactly one entry.
                                    foreach (Column mappingColumn in nextLowerMap.Columns.Values)
                                    {
                                        if (mappingColumn.ColumnType == columnInTable.ColumnType)
                                        {
                                            found = true;
                                            value = DataRecordHelper.GetValue(
                                                field,
                                                dataRecord);
                                            if (value == null)
                                            {
                                                columnValidatedValues.Add(DBNull.Value);
                                                break;
                                            }
                                            columnValidatedValues.Add(value);
                                            break;
                                        }
                                    }
                                    if (!found)
                                    {
                                        columnValidatedValues.Add(DBNull.Value);
                                    }
                                    break;
                            }
                            /// Next column
                        }
                        /// Next value
                    }
                    /// Next field
                }
            }
        }
    }
}
