/*
 * Interns special-answer setting collections under short string keys, so that equal collections
 * share one key, and serializes the key-to-collection map to XML. GetKey first looks for an
 * existing entry that is equal by IsEqual; if there is none, it generates an unused key and stores
 * the collection. The GetCombinedKey overloads merge a child's settings over a parent's and then
 * intern the result. Keys compare ignoring case. A missing or empty key resolves to the shared,
 * empty noSettings collection, and the empty string stands for no settings.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using PritaNor.Blaise.Layout.InstrumentGeneration;
using PritaNor.Blaise.Shared.Collections;
using MetaModel = PritaNor.Blaise.Meta.Model;

namespace PritaNor.Blaise.Meta.Runtime.Types
{
  internal class SpecialAnswerSettingCollectionDictionary : Dictionary<string, SpecialAnswerSettingCollection>, IXmlSerializable, ISpecialAnswerSettingProvider, ISpecialAnswerSettingCollectionDictionary
  {
    private const string xmlStartElementName = "SpecialAnswerSettingCollectionDictionary";
    private const string xmlItemElementName = "Item";
    private const string xmlKey = "Key";

    /// <summary>
    /// Shared empty collection returned for unknown keys, both by this type and by
    /// SpecialAnswerSettingsCollectionDictionaryView. Any change to it would show through every
    /// such lookup.
    /// </summary>
    internal static SpecialAnswerSettingCollection noSettings = new SpecialAnswerSettingCollection();
    /// <summary>
    /// Supplies candidate keys for GetKey. A candidate already in use, for example one read from
    /// XML or added by Init, is skipped.
    /// </summary>
    private ShortIdEnumerator _idEnumerator;

    internal SpecialAnswerSettingCollectionDictionary() : base(StringComparer.OrdinalIgnoreCase)
    {
      _idEnumerator = new ShortIdEnumerator();
    }

    /// <summary>
    /// Only definitions with exactly one entry and no Mode are stored, under the definition's own
    /// name. Dictionary.Add throws if that name, compared ignoring case, is already a key.
    /// </summary>
    internal void Init(MetaModel.ISpecialAnswerSettingCollectionDefinitionCollection definitions)
    {
      foreach (var definition in definitions)
      {
        if ((definition.Count == 1)
        && (string.IsNullOrEmpty(definition[0].Mode)))
        {
          var settings = new SpecialAnswerSettingCollection();
          settings.Init(definition[0]);
          Add(definition.Name, settings);
        }
      }
    }

    /// <summary>
    /// The search runs linearly over all entries, so its cost grows with the number of distinct
    /// collections. A new collection of the runtime type is stored by reference, not copied, so
    /// later changes to it alter the stored entry.
    /// </summary>
    string ISpecialAnswerSettingProvider.GetKey(ISpecialAnswerSettingCollection settings)
    {
      if ((settings == null)
      || settings.IsEmpty)
      {
        return string.Empty;
      }

      foreach (var pair in this)
      {
        if (pair.Value.IsEqual(settings))
        {
          return pair.Key;
        }
      }

      string key = null;
      do
      {
        _idEnumerator.MoveNext();
        key = _idEnumerator.Current;
      } while (ContainsKey(key));

      var castSettings = settings as SpecialAnswerSettingCollection;
      if (castSettings == null)
      {
        castSettings = new SpecialAnswerSettingCollection();
        castSettings.Init(settings);
      }

      Add(key, castSettings);
      return key;
    }

    /// <summary>
    /// The child's settings override the parent's. Init(settings, parentSettings) keeps every entry
    /// of settings and adds only the parent names it lacks, and the merged set is then interned.
    /// Null or empty settings simply return parentKey.
    /// </summary>
    string ISpecialAnswerSettingProvider.GetCombinedKey(ISpecialAnswerSettingCollection settings, string parentKey)
    {
      if ((settings == null)
      || settings.IsEmpty)
      {
        return parentKey;
      }

      if (string.IsNullOrEmpty(parentKey))
      {
        return ((ISpecialAnswerSettingProvider)this).GetKey(settings);
      }

      var parentSettings = GetSettings(parentKey);
      var mergedSettings = new SpecialAnswerSettingCollection();
      mergedSettings.Init(settings, parentSettings);
      return ((ISpecialAnswerSettingProvider)this).GetKey(mergedSettings);
    }

    /// <summary>
    /// The settings of firstKey take precedence over those of secondKey. If either key is empty,
    /// the other key is returned unchanged.
    /// </summary>
    string ISpecialAnswerSettingProvider.GetCombinedKey(string firstKey, string secondKey)
    {
      if (string.IsNullOrEmpty(firstKey))
      {
        return secondKey;
      }
      if (string.IsNullOrEmpty(secondKey))
      {
        return firstKey;
      }
      var firstSettings = GetSettings(firstKey);
      return ((ISpecialAnswerSettingProvider)this).GetCombinedKey(firstSettings, secondKey);
    }

    public ISpecialAnswerSettingCollection GetSettings(string key)
    {
      if (!string.IsNullOrEmpty(key) && ContainsKey(key))
      {
        return this[key];
      }
      return noSettings;
    }

    public XmlSchema GetSchema()
    {
      return null;
    }

    /// <summary>
    /// Expects an outer element that holds Item elements, each with a Key attribute and one
    /// serialized collection. An absent outer element leaves the dictionary unchanged, which
    /// matches WriteXml writing nothing when the dictionary is empty.
    /// </summary>
    public void ReadXml(XmlReader reader)
    {
      if (reader.IsStartElement(xmlStartElementName))
      {
        reader.ReadStartElement();
        while (reader.IsStartElement(xmlItemElementName))
        {
          var key = reader.GetAttribute(xmlKey);
          reader.ReadStartElement();
          var settings = new SpecialAnswerSettingCollection();
          settings.ReadXml(reader, false);
          Add(key, settings);
          reader.ReadEndElement();
        }
        reader.ReadEndElement();
      }
    }

    public void WriteXml(XmlWriter writer)
    {
      if (Count > 0)
      {
        writer.WriteStartElement(xmlStartElementName);
        foreach (var pair in this)
        {
          writer.WriteStartElement(xmlItemElementName);
          writer.WriteAttributeString(xmlKey, pair.Key);
          pair.Value.WriteXml(writer);
          writer.WriteEndElement();
        }
        writer.WriteEndElement();
      }
    }

    IEnumerable<ISpecialAnswerSettingCollection> ISpecialAnswerSettingCollectionDictionary.Values { get { return Values; } }
    ISpecialAnswerSettingCollection ISpecialAnswerSettingCollectionDictionary.this[string key] { get { return this[key]; } }
    IEnumerable<string> IDictionaryBase.Keys { get { return Keys; } }
  }
}
