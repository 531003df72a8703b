using System;
using System.Collections.Generic;

namespace PritaNor.Blaise.Runtime.RouteEngineFacade
{
    /// <summary>
    /// Data object that maps the KeyValue (Primary keyvalue of Instrument)  to the sessionId
    /// </summary>
    internal class KeyValueSessionMapping
    {
        string _serverPark;
        Dictionary<string, string> _keyValueSessionIds;
        object _lock;

        public KeyValueSessionMapping(string serverpark)
        {
            _serverPark = serverpark;
            _lock = new object();
            _keyValueSessionIds = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            
        }

        public string ServerPark
        {
            get { return _serverPark; }
        }

        /// <summary>
        /// key value = primary key field value of the instrument
        /// value = session id for active session
        /// </summary>
        public Dictionary<string, string> KeyValueSessionIds
        {
            get
            {
                return _keyValueSessionIds;
            }
        }

        public void SetKeyValue(string keyValue, string sessionId)
        {
            lock (_lock)
            {
                // Overwrites any earlier session for the same key value.
                _keyValueSessionIds[keyValue] = sessionId;
            }
        }

        public void RemoveKeyValue(string keyValue)
        {
            lock (_lock)
            {
                _keyValueSessionIds.Remove(keyValue);
            }
        }
    }
    }
