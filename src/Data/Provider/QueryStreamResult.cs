/*
 * Carries query output as data streams plus a result count and form IDs; code in the same assembly
 * sets all three through internal setters, and callers read them through IQueryStreamResult.
 */
using System.Collections.Generic;
using PritaNor.Blaise.Data.Shared;

namespace PritaNor.Blaise.Data.Provider
{
    internal class QueryStreamResult : IQueryStreamResult
    {
        /// <summary>
        /// Starts at zero and is set separately, so nothing here ties it to the number of streams.
        /// </summary>
        private int _resultCount;
        private IEnumerable<IDataStream> _streams;
        private IEnumerable<int> _formIDs;

        public IEnumerable<IDataStream> Streams
        {
            get { return this._streams; }
            // ReSharper disable once MemberCanBePrivate.Local
            internal set { this._streams = value; }
        }
        public int ResultCount
        {
            get { return this._resultCount; }
            // ReSharper disable once MemberCanBePrivate.Local
            internal set { this._resultCount = value; }
        }
        public IEnumerable<int> FormIDs
        {
            get { return this._formIDs; }
            // ReSharper disable once MemberCanBePrivate.Local
            internal set { this._formIDs = value; }
        }
    }
}
