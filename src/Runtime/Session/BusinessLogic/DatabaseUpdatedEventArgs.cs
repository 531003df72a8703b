/*
 * Carries the session ids touched by one DatabaseUpdater batch, split into removed, added and
 * updated, and returns the sequences exactly as passed in.
 */
using System;
using System.Collections.Generic;

namespace PritaNor.Blaise.Runtime.Session.BusinessLogic
{
    internal class DatabaseUpdatedEventArgs : EventArgs
    {
        private IEnumerable<Guid> _removedIds;
        private IEnumerable<Guid> _addedIds;
        private IEnumerable<Guid> _updatedIds;

        /// <summary>
        /// Any argument may be null, because DatabaseUpdater passes null for a category with no
        /// entries in the batch.
        /// </summary>
        internal DatabaseUpdatedEventArgs(IEnumerable<Guid> removedIds, IEnumerable<Guid> addedIds, IEnumerable<Guid> updatedIds)
        {
            _removedIds = removedIds;
            _addedIds = addedIds;
            _updatedIds = updatedIds;
        }

        public IEnumerable<Guid> RemovedIds { get { return _removedIds; } }
        public IEnumerable<Guid> AddedIds { get { return _addedIds; } }
        public IEnumerable<Guid> UpdatedIds { get { return _updatedIds; } }
    }
}
