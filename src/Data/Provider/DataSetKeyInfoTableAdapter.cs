using DataSetTable = System.Data.DataTable;
namespace PritaNor.Blaise.Data.Provider
{
    using System;
    using System.Collections.Generic;
    using System.Data;

    using PritaNor.Blaise.Data.Common;
    using PritaNor.Blaise.Data.DataStructure;
    using PritaNor.Blaise.Data.Interface;
    using PritaNor.Blaise.Data.Shared;
    using IDataRecord = PritaNor.Blaise.Data.DataStructure.IDataRecord;

    /// <summary>Internal class used when opening a dataset in rapid mode (only high-levels). Used for inserting, updating
    ///     and deleting rapid data records in the highest level tables.</summary>
    internal class DataSetKeyInfoTableAdapter : DataSetBaseTableAdapter
    {
        #region Fields

        /// <summary>To reduce the amount of pressue on the garbage collector we create a dictionary of keys we
        ///     encounter and reuse them. This is an optimization.</summary>
        Dictionary<string, List<IDataField>> _keys = new Dictionary<string, List<IDataField>>(StringComparer.OrdinalIgnoreCase);

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="dataInterface">The <see cref="DataInterface">data interface</see> belonging to the <see
        ///     cref="IDataSet">dataset</see> that owns this table adapter.</param>
        /// <param name="table">The corresponding <see cref="Table">table</see>.</param>
        /// <param name="dataTable">The corresponding <see cref="DataSetTable">dataTable</see>.</param>
        internal DataSetKeyInfoTableAdapter(DataInterface dataInterface, Table table, DataTable dataTable)
            : base(dataInterface, table, dataTable) {}

        #endregion

        #region Public methods

        /// <summary>Update the current row with the contents of it's <see cref="IDataSet">cached</see>
        ///     <see cref="IDataRecord">data record</see>.</summary>
        /// <param name="formID">Usually -1. But in case of a not 'updated' Blaise Runtime record(meta changes) we need a 
        ///     unique form ID to write the record.</param>
        /// <param name="pkFields">map [fieldName, value], value maybe null</param>
        /// <param name="guid"></param>
        /// <param name="beginstamp">New timestamp - meaning the form's data is stored at this point in time </param>
        /// <param name="oldBeginstamp">Old timestamp - form's data was stored at this point in time </param>
        /// <param name="dataRecord"></param>
        /// <param name="useVersioning"></param>
        /// <param name="updateKind"></param>
        /// <param name="mainDataRow">Not null when processing a join - pass the main table's datarow
        ///         <see cref="IDataSet">cached</see>.</param>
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
            // Builds one row per key of the record, plus a "PRIMARY" row when the record has no
            // key of that name.
            int columnsCount = _table.Columns.Count;
            List<object> columnValidatedValues = null;
            object value = null;

            /* To define the primary key if needed*/
            if (dataRecord.Keys.IndexOf("PRIMARY") == -1)
            {
                columnValidatedValues = new List<object>(columnsCount);

                foreach (Column column in _table.Columns.Values)
                {
                    switch (column.ColumnType)
                    {
                        case ColumnTypeEnum.NodeId:
                            columnValidatedValues.Add(-1);
                            break;
                        case ColumnTypeEnum.BeginStamp:
                            columnValidatedValues.Add(beginstamp);
                            break;
                        case ColumnTypeEnum.KeyName:
                            columnValidatedValues.Add("PRIMARY");
                            break;
                        case ColumnTypeEnum.ReferenceSpecial:
                            value = DataRecordHelper.GetValue(dataRecord.GetField(column.FieldName) as IDataField, dataRecord);
                            if (value == null)
                            {
                                columnValidatedValues.Add(DBNull.Value);
                            }
                            else if (value is string)
                            {
                                // String key values are upper-cased with the invariant culture, so
                                // lookups do not depend on letter case or on the device locale.
                                columnValidatedValues.Add(((string)value).ToUpperInvariant());
                            }
                            else
                            {
                                columnValidatedValues.Add(value);
                            }
                            break;
                        case ColumnTypeEnum.FormID:
                            value = formID;
                            columnValidatedValues.Add(value);
                            break;
                        default:
                            value = DataRecordHelper.GetValue(dataRecord.GetField(column.FieldName) as IDataField, dataRecord);
                            if (value == null)
                            {
                                columnValidatedValues.Add(DBNull.Value);
                            }
                            else if (value is string)
                            {
                                columnValidatedValues.Add(((string)value).ToUpperInvariant());
                            }
                            else
                            {
                                columnValidatedValues.Add(value);
                            }
                            break;
                    }
                    /// Next column
                }
            }

            /* Process all keys in the dataset */
            /* If this section has a specific primary key defintion/mapping it will be written as a key here */
            if (updateKind == BlaiseDataAdapter.UpdateKindEnum.Insert | useVersioning)
            {
                foreach (IKey key in dataRecord.Keys)
                {
                    columnValidatedValues = new List<object>(columnsCount);
                    foreach (Column column in _table.Columns.Values)
                    {
                        switch (column.ColumnType)
                        {
                            case ColumnTypeEnum.NodeId:
                                columnValidatedValues.Add(-1);
                                break;
                            case ColumnTypeEnum.BeginStamp:
                                columnValidatedValues.Add(beginstamp);
                                break;
                            case ColumnTypeEnum.KeyName:
                                // The key name is upper-cased with the current culture here,
                                // unlike the invariant upper-casing of the values.
                                columnValidatedValues.Add(key.Name.ToUpper());
                                break;
                            case ColumnTypeEnum.ReferenceSpecial:
                                value = DataRecordHelper.GetValue(dataRecord.GetField(column.FieldName) as IDataField, dataRecord);
                                if (value == null)
                                {
                                    columnValidatedValues.Add(DBNull.Value);
                                }
                                else if (value is string)
                                {
                                    columnValidatedValues.Add(((string)value).ToUpperInvariant());
                                }
                                else
                                {
                                    columnValidatedValues.Add(value);
                                }
                                break;
                            case ColumnTypeEnum.FormID:
                                columnValidatedValues.Add(formID);
                                break;
                            default:
                                value = DataRecordHelper.GetValue(dataRecord.GetField(column.FieldName) as IDataField, dataRecord);
                                if (value == null)
                                {
                                    columnValidatedValues.Add(DBNull.Value);
                                }
                                else if (value is string)
                                {
                                    columnValidatedValues.Add(((string)value).ToUpperInvariant());
                                }
                                else
                                {
                                    columnValidatedValues.Add(value);
                                }
                                break;
                        }
                        /// Next column
                    }
                    /// Next key in dataRecord
                }
            }
            else
            {
                // A plain update builds the new column values first and then appends the
                // primary-key values that find the old row. The old row is found by oldBeginstamp
                // and by the key name as given.
                foreach (IKey key in dataRecord.Keys)
                {
                    // The capacity is one more than the column count. The list actually grows to
                    // the column count plus the number of primary-key columns.
                    columnValidatedValues = new List<object>(columnsCount + 1);

                    /* Primary keys don't get a new set of key values, but those of other tables might get one*/
                    foreach (Column column in _table.Columns.Values)
                    {
                        switch (column.ColumnType)
                        {
                            case ColumnTypeEnum.BeginStamp:
                                columnValidatedValues.Add(beginstamp);
                                break;
                            case ColumnTypeEnum.ReferenceSpecial:
                                // The key value comes from the key itself and not from a field,
                                // and it is not upper-cased.
                                columnValidatedValues.Add(DataRecordHelper.GetKeyValue(key));
                                break;
                            default:
                                value = DataRecordHelper.GetValue(dataRecord.GetField(column.FieldName) as IDataField, dataRecord);
                                if (value == null)
                                {
                                    columnValidatedValues.Add(DBNull.Value);
                                }
                                else
                                {
                                    columnValidatedValues.Add(value);
                                }
                                break;
                        }
                        /// Next column
                    }
                    foreach (Column columnPk in _table.GetPrimaryKey().ColumnList)
                    {
                        switch (columnPk.ColumnType)
                        {
                            case ColumnTypeEnum.NodeId:
                                columnValidatedValues.Add(-1);
                                break;
                            case ColumnTypeEnum.BeginStamp:
                                columnValidatedValues.Add(oldBeginstamp);
                                break;
                            case ColumnTypeEnum.FormID:
                                columnValidatedValues.Add(formID);
                                break;
                            case ColumnTypeEnum.KeyName:
                                columnValidatedValues.Add(key.Name);
                                break;
                            default:
                                value = DataRecordHelper.GetValue(dataRecord.GetField(columnPk.FieldName) as IDataField, dataRecord);
                                if (value == null)
                                {
                                    columnValidatedValues.Add(DBNull.Value);
                                }
                                else
                                {
                                    columnValidatedValues.Add(value);
                                }
                                break;
                        }
                    }
                    /// Next key I dataRecord
                }
            }
        }
        #endregion Public methods
    }
}
