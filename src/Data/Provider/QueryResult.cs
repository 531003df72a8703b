/*
 * Holds a query's column descriptions and rows as two sequences; code in the same assembly fills
 * them through the internal setters, and callers read them through IQueryResult.
 */
using System.Collections.Generic;
using PritaNor.Blaise.Data.Shared;

namespace PritaNor.Blaise.Data.Provider
{
    internal class QueryResult : IQueryResult
    {
        /// <summary>
        /// Null until a setter assigns it.
        /// </summary>
        private IEnumerable<ColumnInfo> _columns;
        private IEnumerable<IDataRow> _dataRows;

        public IEnumerable<ColumnInfo> Columns
        {
            get { return this._columns; }
            // ReSharper disable once MemberCanBePrivate.Local
            internal set { this._columns = value; }
        }
        public IEnumerable<IDataRow> DataRows
        {
            get { return this._dataRows; }
            // ReSharper disable once MemberCanBePrivate.Local
            internal set { this._dataRows = value; }
        }
    }
}
