using System.Collections.Generic;
using PritaNor.Blaise.Meta.Runtime;

namespace PritaNor.Blaise.Meta.Caching
{
    /// <summary>
    /// Process-wide access point for the meta entity cache and a factory for local providers that
    /// resolve referenced datamodels and libraries from disk.
    /// </summary>
    public static class CacheContext
    {
        /// <summary>
        /// Created eagerly, so the null check in the getter only matters if this field is cleared
        /// elsewhere; the getter itself takes no lock.
        /// </summary>
        private static IMetaEntityCache _instance = new MetaEntityCache();

        public static IMetaEntityCache CacheInstance
        {
            get
            {
                if (_instance == null)
                    _instance = new MetaEntityCache();
                return _instance;
            }
        }
        /// <summary>
        /// Creates a new MetaEntityProvider instance.
        /// </summary>
        /// <param name="mainFileName">
        /// The filename of the main datamodel. Provides the search path for files. This may be either a file path, or a directory.
        /// If this is a file path and the file exists, searches for datamodels will be done in this directory. All other searches and lookups will be done in the current directory and treated as an error if the search fails.
        /// </param>
        /// <returns>A newly created MetaEntityProvider instance</returns>
        public static IMetaEntityProvider GetLocalMetaEntityProvider(string mainFileName)
        {
            // Every call builds a fresh provider with its own lookup table; only the cache behind
            // CacheInstance is shared.
            return new MetaEntityProvider(mainFileName);
        }
        /// <summary>
        /// Creates a new MetaEntityProvider instance.
        /// </summary>
        /// <param name="mainFileName">
        /// The filename of the main datamodel. Provides the search path for files. This may be either a file path, or a directory.
        /// If this is a file path and the file exists, searches for datamodels will be done in this directory. All other searches and lookups will be done in the current directory and treated as an error if the search fails.
        /// </param>
        /// <param name="datamodelSearchPaths">
        /// List of directories to search for additional datamodels. May be null.</param>
        /// <param name="librarySearchPaths">
        /// List of directories to search for libraries. May be null.</param>
        /// <returns>A newly created MetaEntityProvider instance</returns>
        public static IMetaEntityProvider GetLocalMetaEntityProvider(string mainFileName, IEnumerable<string> datamodelSearchPaths, IEnumerable<string> librarySearchPaths)
        {
            // Null search path lists are passed through unchanged to the provider, which hands
            // them to the file search.
            return new MetaEntityProvider(mainFileName, datamodelSearchPaths, librarySearchPaths);
        }
    }
}
