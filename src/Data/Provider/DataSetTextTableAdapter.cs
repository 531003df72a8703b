/*
 * Table adapter for text tables whose record-level Update is empty, so saving a record writes
 * nothing to the text table through this adapter.
 */
using System;
using System.Data;
using System.Collections.Generic;

using PritaNor.Blaise.Data.DataStructure;
using PritaNor.Blaise.Data.Interface;
using PritaNor.Blaise.Meta.Runtime;
using IDataRecord = PritaNor.Blaise.Data.DataStructure.IDataRecord;

namespace PritaNor.Blaise.Data.Provider
{
    internal class DataSetTextTableAdapter : DataSetBaseTableAdapter
    {
        internal DataSetTextTableAdapter(DataInterface dataInterface, Table table, DataTable dataTable)
            : base(dataInterface, table, dataTable)
        {
        }

        /// <summary>
        /// Every argument is ignored, so a call here has no effect whatever the update kind.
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
        }
    }
}
