/*
 * Keeps one process-wide store of external field data, reached through Instance. Entries are keyed
 * by instrument ID, file name and key value joined with commas.
 */
using System.Collections.Generic;
using PritaNor.Blaise.Runtime.DataContract.Common.BaseEngine;
using BaseEngine = PritaNor.Blaise.Runtime.DataContract.Common.BaseEngine;

namespace PritaNor.Blaise.Data.DataStructure.DataRecordItems
{
    class ExternalDataCache
    {
        private Dictionary<string, IEnumerable<BaseEngine.FieldData>> _externalDataCache;

        private static ExternalDataCache _instance = new ExternalDataCache();

        private ExternalDataCache()
        {
            //key: InstrumentID + "," + FileName + "," + KeyValue
            _externalDataCache = new Dictionary<string, IEnumerable<BaseEngine.FieldData>>();
        }

        public static ExternalDataCache Instance { get { return _instance; } }

        private static string GetKey(string instrumentID, string fileName, string keyValue)
        {
            // For example ("I1", "f.txt", "42") gives the key "I1,f.txt,42". Keys use the default
            // comparer, so they are compared case-sensitively.
            return string.Format("{0},{1},{2}", instrumentID, fileName, keyValue);
        }

        public IEnumerable<BaseEngine.FieldData> GetExternalData(string instrumentID, string fileName, string keyValue)
        {
            string key = GetKey(instrumentID, fileName, keyValue);
            // Returns null rather than throwing when nothing was stored for this combination.
            if (_externalDataCache.ContainsKey(key))
            {
                return _externalDataCache[key];
            }
            return null;
        }

        public void StoreExternalData(string instrumentID, string fileName, string keyValue, IEnumerable<BaseEngine.FieldData> data)
        {
            // Dictionary.Add throws ArgumentException if this combination was stored before, so
            // each combination can be stored only once.
            _externalDataCache.Add(GetKey(instrumentID, fileName, keyValue), data);
        }
    }
}
