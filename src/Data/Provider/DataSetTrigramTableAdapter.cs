/*
 * For a saved record, builds a primary key list for the row version stored before this save. It
 * then builds a trigram list for each three-character window of the record's key text. The key
 * text comes from the data model's primary key whose name matches the table's object name, joining
 * the values of its fields. Each window's list holds one entry per table column, including the
 * window's 1-based position as the trigram word.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using PritaNor.Blaise.Data.DataStructure;
using PritaNor.Blaise.Data.Interface;
using PritaNor.Blaise.Data.DataValues;
using PritaNor.Blaise.Data.Shared;

using PritaNor.Blaise.Meta.Runtime;
using IDataRecord = PritaNor.Blaise.Data.DataStructure.IDataRecord;
using Convert = System.Convert;

namespace PritaNor.Blaise.Data.Provider
{
    internal class DataSetTrigramTableAdapter : DataSetBaseTableAdapter
    {
        internal DataSetTrigramTableAdapter(DataInterface dataInterface, Table table, DataTable dataTable)
            : base(dataInterface, table, dataTable)
        {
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
            int totalColCount = _table.Columns.Count;
            List<Object> parms = null;
            object fieldValue = null;

            List<Column> pkColumns = _table.GetPrimaryKey().ColumnList;
            // Capacity is one below the key column count because the TrigramWord column adds no
            // value to this list.
            parms = new List<object>(pkColumns.Count - 1);

            // Other key columns read the record field named by the column; a null value becomes
            // DBNull.Value.
            foreach (Column col in pkColumns)
            {
                switch (col.ColumnType)
                {
                    case ColumnTypeEnum.Updatestamp:
                        // oldBeginstamp identifies the previously stored version, while the
                        // trigram lists below use beginstamp.
                        parms.Add(oldBeginstamp);
                        break;
                    case ColumnTypeEnum.DocumentVersionId:
                        parms.Add(-1);
                        break;
                    case ColumnTypeEnum.Urn:
                        parms.Add(formID);
                        break;
                    case ColumnTypeEnum.TrigramWord:
                        continue;
                    default:
                        fieldValue = DataRecordHelper.GetValue(dataRecord.GetField(col.FieldName) as IDataField, dataRecord);
                        if (fieldValue == null)
                        {
                            parms.Add(DBNull.Value);
                        }
                        else
                        {
                            parms.Add(fieldValue);
                        }
                        break;
                }
            }
            // Only the first primary key whose name matches, ignoring case, is used; the break
            // after the trigram loop ends the search.
            foreach (IKeyDefinition key in this._dataInterface.DataModel.Keys)
            {
                if (key.Kind == KeyKind.Primary && string.Compare(key.Name, this._table.BlaiseObjectName, true) == 0)
                {
                    fieldValue = null;
                    StringBuilder trigramText = new StringBuilder();
                    foreach (PritaNor.Blaise.Meta.Runtime.Expressions.INameExpression expr in key.Fields)
                    {
                        string fieldName = expr.ToString();
                        // Values are joined without a separator, and a null value adds nothing;
                        // for key fields holding "AB" and "12", the text is "AB12".
                        trigramText.Append(Convert.ToString(DataRecordHelper.GetValue(dataRecord.GetField(fieldName) as IDataField, dataRecord)));
                    }
                    // A key whose joined text is empty or whitespace yields no trigram lists; the
                    // break leaves the key loop at once.
                    if (string.IsNullOrWhiteSpace(trigramText.ToString()))
                    {
                        break;
                    }
                    string searchUpper = trigramText.ToString().ToUpperInvariant();
                    string searchString = string.Format(" {0} ", searchUpper);
                    // For "AB12", the padded text " AB12 " has length 6, giving 4 windows: " AB",
                    // "AB1", "B12" and "12 ", numbered 1 to 4.
                    int length = searchString.Length - 2;
                    for (int i = 0; i < length; i++)
                    {
                        parms = new List<object>();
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
                                case ColumnTypeEnum.TrigramWord:
                                    parms.Add(i + 1);
                                    break;
                                case ColumnTypeEnum.Trigram:
                                    parms.Add(searchString.Substring(i, 3));
                                    break;
                                default:
                                    // Any other column takes the value of the record field named
                                    // by the column, or DBNull.Value when that value is null.
                                    fieldValue = DataRecordHelper.GetValue(dataRecord.GetField(col.FieldName) as IDataField, dataRecord);
                                    if (fieldValue == null)
                                    {
                                        parms.Add(DBNull.Value);
                                    }
                                    else
                                    {
                                        parms.Add(fieldValue);
                                    }
                                    break;
                            }
                        }
                    }
                    break;
                }
            }
        }
    }
}
