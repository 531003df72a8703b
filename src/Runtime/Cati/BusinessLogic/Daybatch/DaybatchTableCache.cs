/*
 * Caches one instrument's daybatch entries in memory, keyed by primary key, with a LastUpdate time
 * that Clear resets. Upsert, Remove and Clear serialize on a lock shared by every cache instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CatiConstants = PritaNor.Blaise.Constants.Cati;

namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.Daybatch
{
    public class DaybatchTableCache
    {
        #region Fields
        /// <summary>
        /// Because the lock is static, a mutation in any instance waits for mutations in all
        /// others.
        /// </summary>
        private static object _cacheLock = new object();
        private Guid _instrumentId;
        private DateTime _lastUpdate = CatiConstants.MinDbDate;
        private Dictionary<string, DaybatchFileEntry> _entries = new Dictionary<string, DaybatchFileEntry>();
        #endregion Fields

        #region Constructors

        public DaybatchTableCache(Guid instrumentId)
        {
            _instrumentId = instrumentId;
        }

        #endregion Constructors

        #region Properties

        public DateTime LastUpdate
        {
            get
            {
                return _lastUpdate;
            }

            set
            {
                _lastUpdate = value;
            }
        }

        #endregion Properties

        #region Methods

        public List<DaybatchFileEntry> GetEntries()
        {
            // The list is new, but its items are the cached objects themselves. Changing one
            // changes the cache unless the caller works on DaybatchFileEntry.Clone.
            return _entries.Values.ToList();
        }

        /// <summary>
        /// Inserts or replaces by PrimaryKey and stores the caller's own instance. A null
        /// PrimaryKey makes the dictionary throw ArgumentNullException.
        /// </summary>
        public void Upsert(DaybatchFileEntry entry)
        {
            lock (_cacheLock)
            {
                DaybatchFileEntry originalEntry = null;
                if (_entries.ContainsKey(entry.PrimaryKey))
                {
                    originalEntry = _entries[entry.PrimaryKey];
                }
                if (originalEntry == null)
                {
                    _entries.Add(entry.PrimaryKey, entry);
                }
                else
                {
                    _entries[entry.PrimaryKey] = entry;
                }
            }
        }

        public void Remove(string primaryKey)
        {
            lock (_cacheLock)
            {
                // Removing a key that is not present does nothing.
                if (_entries.ContainsKey(primaryKey))
                {
                    _entries.Remove(primaryKey);
                }
            }

        }

        public void Clear()
        {
            lock (_cacheLock)
            {
                _entries.Clear();
                // Clearing also resets LastUpdate to its CatiConstants.MinDbDate starting value.
                _lastUpdate = CatiConstants.MinDbDate;
            }
        }

        #endregion Methods
    }
}
