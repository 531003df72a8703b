/*
 * Maps each value data type to the kind of column that stores it in an in-depth table; the
 * constructor fills a fixed lookup once, and GetDataColumnType only reads it.
 */
using PritaNor.Blaise.Data.Shared;
using PritaNor.Blaise.Meta.ValueTypes;
using System.Collections.Generic;

namespace PritaNor.Blaise.Data.Provider
{
    internal class InDepthTableColumnSelector
    {
        /// <summary>
        /// Several data types share a column kind: Text, String and Blob all use DatablockColumn,
        /// and Enumeration and Set use EnumValueOnlyColumn.
        /// </summary>
        private Dictionary<DataType, ColumnTypeEnum> _dataTypeColumns = new Dictionary<DataType, ColumnTypeEnum>();

        internal InDepthTableColumnSelector()
        {
            _dataTypeColumns.Add(DataType.Enumeration, ColumnTypeEnum.EnumValueOnlyColumn);
            _dataTypeColumns.Add(DataType.Integer, ColumnTypeEnum.IntegerColumn);
            _dataTypeColumns.Add(DataType.Text, ColumnTypeEnum.DatablockColumn);
            _dataTypeColumns.Add(DataType.String, ColumnTypeEnum.DatablockColumn);
            _dataTypeColumns.Add(DataType.Real, ColumnTypeEnum.RealColumn);
            _dataTypeColumns.Add(DataType.Blob, ColumnTypeEnum.DatablockColumn);
            _dataTypeColumns.Add(DataType.Set, ColumnTypeEnum.EnumValueOnlyColumn);
            _dataTypeColumns.Add(DataType.Ipaddress, ColumnTypeEnum.IntegerColumn);

        }
        internal ColumnTypeEnum GetDataColumnType(DataType dataType)
        {
            // The dictionary indexer throws KeyNotFoundException for any data type the constructor
            // did not add.
            return _dataTypeColumns[dataType];
        }

    }
}
