/*
 * Keeps one process-wide map from a resource database file name to its loaded ResourceDatabase,
 * reached through the static Instance, so that each file is loaded once and then shared.
 */
using System.Collections.Generic;
using PritaNor.Blaise.Layout.Resource;

namespace PritaNor.Blaise.Runtime.Resource.BusinessLogic
{
    internal class ResourceDatabaseCache
    {
        private static ResourceDatabaseCache _instance = new ResourceDatabaseCache();
        private Dictionary<string, ResourceDatabase> _cache;
        private object _lockObject;

        private ResourceDatabaseCache()
        {
            _cache = new Dictionary<string, ResourceDatabase>();
        }

        internal static ResourceDatabaseCache Instance
        {
            get { return _instance; }
        }

        public ResourceDatabase GetResourceDatabase(string filename)
        {
            // Returns null when no database has been stored under this exact name.
            if (_cache.ContainsKey(filename))
            {
                return _cache[filename];
            }
            return null;
        }

        /// <summary>
        /// Keeps the first database stored for a name; a later Add with the same name is ignored
        /// rather than throwing.
        /// </summary>
        internal void Add(string filename, ResourceDatabase value)
        {
            if (!_cache.ContainsKey(filename))
            {
                _cache.Add(filename, value);
            }
        }
    }
}
