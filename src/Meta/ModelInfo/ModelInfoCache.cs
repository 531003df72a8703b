/*
 * Keeps one process-wide map from file name to the last entity info read or written for that file.
 * Keys match by the dictionary's default string comparison, so the same file reached through
 * differently spelled paths gets separate entries.
 */
using System;
using System.Collections.Generic;

namespace PritaNor.Blaise.Meta.ModelInfo
{
    public class ModelInfoCache
    {
        private static ModelInfoCache _instance = new ModelInfoCache();

        public static ModelInfoCache Instance
        {
            get { return _instance; }
        }

        private Dictionary<string, IEntityInfo> _cache;

        internal ModelInfoCache()
        {
            _cache = new Dictionary<string, IEntityInfo>();
        }

        internal virtual void WriteMeta(string fileName, IEntityInfo modelInfo)
        {
            if (modelInfo == null)
            {
                throw new ArgumentNullException("Invalid model info");
            }

            // Removing first lets Add replace an existing entry instead of throwing on a duplicate
            // key.
            if (_cache.ContainsKey(fileName))
                _cache.Remove(fileName);

            _cache.Add(fileName, modelInfo);
        }

        internal virtual IEntityInfo ReadMeta(string fileName)
        {
            if (_cache.ContainsKey(fileName))
                return _cache[fileName];

            // A null result tells the caller to load from the data layer.
            return null;
        }
    }

}
