/*
 * Holds external field data for one record in two levels: by file name, then by key value. Both
 * levels compare names ignoring case. Storing creates the per-file table on demand and replaces
 * any earlier entry. Lookups never create tables and return null when the file or the key is
 * missing. HierarchicalDataRecord creates one of these lazily and clears it at the start of each
 * rules run, so data stored in one run is dropped when the next run begins.
 */
using System.Collections.Generic;
using PritaNor.Blaise.Runtime.DataContract.Common.BaseEngine;
using BaseEngine = PritaNor.Blaise.Runtime.DataContract.Common.BaseEngine;

namespace PritaNor.Blaise.Data.DataStructure.DataRecordItems
{
    class ExternalDataCollection
    {
        private Dictionary<string, Dictionary<string,IEnumerable<BaseEngine.FieldData>>> _dictionary;    // Filename-> Dictionary<KeyValue, Data>
        
        internal ExternalDataCollection()
        {
            _dictionary = new Dictionary<string, Dictionary<string, IEnumerable<BaseEngine.FieldData>>>(System.StringComparer.OrdinalIgnoreCase);
        }

        public IEnumerable<BaseEngine.FieldData> GetExternalData( string fileName, string keyValue )
        {
            // Passing false means a read for an unknown file does not leave an empty table behind.
            var fileData = GetFileData( fileName, false );

            if ( fileData != null && fileData.ContainsKey( keyValue ) )
            {
                return fileData[keyValue];
            }
            
            return null;
        }

        public void StoreExternalData( string fileName, string keyValue, IEnumerable<BaseEngine.FieldData> data )
        {
            // Indexer assignment replaces earlier data for the same key instead of throwing.
            GetFileData(fileName,true)[keyValue] = data;
        }

        private Dictionary<string, IEnumerable<BaseEngine.FieldData>> GetFileData(string fileName, bool allowCreate)
        {
            Dictionary<string, IEnumerable<BaseEngine.FieldData>> fileData = null;

            if (_dictionary.ContainsKey(fileName))
            {
                fileData = _dictionary[fileName];
            }
            else if (allowCreate) // create it
            {
                // The inner table also ignores case, so "ABC" and "abc" are the same key value.
                fileData = new Dictionary<string, IEnumerable<BaseEngine.FieldData>>(System.StringComparer.OrdinalIgnoreCase);

                _dictionary[fileName] = fileData;
            }

            return fileData;
        }

        public void Clear()
        {
            _dictionary.Clear();
        }
    }
}
