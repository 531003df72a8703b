/*
 * Builds cell lists for the field-property table of one case, one list per field that has
 * something worth storing. Update first gathers key cells from the primary-key columns, then
 * branches on the partition type of the data interface. Outside the Data partition, it takes field
 * names from the table's semicolon-separated special-answer and open-field lists and reads
 * statuses and values from the record parameter. In the Data partition, it walks every data field
 * of the cached _dataRecord. There _inDepthTableColumnSelector puts each field's value into the
 * column whose type matches its data type.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using PritaNor.Blaise.Data.Interface;
using PritaNor.Blaise.Data.DataStructure;
using PritaNor.Blaise.Data.Common;
using PritaNor.Blaise.Data.Shared;
using PritaNor.Blaise.Meta.Runtime;
using IDataRecord = PritaNor.Blaise.Data.DataStructure.IDataRecord;
using Convert = System.Convert;

namespace PritaNor.Blaise.Data.Provider
{
    /// <summary>
    /// This class is a helper class to fill in-depth accessors for Blaise data, do updates to databases etc.
    /// The DataSetFieldPropertyTableAdapter is responsible for translating a DataRow in a Data Table into a Blaise Field / NamePropertyValue item.
    /// It receives its data from a Blaise IFieldPropertyData and it does not exist in the LDI because the offsets 
    /// for each column in the table are always constant which results in a simpler structure.
    /// </summary>
    internal class DataSetFieldPropertyTableAdapter : DataSetBaseTableAdapter
    {
        #region class variables

        /// <summary>
        /// Maps a field's data type to the column type that receives its value; only the
        /// Data-partition branch of Update uses it.
        /// </summary>
        InDepthTableColumnSelector _inDepthTableColumnSelector = null;
        #endregion

        #region constructors

        internal DataSetFieldPropertyTableAdapter(DataInterface dataInterface, Table table, DataTable dataTable)
            : base(dataInterface,table,dataTable)
        {
            // Created once per adapter and reused by every Update call.
            this._inDepthTableColumnSelector = new InDepthTableColumnSelector();
        }

        #endregion

        #region internal methods

        /// <summary>
        /// Key-field values always come from the dataRecord parameter, while the Data-partition
        /// branch iterates the fields of the cached _dataRecord, which must be set before the call.
        /// </summary>
        internal override void Update(long formID, IEnumerable<IFieldData> pkFields, Guid guid, DateTime beginstamp, DateTime oldBeginstamp, IDataRecord dataRecord,
         bool useVersioning, BlaiseDataAdapter.UpdateKindEnum updateKind, DataRow mainDataRow)
        {   
            int colCount = _table.Columns.Count;
            List<object> propertyCells = null;
            object dataValue = null;
            bool colIsSet=false;
            List<Column> primaryKeys = _table.GetPrimaryKey().ColumnList;
            // The capacity is one less than the key column count because the RouteItem key column
            // gets no cell in the loop below.
            propertyCells = new List<object>(primaryKeys.Count-1);

            foreach (Column pkColumn in primaryKeys)
            {
                switch (pkColumn.ColumnType)
                {
                    case ColumnTypeEnum.TimeStamp:
                        // Key cells use oldBeginstamp; every per-field list below uses beginstamp
                        // instead.
                        propertyCells.Add(oldBeginstamp);
                        break;
                    case ColumnTypeEnum.Revision:
                        // A fixed resource value is stored instead of a revision number, here and
                        // in every per-field list.
                        propertyCells.Add(ResourceValues.CDM_USE_DBFORMID);
                        break;
                    case ColumnTypeEnum.FormID:
                        propertyCells.Add(formID);
                        break;
                    // Each list below fills RouteItem with a field name, so the shared key cells
                    // leave it out.
                    case ColumnTypeEnum.RouteItem:
                        break;
                    default:
                        dataValue = DataRecordHelper.GetValue(dataRecord.GetField(pkColumn.FieldName) as IDataField, dataRecord);
                        // A missing key value becomes DBNull.Value, the ADO.NET form of a database
                        // NULL, here and in the same pattern below.
                        if (dataValue == null)
                        {
                            propertyCells.Add(DBNull.Value);
                        }
                        else
                        {
                            propertyCells.Add(dataValue);
                        }
                        break;
                }
            }

            // Partitions other than Data take their field names from the table definition; the
            // Data partition enumerates the record's own fields.
            if (_dataInterface.DataPartitionType != DataPartitionTypeEnum.Data)
            {
                if (!string.IsNullOrEmpty(_table.SpecialAnswerFieldNames))
                {
                    // Names are split on ';' with no trimming, so "A;B;" yields "A", "B" and an
                    // empty name, and the empty name is still passed to GetStatus.
                    foreach (string fieldName in _table.SpecialAnswerFieldNames.Split(';'))
                    {
                        // Reads the field's status by name; a null status builds no list.
                        dataValue = DataRecordHelper.GetStatus(fieldName, dataRecord);
                        if (dataValue != null)
                        {
                            string specialValue = Convert.ToString(dataValue);
                            // Both comparisons ignore letter case; a status equal to the EMPTY or
                            // RESPONSE resource value builds no list, so only other special
                            // answers are stored.
                            if (string.Compare(specialValue, ResourceValues.CDM_PROPERTY_VALUE_EMPTY, true) != 0 && string.Compare(specialValue, ResourceValues.CDM_PROPERTY_VALUE_RESPONSE, true) != 0)
                            {   
                                // Each qualifying field gets a new list sized to the column count,
                                // replacing the previous one.
                                propertyCells = new List<object>(colCount);

                                // Cells are added in the table's column order, and every case
                                // below adds exactly one cell, so the list length equals colCount.
                                foreach (Column column in _table.Columns.Values)
                                {
                                    switch (column.ColumnType)
                                    {
                                        case ColumnTypeEnum.Revision:
                                            propertyCells.Add(ResourceValues.CDM_USE_DBFORMID);
                                            break;
                                        case ColumnTypeEnum.TimeStamp:
                                            propertyCells.Add(beginstamp);
                                            break;
                                        case ColumnTypeEnum.FormID:
                                            propertyCells.Add(formID);
                                            break;
                                        case ColumnTypeEnum.RouteItem:
                                            // RouteItem holds the name taken from the
                                            // special-answer list.
                                            propertyCells.Add(fieldName);
                                            break;
                                        case ColumnTypeEnum.SpecialAnswer:
                                            // The status text that passed the test above goes into
                                            // the SpecialAnswer column.
                                            propertyCells.Add(specialValue);
                                            break;
                                        default:
                                            // Key columns get the record's value for that field;
                                            // any other column gets DBNull.Value, keeping one cell
                                            // per column.
                                            if (column.IsPrimaryKeyColumn)
                                            {
                                                dataValue = DataRecordHelper.GetValue(dataRecord.GetField(column.FieldName) as IDataField, dataRecord);
                                                if (dataValue == null)
                                                {
                                                    propertyCells.Add(DBNull.Value);
                                                }
                                                else
                                                {
                                                    propertyCells.Add(dataValue);
                                                }
                                            }
                                            else
                                            {
                                                propertyCells.Add(DBNull.Value);
                                            }
                                            break;
                                    }
                                }
                            }
                        }
                    }
                }
                // Open fields are handled after special answers, so a field named in both lists
                // can build two lists.
                if (!string.IsNullOrEmpty(_table.OpenFieldNames))
                {
                    foreach (string fieldName in _table.OpenFieldNames.Split(';'))
                    {
                        // The value is read by name rather than through GetField, and only open
                        // fields with a non-null value build a list.
                        dataValue = DataRecordHelper.GetValue(fieldName, dataRecord);
                        if (dataValue != null)
                        {
                            propertyCells = new List<object>(colCount);

                            foreach (Column column in _table.Columns.Values)
                            {
                                switch (column.ColumnType)
                                {
                                    case ColumnTypeEnum.Revision:
                                        propertyCells.Add(ResourceValues.CDM_USE_DBFORMID);
                                        break;
                                    case ColumnTypeEnum.TimeStamp:
                                        propertyCells.Add(beginstamp);
                                        break;
                                    case ColumnTypeEnum.FormID:
                                        propertyCells.Add(formID);
                                        break;
                                    case ColumnTypeEnum.RouteItem:
                                        // RouteItem holds the open field's name from the list.
                                        propertyCells.Add(fieldName);
                                        break;
                                    case ColumnTypeEnum.SpecialAnswer:
                                        // Open-field lists carry no special answer.
                                        propertyCells.Add(DBNull.Value);
                                        break;
                                    default:
                                        if (column.IsPrimaryKeyColumn)
                                        {
                                            dataValue = DataRecordHelper.GetValue(dataRecord.GetField(column.FieldName) as IDataField, dataRecord);
                                            if (dataValue == null)
                                            {
                                                propertyCells.Add(DBNull.Value);
                                            }
                                            else
                                            {
                                                propertyCells.Add(dataValue);
                                            }
                                        }
                                        else if (column.ColumnType==ColumnTypeEnum.OpenFieldContent)
                                        {
                                            // The open-field value is read again, because key
                                            // columns may have overwritten dataValue.
                                            propertyCells.Add(DataRecordHelper.GetValue(fieldName, dataRecord));
                                        }
                                        else
                                        {
                                            // Columns that are neither key nor OpenFieldContent
                                            // get DBNull.Value.
                                            propertyCells.Add(DBNull.Value);
                                        }
                                        break;
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // Each data field of the cached _dataRecord is considered once; key values for
                // every list still come from the dataRecord parameter.
                foreach (IDataField field in _dataRecord.Fields.GetDataFields())
                {
                    // Fields of any other FieldKind are skipped.
                    if (field.Definition.FieldKind == FieldKind.DataField)
                    {
                        dataValue = DataRecordHelper.GetValue(field, dataRecord);
                        // A field with a value always gets a list; a field without one gets a list
                        // only for a special-answer status, in the else branch.
                        if (dataValue != null)
                        {   
                            // Computed once per field; in the column loop only the column of this
                            // type receives the value. For example, if the selector returns the
                            // type of column C for a field holding 42, C gets 42 and every other
                            // non-key column without a fixed case gets DBNull.Value.
                            ColumnTypeEnum openColumnType = _inDepthTableColumnSelector.GetDataColumnType(field.Value.DataType);

                            propertyCells = new List<object>(colCount);

                            foreach (Column column in _table.Columns.Values)
                            {
                                switch (column.ColumnType)
                                {
                                    case ColumnTypeEnum.Revision:
                                        propertyCells.Add(ResourceValues.CDM_USE_DBFORMID);
                                        break;
                                    case ColumnTypeEnum.TimeStamp:
                                        propertyCells.Add(beginstamp);
                                        break;
                                    case ColumnTypeEnum.FormID:
                                        propertyCells.Add(formID);
                                        break;
                                    case ColumnTypeEnum.RouteItem:
                                        // RouteItem holds the field's full name.
                                        propertyCells.Add(field.FullName);
                                        break;
                                    case ColumnTypeEnum.SpecialAnswer:
                                        // For a field with a value, the status is still read so a
                                        // special answer can sit beside the value.
                                        dataValue = DataRecordHelper.GetStatus(field.Value, field.FullName, _dataRecord,true);
                                        if (dataValue != null)
                                        {
                                            string specialValue = Convert.ToString(dataValue);
                                            // The test is inverted here: EMPTY or RESPONSE, in any
                                            // letter case, becomes DBNull.Value, and any other
                                            // status text is stored.
                                            if (string.Compare(specialValue, ResourceValues.CDM_PROPERTY_VALUE_EMPTY, true) == 0 || string.Compare(specialValue, ResourceValues.CDM_PROPERTY_VALUE_RESPONSE, true) == 0)
                                            {
                                                propertyCells.Add(DBNull.Value);
                                            }
                                            else
                                            {
                                                propertyCells.Add(specialValue);
                                            }
                                        }
                                        else
                                        {
                                            propertyCells.Add(DBNull.Value);
                                        }
                                        break;
                                    default:
                                        // Reset per column; it records whether the key case or the
                                        // value case filled this column, so exactly one cell is
                                        // added.
                                        colIsSet=false;
                                        // Key columns are tested first, so a key column whose type
                                        // also equals openColumnType receives the key value, not
                                        // the field value.
                                        if (column.IsPrimaryKeyColumn)
                                        {
                                            colIsSet = true;
                                            dataValue = DataRecordHelper.GetValue(dataRecord.GetField(column.FieldName) as IDataField, dataRecord);
                                            if (dataValue == null)
                                            {
                                                propertyCells.Add(DBNull.Value);
                                            }
                                            else
                                            {
                                                propertyCells.Add(dataValue);
                                            }
                                        }
                                        else if (column.ColumnType==openColumnType)
                                        {
                                            colIsSet=true;
                                            // The field value is read again because key lookups
                                            // above may have overwritten dataValue.
                                            dataValue = DataRecordHelper.GetValue(field, dataRecord);
                                            if (dataValue == null)
                                            {
                                                propertyCells.Add(DBNull.Value);
                                            }
                                            else
                                            {
                                                propertyCells.Add(dataValue);
                                            }
                                        }
                                        if (!colIsSet)
                                        {
                                            // Any column left unfilled gets DBNull.Value, keeping
                                            // the list length equal to colCount.
                                            propertyCells.Add(DBNull.Value);
                                        }
                                        break;
                                }
                            }
                            // Skips the status-only branch, which is for fields without a value.
                            continue;
                        }
                        else
                        {
                            // A field without a value gets a list only when its status is a
                            // special answer other than EMPTY or RESPONSE, compared ignoring case;
                            // that status fills the SpecialAnswer column.
                            dataValue = DataRecordHelper.GetStatus(field.Value, field.FullName, _dataRecord,true);
                            if (dataValue != null)
                            {
                                string specialValue = Convert.ToString(dataValue);
                                if (string.Compare(specialValue, ResourceValues.CDM_PROPERTY_VALUE_EMPTY, true) != 0 && string.Compare(specialValue, ResourceValues.CDM_PROPERTY_VALUE_RESPONSE, true) != 0)
                                {
                                    // Same layout as the special-answer lists outside the Data
                                    // partition, with the field's full name as RouteItem.
                                    propertyCells = new List<object>(colCount);

                                    foreach (Column column in _table.Columns.Values)
                                    {
                                        switch (column.ColumnType)
                                        {
                                            case ColumnTypeEnum.Revision:
                                                propertyCells.Add(ResourceValues.CDM_USE_DBFORMID);
                                                break;
                                            case ColumnTypeEnum.TimeStamp:
                                                propertyCells.Add(beginstamp);
                                                break;
                                            case ColumnTypeEnum.FormID:
                                                propertyCells.Add(formID);
                                                break;
                                            case ColumnTypeEnum.RouteItem:
                                                propertyCells.Add(field.FullName);
                                                break;
                                            case ColumnTypeEnum.SpecialAnswer:
                                                propertyCells.Add(specialValue);
                                                break;
                                            default:
                                                if (column.IsPrimaryKeyColumn)
                                                {
                                                    dataValue = DataRecordHelper.GetValue(dataRecord.GetField(column.FieldName) as IDataField, dataRecord);
                                                    if (dataValue == null)
                                                    {
                                                        propertyCells.Add(DBNull.Value);
                                                    }
                                                    else
                                                    {
                                                        propertyCells.Add(dataValue);
                                                    }
                                                }
                                                else
                                                {
                                                    // Non-key columns, including every value column, get
                                                    // DBNull.Value because the field has no value.
                                                    propertyCells.Add(DBNull.Value);
                                                }
                                                break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        #endregion

        #region private methods

        /// <summary>
        /// Returns null for every data type; Update picks the value column through
        /// _inDepthTableColumnSelector instead.
        /// </summary>
        private Column GetDataColumnForDataType(PritaNor.Blaise.Meta.ValueTypes.DataType dataType)
        {
            return null;
        }
        #endregion
   }
}
