/*
 * Turns one cached data record into lists of column values for an in-depth table. Update first
 * builds the primary-key values that identify the row as it is stored now, using the old begin
 * stamp. It then takes one of two paths, chosen by the data interface's partition type. For shared
 * structures it builds one row per special answer field whose status is not EMPTY or RESPONSE, and
 * one row per open field that has a value. For in-depth structures it walks the data fields and
 * builds a value row when a field has a value, or a status row otherwise. Each row list follows
 * the order of _table.Columns.Values with one entry per column, and the InDepthTableColumnSelector
 * decides which typed column receives a field's value.
 */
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
    using PritaNor.Blaise.Meta.Runtime;
    using PritaNor.Blaise.Meta.Runtime.Types;
    using IDataRecord = PritaNor.Blaise.Data.DataStructure.IDataRecord;
    using Convert = System.Convert;

    /// <summary>Internal class used when opening a dataset in in-depth mode. Used for inserting, updating and deleting
    ///     data records.</summary>
    internal class DataSetInDepthTableAdapter : DataSetBaseTableAdapter
    {
        #region Fields

        /// <summary>Used for selecting the correct in-depth table used when reading/writing values.</summary>
        private InDepthTableColumnSelector _inDepthTableColumnSelector;

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="dataInterface">The <see cref="DataInterface">data interface</see> belonging to the <see
        ///     cref="IDataSet">dataset</see> that owns this table adapter.</param>
        /// <param name="table">The corresponding <see cref="Table">table</see>.</param>
        /// <param name="dataTable">The corresponding <see cref="DataSetTable">dataTable</see>.</param>
        internal DataSetInDepthTableAdapter(DataInterface dataInterface, Table table, DataTable dataTable)
            : base(dataInterface, table, dataTable)
        {
            // Created once per adapter and reused for every field, because Update only asks it to
            // map a field's data type to a column type.
            _inDepthTableColumnSelector = new InDepthTableColumnSelector();
        }

        #endregion

        #region Public methods

        /// <summary>Update the current row with the contents of it's <see cref="IDataSet">cached</see> <see
        ///     cref="IDataRecord">data record</see>.</summary>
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
            // Used as the starting capacity of each row list, since each row list gets exactly one
            // entry per table column.
            int columnsCount = _table.Columns.Count;
            List<object> columnValidatedValues = null;
            // value is scratch storage that many steps below overwrite; code that needs the
            // current field's own value reads it again rather than trusting this variable.
            object value = null;
            // Records whether a default-case column got a value, so that a column matching nothing
            // still gets exactly one DBNull.Value entry.
            bool found = false;

            // The primary-key columns identify the row as it is currently stored, which is why the
            // begin stamp added for them is the old one and not the new one.
            List<Column> primaryKeyColumns = _table.GetPrimaryKey().ColumnList;
            // The capacity is only a starting size. List<T> throws ArgumentOutOfRangeException if
            // the key has no columns, because the capacity would then be -1, so the key must have
            // at least one column.
            columnValidatedValues = new List<object>(primaryKeyColumns.Count - 1);
            foreach (Column columnPk in primaryKeyColumns)
            {
                // Inside this switch, continue moves on to the next key column after adding a
                // fixed value, while break only leaves the switch and falls through to reading the
                // value from the record. VersionId and any type not listed therefore read the
                // field named by the column. ReferenceWithinTable adds nothing, so this list can
                // be shorter than the key column list.
                switch (columnPk.ColumnType)
                {
                    case ColumnTypeEnum.BeginStamp:
                        // Uses oldBeginstamp so the key matches the row as it was stored before
                        // this update.
                        columnValidatedValues.Add(oldBeginstamp);
                        continue;
                    case ColumnTypeEnum.NodeId:
                        // NodeId is always -1 in this adapter, both here and in every row list
                        // built below.
                        columnValidatedValues.Add(-1);
                        continue;
                    case ColumnTypeEnum.FormID:
                        columnValidatedValues.Add(formID);
                        continue;
                    case ColumnTypeEnum.VersionId:
                        break;
                    case ColumnTypeEnum.ReferenceWithinTable: // field id
                        continue;
                }
                // The column's FieldName is looked up in the passed record, and a null result is
                // stored as DBNull.Value so the entry is a proper database null.
                value = DataRecordHelper.GetValue(dataRecord.GetField(columnPk.FieldName) as IDataField, dataRecord);

                if (value == null)
                {
                    columnValidatedValues.Add(DBNull.Value);
                }
                else
                {
                    columnValidatedValues.Add(value);
                }
            }

            // Any partition type other than InDepth takes the shared-structure path, where only
            // special answer fields and open fields produce rows. InDepth walks the record's data
            // fields instead.
            if (_dataInterface.DataPartitionType != DataPartitionTypeEnum.InDepth)
            {
                #region Forms  and In-depth stored with shared structure

                // SpecialAnswerFieldNames is a semicolon-separated list; a null or empty string
                // skips the whole special answer pass.
                if (!string.IsNullOrEmpty(_table.SpecialAnswerFieldNames))
                {
                    foreach (string specialAnswerFieldName in _table.SpecialAnswerFieldNames.Split(new[] { ';' }))
                    {
                        // Reads the status of each named field, not its value, and a null status
                        // produces no row.
                        value = DataRecordHelper.GetStatus(specialAnswerFieldName, dataRecord);

                        if (value != null)
                        {
                            // The comparison below ignores case, so for example "response" or
                            // "Empty" is skipped, while any other status text starts a new row.
                            string status = Convert.ToString(value);

                            // we exclude EMPTY and RESPONSE statuses
                            if (string.Compare(status, "EMPTY", true) != 0 && string.Compare(status, "RESPONSE", true) != 0)
                            {
                                // The special fields have values
                                columnValidatedValues = new List<object>(columnsCount);

                                // Builds one entry per table column, in column order. Every case
                                // below adds exactly one value, which keeps the list aligned with
                                // the columns.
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
                                            // The row refers to the special answer field through
                                            // that field's ID in the passed record.
                                            columnValidatedValues.Add(dataRecord.GetField(specialAnswerFieldName).ID);
                                            break;
                                        case ColumnTypeEnum.DatamodelVersion:
                                            // The status text is the data this row carries, and it
                                            // goes into the DatamodelVersion column.
                                            columnValidatedValues.Add(status);
                                            break;
                                        default:
                                            // Key columns repeat the record's key values so the
                                            // row belongs to the same form. Every other column
                                            // gets DBNull.Value because a status row carries no
                                            // field data.
                                            if (columnInTable.IsPrimaryKeyColumn)
                                            {
                                                value = DataRecordHelper.GetValue(dataRecord.GetField(columnInTable.FieldName) as IDataField, dataRecord);
                                                if (value == null)
                                                {
                                                    columnValidatedValues.Add(DBNull.Value);
                                                }
                                                else
                                                {
                                                    columnValidatedValues.Add(value);
                                                }
                                            }
                                            else
                                            {
                                                columnValidatedValues.Add(DBNull.Value);
                                            }
                                            break;
                                    }
                                    /// Next column
                                }
                            }
                        }
                    }
                }

                // Instances don't have normal open fields so we provide adequate values for known columns in instances
                if (!string.IsNullOrEmpty(_table.OpenFieldNames))
                {
                    // OpenFieldNames is semicolon-separated like the special answer list, and each
                    // entry is a field path.
                    foreach (string openFieldPath in _table.OpenFieldNames.Split(new[] { ';' }))
                    {
                        // A null value means the open field is empty, so no row is built for it. A
                        // non-null value stays in value until the TextData column is reached.
                        value = DataRecordHelper.GetValue(openFieldPath, dataRecord);
                        if (value != null)
                        {
                            columnValidatedValues = new List<object>(columnsCount);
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
                                        // The row refers to the open field by that field's ID.
                                        columnValidatedValues.Add(dataRecord.GetField(openFieldPath).ID);
                                        break;
                                    case ColumnTypeEnum.DatamodelVersion:
                                        // Open-field rows carry no status, so this column stays
                                        // empty.
                                        columnValidatedValues.Add(DBNull.Value);
                                        break;
                                    default: // ie ColumnTypeEnum.Unknown
                                        if (columnInTable.IsPrimaryKeyColumn)
                                        {
                                            // A separate local is used here so that value still
                                            // holds the open field's text when the TextData column
                                            // is reached. Writing the key value into value would
                                            // put it into the TextData column instead.
                                            object localValue = DataRecordHelper.GetValue(dataRecord.GetField(columnInTable.FieldName) as IDataField, dataRecord);
                                            if (localValue == null)
                                            {
                                                columnValidatedValues.Add(DBNull.Value);
                                            }
                                            else
                                            {
                                                columnValidatedValues.Add(localValue);
                                            }
                                        }
                                        else if (columnInTable.ColumnType == ColumnTypeEnum.TextData)
                                        {
                                            // The open field's text goes only into the TextData
                                            // column; every other non-key column gets
                                            // DBNull.Value.
                                            columnValidatedValues.Add(value);
                                        }
                                        else
                                        {
                                            columnValidatedValues.Add(DBNull.Value);
                                        }
                                        break;
                                }
                                /// Next column
                            }
                        }
                    }
                    return;
                }
                #endregion Forms  and In-depth stored with shared structure
            }
            else
            {
                #region In-depth stored with in-depth structure

                /* Go through all fields in the datarecord's collections and handle the ones which respond to a field definition 
                 * with field kind Field*/
                foreach (IDataField field in _dataRecord.Fields.GetDataFields())
                {
                    /* get the fields definition from the datarecord fields*/
                    if (((IField)field).Definition.FieldKind == FieldKind.DataField)
                    {
                        /* Take the value and verify the special values are NOT set*/
                        value = DataRecordHelper.GetValue(field, dataRecord);
                        // A field with a value gets a data row. A field without a value may still
                        // get a status row in the else branch.
                        if (value != null)
                        {
                            // This switch is initialized on each cycle
                            ColumnTypeEnum dataColumnType = _inDepthTableColumnSelector.GetDataColumnType(((IFieldData)field).Value.DataType);
                            /* When the data type is a potentially large string we need to inspect
                             * the meta type further to detect if this string type has a maximum length. */
                            if (dataColumnType == ColumnTypeEnum.StringData
                                && ((IField)field).Definition.TypeName.TypeStructure == TypeStructure.String)
                            {
                                // A string type with no MaxLength is moved from StringData to
                                // TextData. For example, a string type with MaxLength 20 keeps
                                // StringData and its value goes to the StringData column, while a
                                // string with no maximum goes to the TextData column. The lookup
                                // expects the definition's type to resolve to IStringType, since
                                // the TypeStructure check above is String.
                                int? localLength = (((IMetaEntityItem)((IField)field).Definition).MetaEntity.GetType(((IField)field).Definition.TypeName) as IStringType).MaxLength;
                                if (localLength == null)
                                {
                                    dataColumnType = ColumnTypeEnum.TextData;
                                }
                            }
                            // A new list is started for each field, so each field's row values are
                            // kept separate.
                            columnValidatedValues = new List<object>(columnsCount);
                            // Go through all the columns in the table and determine what to do value wise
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
                                    // The reference inside the table is inserted for fields and instances
                                    case ColumnTypeEnum.ReferenceWithinTable:
                                        // Both data rows and status rows refer to the field by its
                                        // own ID.
                                        columnValidatedValues.Add(((IField)field).ID);
                                        break;
                                    case ColumnTypeEnum.DatamodelVersion:
                                        // In a data row, the DatamodelVersion column holds the
                                        // field's status, read through GetStatus with _dataRecord.
                                        // A null status, or EMPTY or RESPONSE in any letter case,
                                        // becomes DBNull.Value.
                                        object localValue = DataRecordHelper.GetStatus(((IFieldData)field).Value, ((IRouteItem)field).FullName, _dataRecord, true);
                                        if (localValue != null)
                                        {
                                            string status = Convert.ToString(localValue);

                                            // We exclude EMPTY and RESPONSE status values
                                            if (string.Compare(status, "EMPTY", true) == 0 || string.Compare(status, "RESPONSE", true) == 0)
                                            {
                                                columnValidatedValues.Add(DBNull.Value);
                                            }
                                            else
                                            {
                                                columnValidatedValues.Add(status);
                                            }
                                        }
                                        else
                                        {
                                            columnValidatedValues.Add(DBNull.Value);
                                        }
                                        break;
                                    default:
                                        found = false;

                                        // Key columns are filled from the passed record before the
                                        // type match is tried, so a key column never receives the
                                        // field's value even when its type equals dataColumnType.
                                        if (columnInTable.IsPrimaryKeyColumn)
                                        {
                                            found = true;

                                            value = DataRecordHelper.GetValue(dataRecord.GetField(columnInTable.FieldName) as IDataField, dataRecord);
                                            if (value == null)
                                            {
                                                columnValidatedValues.Add(DBNull.Value);
                                            }
                                            else
                                            {
                                                columnValidatedValues.Add(value);
                                            }
                                        }// So this is not a prime key column
                                        else if (columnInTable.ColumnType == dataColumnType)
                                        {
                                            found = true;

                                            // value is read again because an earlier key column in
                                            // this same column loop may have overwritten it in the
                                            // key-column branch above.
                                            value = DataRecordHelper.GetValue(field, dataRecord);
                                            if (value == null)
                                            {
                                                columnValidatedValues.Add(DBNull.Value);
                                                // This break leaves the switch, not the column loop.
                                                // found is already true, so no second DBNull.Value
                                                // is added for this column.
                                                break;
                                            }
                                            columnValidatedValues.Add(value);
                                        }
                                        // Columns that are neither key columns nor of the field's
                                        // data column type get DBNull.Value, so the value appears
                                        // only in columns of that one type. For example, a
                                        // TextData field leaves any StringData column empty.
                                        if (found == false)
                                        {
                                            columnValidatedValues.Add(DBNull.Value);
                                        }
                                        break;
                                }
                                /// Next column
                            }
                        }
                        else
                        {
                            // A field without a value is still recorded when its status is
                            // something other than EMPTY or RESPONSE, compared ignoring case.
                            // Otherwise the field produces no row.
                            object statusObj = DataRecordHelper.GetStatus(((IFieldData)field).Value, ((IRouteItem)field).FullName, _dataRecord, true);
                            if (statusObj != null)
                            {
                                string status = Convert.ToString(statusObj);
                                if (string.Compare(status, "EMPTY", true) != 0 && string.Compare(status, "RESPONSE", true) != 0)
                                {
                                    columnValidatedValues = new List<object>(columnsCount);
                                    /* Go through all the column definition collected from all the tables gathered for this dataset and based
                                     * on column type make a logical match. */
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
                                                columnValidatedValues.Add(((IField)field).ID);
                                                break;
                                            case ColumnTypeEnum.DatamodelVersion:
                                                // The status text is the only non-key data in this
                                                // row.
                                                columnValidatedValues.Add(status);
                                                break;
                                            default:
                                                if (columnInTable.IsPrimaryKeyColumn)
                                                {
                                                    value = DataRecordHelper.GetValue(dataRecord.GetField(columnInTable.FieldName) as IDataField, dataRecord);

                                                    if (value == null)
                                                    {
                                                        columnValidatedValues.Add(DBNull.Value);
                                                    }
                                                    else
                                                    {
                                                        columnValidatedValues.Add(value);
                                                    }
                                                }// So this is not a prime key column
                                                else
                                                {
                                                    // Non-key columns stay empty here because the field
                                                    // has no value to store.
                                                    columnValidatedValues.Add(DBNull.Value);

                                                }
                                                break;
                                        }
                                        /// Next column
                                    }
                                    /// Next value
                                }
                            }
                        }
                    }
                }// all fields inspected.

                #endregion In-depth stored with in-depth structure
            }
        }
        #endregion Public methods

        #region Client helper methods

        private Column GetDataColumnForDataType(PritaNor.Blaise.Meta.ValueTypes.DataType dataType)
        {
            return null;
        }
        #endregion
    }
}
