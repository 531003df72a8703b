/*
 * Holds column descriptions and rows typed as IDataRow2 for the IQueryResult2 contract; code in
 * the same assembly assigns both through the internal setters, and outside callers can only read
 * them.
 */
using System.Collections.Generic;
using PritaNor.Blaise.Data.Shared;

namespace PritaNor.Blaise.Data.Provider
{
    internal class QueryResult2 : IQueryResult2
    {
        private IEnumerable<ColumnInfo> _columns;
        private IEnumerable<IDataRow2> _dataRows;

        public IEnumerable<ColumnInfo> Columns
        {
            get { return this._columns; }
            // ReSharper disable once MemberCanBePrivate.Local
            internal set { this._columns = value; }
        }
        public IEnumerable<IDataRow2> DataRows
        {
            // Returns the stored sequence itself, or null if it was never set.
            get { return this._dataRows; }
            // ReSharper disable once MemberCanBePrivate.Local
            internal set { this._dataRows = value; }
        }
    }
}
