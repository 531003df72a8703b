/*
 * Splits a search argument into overlapping three-character pieces and builds, for each piece, a
 * parameter list pairing it with a GUID. Delete builds a list holding only the GUID. Both
 * inherited Update overloads throw NotSupportedException, so only the GUID-based methods apply to
 * this table.
 */
using System;
using System.Data;
using System.Collections.Generic;

using PritaNor.Blaise.Data.DataStructure;
using PritaNor.Blaise.Data.Interface;
using PritaNor.Blaise.Data.Shared;
using PritaNor.Blaise.Meta.Runtime;
using IDataRecord = PritaNor.Blaise.Data.DataStructure.IDataRecord;

namespace PritaNor.Blaise.Data.Provider
{
    internal class DataSetTrigramSearchTableAdapter : DataSetBaseTableAdapter
    {
        internal DataSetTrigramSearchTableAdapter(DataInterface dataInterface, Table table, DataTable dataTable)
            : base(dataInterface, table, dataTable)
        {
        }

        internal void Delete(Guid guid)
        {
            List<object> parms = new List<object>();
            
            parms.Add(guid.ToString());
        }

        internal void Update(Guid guid, string searchArgument)
        {
            // Null, empty or whitespace arguments produce nothing.
            if (!String.IsNullOrWhiteSpace(searchArgument))
            {
                string upperSearchArgument = searchArgument.ToUpperInvariant();
                // Padding with one space on each side gives the first and last characters trigrams
                // of their own. For "ab", the text " AB " has length 4, so two trigrams are taken:
                // " AB" and "AB ".
                string searchString = string.Format(" {0} ", upperSearchArgument);
                int length = searchString.Length - 2;
                int totalColCount = 0;
                // Any exception in the loop is caught and ignored, so a failure ends the call
                // without an error.
                try
                {
                    List<object> parms = new List<object>();
                    totalColCount = _table.Columns.Count;
                    for (int i = 0; i < length; i++)
                    {
                        parms = new List<object>();
                        // Only GUID and Trigram columns add entries; columns of other types add
                        // nothing.
                        foreach (Column col in _table.Columns.Values)
                        {
                            switch (col.ColumnType)
                            {
                                case ColumnTypeEnum.GUID:
                                    parms.Add(guid.ToString());
                                    break;
                                case ColumnTypeEnum.Trigram :
                                    parms.Add(searchString.Substring(i, 3));
                                    break;
                            }
                        }
                    }
                }
                catch
                {
                }
            }
        }

        internal override void Update()
        {
            throw new NotSupportedException();
        }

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
            throw new NotSupportedException();
        }
    }
}
