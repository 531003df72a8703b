using System.Collections.Generic;
using PritaNor.Blaise.Data.Shared;

namespace PritaNor.Blaise.Data.Provider
{
    internal class SearchResult : ISearchResult
    {
        private IEnumerable<string> _fieldNames;
        private IEnumerable<IDataRow> _dataRows;
        /// <summary>
        /// -1 marks a count that has not been set; callers should not read it as an empty result.
        /// </summary>
        private int _resultCount = -1;
        /// <summary>
        /// Null means no matching record was located, which is distinct from a match at index zero.
        /// </summary>
        private int? _startIndex = null;

        /// <summary>
        /// The names of the Fields present in the Records in the ResultSet.
        /// </summary>
        public IEnumerable<string> FieldNames { get { return this._fieldNames; } internal set { this._fieldNames = value; } }


        /// <summary>
        /// A set of DataRow objects each containing a Field value for each Field with a name contained in the FieldNames collection.
        /// </summary>
        public IEnumerable<IDataRow> DataRows { get { return this._dataRows; } internal set { this._dataRows = value; } }

        /// <summary>
        /// Stays -1 until assigned, so a zero here means the search ran and matched nothing.
        /// </summary>
        public int ResultCount { get { return this._resultCount; } internal set { this._resultCount = value; } }

        /// <summary>
        /// The index to the first record in the DataRowSet that matches the search specification.
        /// </summary>
        public int? StartIndex { get { return this._startIndex; } internal set { this._startIndex = value; } }
    }
}
