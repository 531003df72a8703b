using System.Collections.Generic;
using System.Linq;
using System.Text;
using PritaNor.Blaise.Runtime.DataContract.Common.State;
using PritaNor.Blaise.Runtime.Configuration.BusinessLogic;

namespace PritaNor.Blaise.Runtime.DataEntry2.BusinessLogic
{
    /// <summary>
    /// Static store for the style meta data.
    /// </summary>
    internal class ResourceContainerCache
    {
        /// <summary>
        /// The resource container cache.
        /// </summary>
        private Dictionary<string, ResourceContainer> _resourceCache;

        /// <summary>
        /// Gets the resource file name.
        /// </summary>
        /// <param name="interviewState">State of the interview.</param>
        /// <returns></returns>
        internal static string GetResourceFileName(InterviewState interviewState)
        {
            // A new ConfigurationLogic is built on every call, so nothing about the instrument
            // configuration is cached here.
            return new ConfigurationLogic().GetInstrumentConfiguration(interviewState.InstrumentId.ToString()).ResourceFileName;
        }

        /// <summary>
        /// Prevents a default instance of the <see cref="ResourceContainerCache"/> class from being created.
        /// </summary>
        private ResourceContainerCache()
        {
            //Create the resource cache.
            _resourceCache = new Dictionary<string, ResourceContainer>();

            //Add a null reference for the original resource container because it does not have a styleName.
            _resourceCache.Add("ResourceContainer", null);
        }

        /// <summary>
        /// The style container static instance.
        /// </summary>
        private static ResourceContainerCache _instance = new ResourceContainerCache();

        /// <summary>
        /// Gets the resource cache static instance.
        /// </summary>
        /// <value>The instance.</value>
        internal static ResourceContainerCache Instance
        {
            get
            {
                // The instance is created by the static field initializer, so every caller in the
                // process shares one dictionary.
                return _instance;
            }
        }

        /// <summary>
        /// Gets the resource key for a resource set and language.
        /// </summary>
        /// <param name="resourceSet">The resource set.</param>
        /// <param name="styleName">The style name.</param>
        /// <param name="interviewState">State of the interview.</param>
        /// <returns></returns>
        internal static string GetKey(string resourceSet, string styleName, InterviewState interviewState)
        {
            // The parts are joined with no separator, so different splits of the same characters
            // give the same key; for example "ab" + "c" and "a" + "bc" both make "abc".
            StringBuilder key = new StringBuilder();
            key.Append(interviewState.InstrumentId.ToString());
            key.Append(interviewState.LanguageName);
            key.Append(resourceSet);
            key.Append(styleName);
            return key.ToString();
        }

        /// <summary>
        /// Gets the style container from the cache.
        /// </summary>
        /// <param name="resourceSet">The resource set.</param>
        /// <param name="styleName">The style name.</param>
        /// <param name="interviewState">State of the interview.</param>
        /// <returns></returns>
        public ResourceContainer GetResourceContainer(string resourceSet, string styleName, InterviewState interviewState)
        {
            string key = GetKey(resourceSet, styleName, interviewState);

            // A missing key gives null, the same result as a key stored with a null container, so
            // callers cannot tell the two apart.
            lock (_resourceCache)
            {
                if (_resourceCache.ContainsKey(key))
                {
                    return _resourceCache[key];
                }
            }

            return null;
        }

        /// <summary>
        /// Sets the resource container in the cache.
        /// </summary>
        /// <param name="resourceSet">The resource set.</param>
        /// <param name="styleName">The style name.</param>
        /// <param name="interviewState">State of the interview.</param>
        /// <param name="container">The style container.</param>
        public void SetResourceContainer(string resourceSet, string styleName, InterviewState interviewState, ResourceContainer container)
        {
            string key = GetKey(resourceSet, styleName, interviewState);
            // A container already stored for the key is kept, so each instrument,
            // language, set and style combination is stored only once.
            lock (_resourceCache)
            {
                if (!_resourceCache.ContainsKey(key))
                {
                    _resourceCache.Add(key, container);
                }
            }
        }
    }
}
