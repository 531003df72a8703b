/*
 * Presents the slice of a ModeSpecialAnswerSettingsCollectionDictionary that belongs to one mode
 * as an ordinary settings dictionary. Keys, Count and ContainsKey pass straight through to the
 * underlying dictionary. As a result, a key can be present while its settings for this mode are
 * empty.
 */
using System;
using System.Collections.Generic;
using PritaNor.Blaise.Shared.Collections;
using MetaModel = PritaNor.Blaise.Meta.Model;

namespace PritaNor.Blaise.Meta.Runtime.Types
{
  internal class SpecialAnswerSettingsCollectionDictionaryView : ISpecialAnswerSettingCollectionDictionary
  {
    private ModeSpecialAnswerSettingsCollectionDictionary _dictionary;
    private string _mode;

    internal SpecialAnswerSettingsCollectionDictionaryView(ModeSpecialAnswerSettingsCollectionDictionary dictionary, string mode)
    {
      _dictionary = dictionary;
      _mode = mode;
    }

    /// <summary>
    /// Takes the per-mode collection for key and picks the entry for _mode when that collection has
    /// any entries. When nothing is found, it falls back to the shared, empty noSettings
    /// collection.
    /// </summary>
    public ISpecialAnswerSettingCollection GetSettings(string key)
    {
      ISpecialAnswerSettingCollection settings = null;
      var modeSettings = _dictionary.GetSettings(key);
      if (modeSettings.Count > 0)
      {
        settings = modeSettings.GetSettings(_mode);
      }
      if (settings != null)
      {
        return settings;
      }
      return SpecialAnswerSettingCollectionDictionary.noSettings;
    }

    /// <summary>
    /// Projected lazily over the underlying values. Unlike GetSettings, it applies no noSettings
    /// fallback, so each item is whatever GetSettings(_mode) returns.
    /// </summary>
    public IEnumerable<ISpecialAnswerSettingCollection> Values
    {
      get
      {
        Func<ModeSpecialAnswerSettingsCollection, ISpecialAnswerSettingCollection> getSettings = m => m.GetSettings(_mode);
        var modeSettings = _dictionary.Values;
        return new ExplicitEnumerableConvertor<ModeSpecialAnswerSettingsCollection, ISpecialAnswerSettingCollection>(getSettings, modeSettings);
      }
    }

    public ISpecialAnswerSettingCollection this[string key]
    {
      get
      {
        return GetSettings(key);
      }
    }

    public IEnumerable<string> Keys
    {
      get
      {
        return _dictionary.Keys;
      }
    }

    public int Count
    {
      get { return _dictionary.Count; }
    }

    public bool ContainsKey(string key)
    {
      return _dictionary.ContainsKey(key);
    }
  }
}
