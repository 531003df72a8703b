using System;
using System.Collections.Generic;
using System.IO;
using PritaNor.Blaise.Meta.Runtime;
using PritaNor.Blaise.Runtime;
using PritaNor.Blaise.Shared.Util;

namespace PritaNor.Blaise.Meta.Caching
{
    /// <summary>
    /// Maps a key to its loader. The key is an absolute path for local files, or an instrument id
    /// (optionally followed by a local file name) for streamed entities.
    /// </summary>
    internal class MetaEntityCache : IMetaEntityCache
    {
        private object _syncRoot;
        private Dictionary<string, IMetaEntityLoader> _metaEntityCache;

        internal MetaEntityCache()
        {
            _syncRoot = new object();
            _metaEntityCache = new Dictionary<string, IMetaEntityLoader>();
        }


        /// <summary>
        /// Gets a prepared meta entity with the specified name. Loads the entity of the file path has not been loaded before.
        /// </summary>
        /// <param name="filename">The path of the file to load</param>
        /// <returns>A new or cached IPreparedMetaEntity object</returns>
        public IPreparedMetaEntity GetMetaEntity(string filename)
        {
            return GetMetaEntity(filename, false);
        }

        /// <summary>
        /// Gets a prepared meta entity with the specified name. Loads the entity of the file path has not been loaded before.
        /// </summary>
        /// <param name="filename">The path of the file to load</param>
        /// <param name="preloadAliens">Preload all aliens included in this entity.</param>
        /// <returns>A new or cached IPreparedMetaEntity object</returns>
        public IPreparedMetaEntity GetMetaEntity(string filename, bool preloadAliens)
        {
            // Requiring a rooted path keeps one file from being cached under several relative
            // keys.
            if (!Path.IsPathRooted(filename))
            {
                throw new ArgumentException("Absolute path required");
            }

            // The existence check runs on every call, even when a loader is already cached for
            // this path.
            if (!File.Exists(filename))
            {
                throw new ArgumentException(string.Format("File {0} not found", filename));
            }

            IMetaEntityLoader entityLoader = null;
            // Every lookup takes the lock because the dictionary is shared with Add; the second
            // lookup inside the lock stops two threads from both calling Add for the same key.
            lock (_syncRoot)
            {
                if (_metaEntityCache.ContainsKey(filename))
                {
                    entityLoader = _metaEntityCache[filename];
                }
            }

            if (entityLoader == null)
            {
                lock (_syncRoot)
                {
                    if (_metaEntityCache.ContainsKey(filename))
                    {
                        entityLoader = _metaEntityCache[filename];
                    }

                    if (entityLoader == null)
                    {
                        // The loader reads nothing yet; the file is parsed lazily on first access
                        // to MetaEntity.
                        entityLoader = new MetaEntityLoader(filename, preloadAliens);
                        _metaEntityCache.Add(filename, entityLoader);
                    }
                }
            }

            // The preloadAliens flag only takes effect for the first caller; later callers get the
            // loader created with the first call's value.
            return entityLoader.MetaEntity;
        }

        /// <summary>
        /// Gets a datamodel from BiosDirect by downloading it. This method is used by the web framework.
        /// </summary>
        public IMetaEntityLoader GetDatamodel(Guid instrumentId, string serverpark, int port, string binding,
            string serverName)
        {
            // The key is the bare instrument id, with no server name, so entries are shared with
            // GetMetaEntity calls that pass an empty local file name.
            string instanceKey = instrumentId.ToString();
            bool isLocal = StringComparer.OrdinalIgnoreCase.Equals(serverName, "localhost");
            StreamedMetaEntityLoader entityLoader = null;
            lock (_syncRoot)
            {
                if (isLocal && _metaEntityCache.ContainsKey(instanceKey))
                {
                    // The "as" cast yields null if a different loader type sits under this key; in
                    // that case a new loader is built.
                    entityLoader = _metaEntityCache[instanceKey] as StreamedMetaEntityLoader;
                }
            }

            if (entityLoader == null)
            {
                lock (_syncRoot)
                {
                    if (isLocal && _metaEntityCache.ContainsKey(instanceKey))
                    {
                        entityLoader = _metaEntityCache[instanceKey] as StreamedMetaEntityLoader;
                    }

                    if (entityLoader == null)
                    {
                        entityLoader = new StreamedMetaEntityLoader(instrumentId, serverpark, port, binding, null,
                            serverName);
                        // Only loaders for "localhost" are stored, so any other server gets a new
                        // loader, and a new download, on every call.
                        if (StringComparer.OrdinalIgnoreCase.Equals(serverName, "localhost"))
                        {
                            _metaEntityCache.Add(instanceKey, entityLoader);
                        }
                    }
                }
            }

            return entityLoader;
        }

        /// <summary>
        /// Gets an entity from BiosDirect. This method is used by the web frameweork.
        /// </summary>
        /// <param name="instrumentId">The instrument id</param>
        /// <param name="serverpark">The serverpark</param>
        /// <param name="port">the port of the Configuration Control Client</param>
        /// <param name="binding">The binding to use for the data service call</param>
        /// <param name="localFileName">The entity package file name</param>
        public IMetaEntityLoader GetMetaEntity(Guid instrumentId, string serverpark, int port, string binding,
            string localFileName)
        {
            return GetMetaEntity(instrumentId, serverpark, port, binding, localFileName, "localhost");
        }

        public IMetaEntityLoader GetMetaEntity(Guid instrumentId, string serverpark, int port, string binding,
            string localFileName, string serverName)
        {
            // Appending the file name keeps each referenced datamodel or library of one instrument
            // in its own entry; a null or empty name leaves the bare instrument id as the key.
            var instanceKey = instrumentId.ToString();
            if (!string.IsNullOrEmpty(localFileName))
            {
                instanceKey += localFileName;
            }

            // Servers other than "localhost" get their own entries.
            if (!StringComparer.OrdinalIgnoreCase.Equals(serverName, "localhost"))
            {
                instanceKey += "@" + serverName;
            }

            StreamedMetaEntityLoader entityLoader = null;
            lock (_syncRoot)
            {
                if (_metaEntityCache.ContainsKey(instanceKey))
                {
                    entityLoader = _metaEntityCache[instanceKey] as StreamedMetaEntityLoader;
                }
            }

            if (entityLoader == null)
            {
                lock (_syncRoot)
                {
                    if (_metaEntityCache.ContainsKey(instanceKey))
                    {
                        entityLoader = _metaEntityCache[instanceKey] as StreamedMetaEntityLoader;
                    }

                    if (entityLoader == null)
                    {
                        // Unlike GetDatamodel, this caches the loader under any server name.
                        entityLoader = new StreamedMetaEntityLoader(instrumentId, serverpark, port, binding,
                            localFileName, serverName);
                        _metaEntityCache.Add(instanceKey, entityLoader);
                    }
                }
            }

            return entityLoader;
        }
    }
}
