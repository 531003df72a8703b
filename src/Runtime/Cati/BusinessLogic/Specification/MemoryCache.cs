using System;
using System.Collections.Generic;

namespace System.Runtime.Caching
{
    /// <summary>
    /// Inherits Dictionary, so keys are case-sensitive, a null key throws, and there is no expiry
    /// or eviction.
    /// </summary>
    public class MemoryCache : Dictionary<string, Object>
    {
        private String _name;

        public MemoryCache(String name)
        {
            _name = name;
        }

        /// <summary>
        /// Null for a missing key, as CatiSpecificationCache expects on its first lookup.
        /// </summary>
        public Object Get(String key)
        {
            return this.ContainsKey(key) ? this[key] : null;
        }

        public Boolean Contains(String key)
        {
            return this.ContainsKey(key);
        }
    }
}
