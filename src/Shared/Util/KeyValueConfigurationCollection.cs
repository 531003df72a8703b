using System.Collections.Specialized;

namespace PritaNor.Blaise.Shared.Util
{
    /// <summary>
    /// The app settings of a configuration: a copy that keeps their case-insensitive keys.
    /// The string indexer gives null for a key that is not there.
    /// </summary>
    public class KeyValueConfigurationCollection : NameValueCollection
    {
        public KeyValueConfigurationCollection(NameValueCollection settings)
            : base(settings)
        {
        }

        public bool ContainsKey(string key)
        {
            return Get(key) != null;
        }
    }
}
