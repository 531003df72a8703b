/*
 * Builds cell lists for the check-info table of one case. Update first collects key cells from the
 * primary-key columns, using the previous timestamp, the revision marker, the form id and key
 * values read from the record parameter. It then walks the checks of the cached _dataRecord field.
 * For each check that has a value, it builds one list in table column order using the new
 * timestamp.
 */
using System;
using System.Collections.Generic;
using System.Data;
using PritaNor.Blaise.Data.Interface;
using PritaNor.Blaise.Data.DataStructure;
using PritaNor.Blaise.Data.Shared;
using PritaNor.Blaise.Data.Common;
using IDataRecord = PritaNor.Blaise.Data.DataStructure.IDataRecord;
using Convert = System.Convert;

namespace PritaNor.Blaise.Data.Provider
{
    /// <summary>
    /// This class is a helper class to fill in-depth accessors for Blaise data, do updates to databases etc.
    /// The DataSetCheckInfoTableAdapter is responsible for translating a DataRow in a Data Table into a Blaise Check item.
    /// It receives its data from a Blaise IMultiplePropertyCheckData and it does not exist in the LDI because the offsets 
    /// for each column in the table are always constant which results in a simpler structure.
    /// </summary>
    internal class DataSetCheckInfoTableAdapter : DataSetBaseTableAdapter
    {
        #region constructors

        internal DataSetCheckInfoTableAdapter(DataInterface dataInterface, Table table, DataTable dataTable)
            : base(dataInterface, table, dataTable)
        {
        }

        #endregion

        #region internal methods

        /// <summary>
        /// The dataRecord parameter supplies key-field values, while the checks come from the
        /// _dataRecord field, which must be set before the call.
        /// </summary>
        internal override void Update(long formID, IEnumerable<IFieldData> pkFields, Guid guid, DateTime beginstamp, DateTime oldBeginstamp, IDataRecord dataRecord,
        bool useVersioning, BlaiseDataAdapter.UpdateKindEnum updateKind, DataRow mainDataRow)
        {
            int colCount = _table.Columns.Count;
            List<object> checkCells = null;
            object dataValue = null;
            List<Column> primaryKeys = _table.GetPrimaryKey().ColumnList;
            // The capacity subtracts the three key column types skipped below; a primary key with
            // fewer than three columns makes it negative and the List constructor throws
            // ArgumentOutOfRangeException.
            checkCells = new List<object>(primaryKeys.Count - 3);

            foreach (Column pkColumn in primaryKeys)
            {
                switch (pkColumn.ColumnType)
                {
                    case ColumnTypeEnum.TimeStamp:
                        // Key cells carry oldBeginstamp, while the per-check lists below carry
                        // beginstamp.
                        checkCells.Add(oldBeginstamp);
                        break;
                    case ColumnTypeEnum.Revision:
                        // A fixed resource value is stored rather than a revision number.
                        checkCells.Add(ResourceValues.CDM_USE_DBFORMID);
                        break;
                    case ColumnTypeEnum.FormID:
                        checkCells.Add(formID);
                        break;
                    // CheckName, CheckKind and FieldType vary per check, so they get no key cell
                    // here; each per-check list fills them.
                    case ColumnTypeEnum.CheckName:
                        break;
                    case ColumnTypeEnum.CheckKind:
                        break;
                    case ColumnTypeEnum.FieldType:
                        break;
                    default:
                        // Other key columns are read from the record by field name; a missing
                        // value becomes DBNull.Value so the cell maps to a database NULL.
                        dataValue = DataRecordHelper.GetValue(dataRecord.GetField(pkColumn.FieldName) as IDataField, dataRecord);
                        if (dataValue == null)
                        {
                            checkCells.Add(DBNull.Value);
                        }
                        else
                        {
                            checkCells.Add(dataValue);
                        }
                        break;
                }
            }
            foreach (IBaseCheck check in _dataRecord.Checks.GetBaseChecks())
            {
                // Checks whose Value is null produce no list, so a case without such checks leaves
                // only the key cells.
                if (check.Value != null)
                {
                    // A fresh list is made for each check, replacing the key-cell list rather than
                    // extending it.
                    checkCells = new List<object>(colCount);

                    foreach (Column column in _table.Columns.Values)
                    {
                        switch (column.ColumnType)
                        {
                            case ColumnTypeEnum.Revision:
                                checkCells.Add(ResourceValues.CDM_USE_DBFORMID);
                                break;
                            case ColumnTypeEnum.TimeStamp:
                                checkCells.Add(beginstamp);
                                break;
                            case ColumnTypeEnum.FormID:
                                checkCells.Add(formID);
                                break;
                            case ColumnTypeEnum.CheckName:
                                checkCells.Add(check.FullName);
                                break;
                            case ColumnTypeEnum.CheckKind:
                                // The check kind and, below, the check value are stored as
                                // integers through Convert.ToInt32.
                                checkCells.Add(Convert.ToInt32(check.Value.Kind));
                                break;
                            case ColumnTypeEnum.FieldType:
                                checkCells.Add(Convert.ToInt32(check.Value.Value));
                                break;
                            case ColumnTypeEnum.IsSuppressed:
                                // IsSuppressed is stored as an integer too; for a bool,
                                // Convert.ToInt32 gives 1 for true and 0 for false.
                                checkCells.Add(Convert.ToInt32(check.Value.IsSuppressed));
                                break;
                            default:
                                // Only key columns get a value here; a non-key column of any other
                                // type gets no cell, so one such column makes the list colCount
                                // minus one long.
                                if (column.IsPrimaryKeyColumn)
                                {
                                    dataValue = DataRecordHelper.GetValue(dataRecord.GetField(column.FieldName) as IDataField, dataRecord);
                                    if (dataValue == null)
                                    {
                                        checkCells.Add(DBNull.Value);
                                    }
                                    else
                                    {
                                        checkCells.Add(dataValue);
                                    }
                                }
                                break;
                        }
                    }
                }
            }
        }

        #endregion
    }
}
