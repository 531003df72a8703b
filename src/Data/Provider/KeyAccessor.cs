/*
 * Caches one KeyInfo per key name, building it through the data set on the first request and
 * returning the same object on later requests. KeyInfo just holds a key definition, its fields and
 * a DataView together. GetKeyInfo needs the data set to be an ExclusiveDataSet, because new
 * entries are created through that type.
 */
using System;
using System.Data;
using System.Collections.Generic;
using PritaNor.Blaise.Data.Interface;
using PritaNor.Blaise.Meta.Runtime;
using PritaNor.Blaise.Data.DataStructure;

namespace PritaNor.Blaise.Data.Provider
{
  internal class KeyAccessor
  {
    /// <summary>
    /// Names are compared ignoring case, so "Key1" and "KEY1" share one cached entry.
    /// </summary>
    private Dictionary<string, KeyInfo> _keys = new Dictionary<string, KeyInfo>(StringComparer.OrdinalIgnoreCase);
    private IDataSet _blaiseDataSet;

    internal KeyAccessor(IDataSet blaiseDataSet)
    {
      _blaiseDataSet = blaiseDataSet;
    }

    internal KeyInfo GetKeyInfo(string keyName)
    {
      if (_keys.ContainsKey(keyName))
        return _keys[keyName];

      // Reached only on a cache miss, so CreateKeyInfo runs at most once per distinct name.
      KeyInfo newKeyInfo = (_blaiseDataSet as ExclusiveDataSet).CreateKeyInfo(keyName);
      _keys.Add(keyName, newKeyInfo);

      return newKeyInfo;
    }
  }

  internal class KeyInfo
  {
    private DataView _dataView;
    private List<IDataField> _keyfields;
    private IKeyDefinition _keyDef;

    internal KeyInfo(IKeyDefinition keyDefinition, List<IDataField> keyFields, DataView dataView)
    {
      _keyDef = keyDefinition;
      _keyfields = keyFields;
      _dataView = dataView;
    }

    internal DataView DataView
    {
      get
      {
        return _dataView;
      }
    }

    internal List<IDataField> KeyFields
    {
      get
      {
        return _keyfields;
      }
    }

    internal IKeyDefinition KeyDefinition
    {
      get
      {
        return _keyDef;
      }
    }
  }
}
