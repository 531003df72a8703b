using System;
using System.Collections.Generic;
using System.Data;
using PritaNor.Blaise.Data.Interface;
using PritaNor.Blaise.Data.DataStructure;
using PritaNor.Blaise.Data.Common;
using PritaNor.Blaise.Data.Shared;
using IDataRecord = PritaNor.Blaise.Data.DataStructure.IDataRecord;

namespace PritaNor.Blaise.Data.Provider
{
    /// <summary>
    /// This class is a helper class to fill in-depth accessors for Blaise data, do updates to databases etc.
    /// The DataSetCaseInfoTableAdapter is responsible for translating a DataRow in a Data Table into a Blaise Case Info item.
    /// It does not exist in the LDI because the offsets for each column in the table are always constant which
    /// reults in a simpler structure.
    /// </summary>
    internal class DataSetCaseInfoTableAdapter : DataSetBaseTableAdapter
    {   
        #region constructors
       
        /// <summary>
        /// Argument checks are done by the base constructor.
        /// </summary>
        internal DataSetCaseInfoTableAdapter(DataInterface dataInterface, Table table, DataTable dataTable)
            : base(dataInterface, table, dataTable)
        {
        }

        #endregion

        #region internal methods

        /// <summary>
        /// A formID other than -1 means the case already exists, so Update is returned; -1 means
        /// Insert, and the case-info cells are built before returning.
        /// </summary>
        internal BlaiseDataAdapter.UpdateKindEnum DetermineUpdateKind(int dmKey, IEnumerable<IFieldData> keyFields, ref long formID)
        {
            BlaiseDataAdapter.UpdateKindEnum updateKind = BlaiseDataAdapter.UpdateKindEnum.Insert;
            if (formID != -1)
            {
                updateKind = BlaiseDataAdapter.UpdateKindEnum.Update;
            }
            else
            {
                // Called with an empty Guid, so the Guid column receives the all-zero Guid text.
                Update(formID, Guid.Empty, keyFields);
            }
            return updateKind;
        }

        internal int GetFormID(IEnumerable<IFieldData> keyFields)
        {
            return -1;
        }

        /// <summary>
        /// Builds cells for the given Guid, then takes the form id from the key-field overload.
        /// </summary>
        internal int GetFormID(Guid guid)
        {
            int formID = -1;
            Update(formID, guid, null);
            formID = GetFormID((IEnumerable<IFieldData>)null);
            return formID;
        }

        internal override void Update(long formID, IEnumerable<IFieldData> pkFields, Guid guid, DateTime beginstamp, DateTime oldBeginstamp, IDataRecord dataRecord,
         bool useVersioning, BlaiseDataAdapter.UpdateKindEnum updateKind, DataRow mainDataRow)
        {
            Update(formID, guid, pkFields);
        }

        /// <summary>
        /// Builds one cell per column, in column order, for a case-info row; formID and the result
        /// list are not used further here.
        /// </summary>
        internal virtual void Update(long formID, Guid guid, IEnumerable<IFieldData> pkFields)
        {
            int colCount = _table.Columns.Count;
            List<object> autoIncrementCells = null;
            object dataValue = null;

            // Capacity is one less than the column count because the Formid column gets no cell.
            autoIncrementCells = new List<object>(colCount - 1);

            foreach (Column column in _table.Columns.Values)
            {
                switch (column.ColumnType)
                {
                    case ColumnTypeEnum.Revision:
                        // Revision is a marker value that tells the store to use the database form
                        // id instead of a supplied one.
                        autoIncrementCells.Add(ResourceValues.CDM_USE_DBFORMID);
                        break;
                    case ColumnTypeEnum.GUID:
                        autoIncrementCells.Add(guid.ToString());
                        break;
                    case ColumnTypeEnum.FormID:
                        // Formid is left out because it is assigned by the database for case info.
                        break;
                    default:
                        // Values come from the passed key fields; a missing value becomes DBNull
                        // so the cell count stays aligned with the columns.
                        dataValue = DataRecordHelper.GetValue(Common.Util.GetKeyField(column.FieldName, pkFields), null);
                        if (dataValue == null)
                        {
                            autoIncrementCells.Add(DBNull.Value);
                        }
                        else
                        {
                            autoIncrementCells.Add(dataValue);
                        }
                        break;
                }
            }
        }
        #endregion

    }
}
