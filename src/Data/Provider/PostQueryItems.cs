using System.Collections.Generic;

using PritaNor.Blaise.Data.Shared;

namespace PritaNor.Blaise.Data.Provider
{
    /// <summary>
    /// One function-typed item that is still to be applied to the results after the query has run
    /// on the server.
    /// </summary>
    internal class PostQueryItem
    {
        internal string Name;
        internal FunctionTypeEnum FunctionType;
    }

    /// <summary>
    /// All that has to be done after serverside execution of the query to get a complete IDataSet or Collection of IDataRecords.
    /// All what has to be done is added to the lists
    /// </summary>
    internal class PostQueryItems
    {
        /// <summary>
        /// These flags and the sort order start false and null, so nothing extra happens after the
        /// query unless a clause sets them.
        /// </summary>
        internal bool RecordStreamAdded = false;
        internal bool RecordStreamRequested = false;
        internal bool ReverseSortOrder = false;
        internal string SortOrder = null;

        public PostQueryItems()
        {
        }

        /// <summary>
        /// One list per query clause, each starting empty and filled while the query is composed.
        /// </summary>
        internal List<PostQueryItem> SelectClausePostQueryItems = new List<PostQueryItem>();
        internal List<PostQueryItem> WhereClausePostQueryItems = new List<PostQueryItem>();
        internal List<PostQueryItem> OrderByClausePostQueryItems = new List<PostQueryItem>();

	}
}
