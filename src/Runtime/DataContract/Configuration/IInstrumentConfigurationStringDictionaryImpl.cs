/*
 * Adapts a plain Dictionary of InstrumentConfigurationMarch values to
 * IInstrumentConfigurationStringDictionary by forwarding each call to it.
 * ServerParkInstrumentConfiguration.GetConfiguration builds a new one on each call. The
 * constructor stores the caller's dictionary itself, not a copy, so later changes to it show
 * through every method.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.Configuration
{
    class IInstrumentConfigurationStringDictionaryImpl : IInstrumentConfigurationStringDictionary
    {
        /// <summary>
        /// If this is null, every member throws NullReferenceException;
        /// ServerParkInstrumentConfiguration checks for null before constructing.
        /// </summary>
        private Dictionary<String, InstrumentConfigurationMarch> _dict = null;

        internal IInstrumentConfigurationStringDictionaryImpl(Dictionary<String, InstrumentConfigurationMarch> dict)
        {
            _dict = dict;
        }

        public ICollection<string> GetKeys()
        {
            return _dict.Keys;
        }

        /// <summary>
        /// Works through IEnumerable covariance: the live collection of
        /// InstrumentConfigurationMarch values passes as IInstrumentConfiguration without copying.
        /// </summary>
        public IEnumerable<IInstrumentConfiguration> GetValues()
        {
            return _dict.Values;
        }

        public bool ContainsKey(string key)
        {
            return _dict.ContainsKey(key);
        }

        /// <summary>
        /// Uses the indexer, so a missing key throws KeyNotFoundException and a null key throws
        /// ArgumentNullException; check ContainsKey first.
        /// </summary>
        public IInstrumentConfiguration GetValue(string key)
        {
            return _dict[key];
        }

        public int GetCount()
        {
            return _dict.Count;
        }
    }
}
