/*
 * Map from primary key value to session id, kept per instrument by the session cache. Writes and
 * key lookups serialize on one private lock object, and keys compare case-insensitively.
 */
using System;
using System.Collections.Generic;

namespace PritaNor.Blaise.Runtime.RouteEngineFacade
{
    /// <summary>
    /// Uses a dictionary to hold the key value -> sessionId
    /// </summary>
    internal class KeyDictionary
    {
        private object _syncObject;
		private Dictionary<string, Guid> _dictionary;

        internal KeyDictionary()
        {
            _syncObject = new object();
            // OrdinalIgnoreCase makes "abc" and "ABC" the same key, so a key value that differs
            // only in case finds or replaces the same session id.
            _dictionary = new Dictionary<string,Guid>(StringComparer.OrdinalIgnoreCase);
        }

        #region Dictionary Members

        #region Read

        /// <summary>
        /// Key lookups take the lock; the other reads take no lock, so they are not protected
        /// during a concurrent write.
        /// </summary>
        public bool ContainsKey(string key)
        {
            lock (_syncObject)
            {
                return _dictionary.ContainsKey(key);
            }
        }

        public bool TryGetValue(string key, out Guid value)
        {
            lock (_syncObject)
            {
                return _dictionary.TryGetValue(key, out value);
            }
        }

        public ICollection<Guid> Values
        {
            // Returns the dictionary's live value view, not a copy, so it reflects later adds and
            // removes.
            get { return _dictionary.Values; }
        }

        public int Count
        {
            get { return _dictionary.Count; }
        }

        public IEnumerator<KeyValuePair<string, Guid>> GetEnumerator()
        {
            return _dictionary.GetEnumerator();
        }
        #endregion

        #region Write
        public void Add(string key, Guid value)
        {
            lock (_syncObject)
            {
                // Dictionary.Add throws ArgumentException when the key, compared
                // case-insensitively, is already present; use the indexer to replace an entry.
                _dictionary.Add(key, value);
            }
        }

        public bool Remove(string key)
        {
            lock (_syncObject)
            {
                return _dictionary.Remove(key);
            }
        }

        public Guid this[string key]
        {
            get
            {
                lock (_syncObject)
                {
                    // Throws KeyNotFoundException for a missing key, so call ContainsKey or
                    // TryGetValue first.
                    return _dictionary[key];
                }
            }
            set
            {
                lock (_syncObject)
                {
                    // Adds the key, or overwrites its session id if the key is already present.
                    _dictionary[key] = value;
                }
            }
        }

        public void Clear()
        {
            lock (_syncObject)
            {
                _dictionary.Clear();
            }
        }
        #endregion Write
        #endregion Dictionary Members
    }
}
