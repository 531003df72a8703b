/*
 * Result of a key value lookup. The key value and key fields come live from the wrapped key, while
 * two flags are filled in by internal code after construction.
 */
using System;
using System.Collections.Generic;
using PritaNor.Blaise.Data.DataStructure;
using PritaNor.Blaise.Data.Shared;
using PritaNor.Blaise.Runtime.RulesEngine;

namespace PritaNor.Blaise.Runtime.RouteEngineFacade
{
    internal class KeyValueResult : IKeyValueResult
    {
        private IKey _key;
        private bool _sessionDataObtained;
        private string _activeFieldName;
        
        internal KeyValueResult(IKey key)
        {
            _key = key;
        }

        #region IKeyValueResult Members

        public string KeyValue
        {
            get { return _key.KeyValue; }
        }

        public IEnumerable<IFieldData> KeyFields
        {
            // Converts the key's fields to field data on each read.
            get { return _key.Fields.GetFieldData(); }
        }

        public bool SessionDataObtained
        {
            get { return _sessionDataObtained; }
            // False until internal code sets it; callers outside the assembly can only read it.
            internal set { _sessionDataObtained = value; }
        }

        public String ActiveFieldName
        {
        	get { return _activeFieldName; }
            internal set { _activeFieldName = value; }
        }

        #endregion
    }
}
