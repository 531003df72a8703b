/*
 * Serves as the base for runtime value types that carry special-answer settings. Settings live
 * either behind _settingsKey, which refers into a prepared datamodel's special-answer dictionary,
 * or in a local collection. Inside a datamodel only the key is written, as an attribute; outside
 * one, the local settings are written as child elements. Reading pulls in settings elements only
 * when no key attribute was present. Init either adopts a given set id or builds local settings
 * and, inside a datamodel, asks the provider for a key for them.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Meta.ValueTypes;
using PritaNor.Blaise.Shared.Collections;

namespace PritaNor.Blaise.Meta.Runtime.Types
{
  internal abstract class ValueType<T> : BaseType, IValueType<T>
  {
    private SpecialAnswerSettingCollection _specialAnswerSettings;
    private SpecialAnswerSettingDefinitionCollection _specialAnswerSettingDefinitions;
    private string _settingsKey;

    private const string xmlSettingsKey = "SettingsKey";

    public abstract DataType DataType { get; }

    protected ValueType() : base() { }

    protected override void ReadXmlAttributes(XmlReader reader)
    {
      // Does not call the base; a null result here later decides that ReadXmlElements reads inline
      // settings.
      _settingsKey = reader.GetAttribute(xmlSettingsKey);
    }

    protected override void WriteXmlAttributes(XmlWriter writer)
    {
      base.WriteXmlAttributes(writer);
      if (IsInsideDatamodel)
      {
        writer.WriteAttributeString(xmlSettingsKey, _settingsKey);
      }
    }

    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      if (!IsInsideDatamodel)
      {
        GetSpecialAnswerSettings(false).WriteXml(writer);
      }
    }

    protected override void ReadXmlElements(XmlReader reader)
    {
      base.ReadXmlElements(reader);
      if (_settingsKey == null)
      {
        GetSpecialAnswerSettings(true).ReadXml(reader);
      }
    }

    private bool IsInsideDatamodel
    {
      // False whenever no MetaEntity has been assigned yet, so the result depends on the entity
      // being set first.
      get { return MetaEntity != null && MetaEntity.EntityStructure == EntityStructure.Datamodel; }
    }
    /// <summary>
    /// Creates a collection when none is stored, but inside a datamodel keeps it only if setMember
    /// is true. Example: Init inside a datamodel builds and fills a collection, takes its key, and
    /// leaves _specialAnswerSettings null, so the settings survive only through the key.
    /// </summary>
    private SpecialAnswerSettingCollection GetSpecialAnswerSettings(bool setMember = false)
    {
      var result = _specialAnswerSettings;
      if (result == null)
      {
        result = new SpecialAnswerSettingCollection();
        if (!IsInsideDatamodel || setMember)
        {
          _specialAnswerSettings = result;
        }
      }
      return result;
    }


    public abstract bool IsValid(T value);

    public abstract string ToKeyValue(T value);

    /// <summary>
    /// Uses the dictionary entry when the owner is a PreparedDatamodel and a key is set; otherwise
    /// it returns the local collection, which may be null.
    /// </summary>
    public ISpecialAnswerSettingCollection SpecialAnswerSettings
    {
      get
      {
        if (MetaEntity is PreparedDatamodel && _settingsKey != null)
        {
          return (MetaEntity as PreparedDatamodel).SpecialAnswerDictionary.GetSettings(_settingsKey);
        }
        return _specialAnswerSettings;
      }
    }

    /// <summary>
    /// Works like SpecialAnswerSettings but takes the dictionary from the given holder, so it can
    /// be used without a PreparedDatamodel owner.
    /// </summary>
    internal SpecialAnswerSettingCollection GetSpecialAnswerSettings(IHasSpecialAnswerDictionary hasSpecialAnswers)
    {
      if (hasSpecialAnswers != null && _settingsKey != null)
      {
        return hasSpecialAnswers.SpecialAnswerDictionary.GetSettings(_settingsKey) as SpecialAnswerSettingCollection;
      }
      return _specialAnswerSettings;
    }

    /// <summary>
    /// Built once on first access and cached, so later changes to the key or the local settings are
    /// not reflected.
    /// </summary>
    public ISpecialAnswerSettingDefinitionCollection SpecialAnswerSettingDefinitions
    {
      get
      {
        if (_specialAnswerSettingDefinitions == null)
        {
          if (SpecialAnswerSettingDefinition.IsRelevant(_settingsKey, _specialAnswerSettings))
          {
            var definition = new SpecialAnswerSettingDefinition(_settingsKey, _specialAnswerSettings);
            _specialAnswerSettingDefinitions = new SpecialAnswerSettingDefinitionCollection(definition);
          }
          else
          {
            _specialAnswerSettingDefinitions = new SpecialAnswerSettingDefinitionCollection();
          }
        }
        return _specialAnswerSettingDefinitions;
      }
    }

    internal void Init(IEnumerable<Model.ISpecialAnswerSetting> settings, string specialAnswerSetId)
    {
      // A non-empty set id takes precedence, and the passed settings are then ignored.
      if (!string.IsNullOrEmpty(specialAnswerSetId))
      {
        _settingsKey = specialAnswerSetId;
      }
      else
      {
        var specialAnswerSettings = GetSpecialAnswerSettings();
        specialAnswerSettings.Init(settings);
        // insideDatamodel? settingsKey lookup.
        if (IsInsideDatamodel)
        {
          var preparedDatamodel = MetaEntity as BasePreparedDatamodel;
          if (preparedDatamodel != null)
          {
            _settingsKey = preparedDatamodel.SpecialAnswerSettingProvider.GetKey(specialAnswerSettings);
          }
        }
      }
    }

    internal override void UpdateChecksum(Checksum checksum, ChecksumKind kind, bool isInsideWrappedType, IHasSpecialAnswerDictionary hasSpecialAnswers)
    {
      base.UpdateChecksum(checksum, kind, isInsideWrappedType, hasSpecialAnswers);
      // A wrapped type supplies its own settings, so the inner type's settings are skipped to
      // avoid counting them twice.
      if (!isInsideWrappedType)
      {
        SpecialAnswerSettingCollection settings = null;
        if (hasSpecialAnswers != null && _settingsKey != null)
        {
          settings = hasSpecialAnswers.SpecialAnswerDictionary.GetSettings(_settingsKey) as SpecialAnswerSettingCollection;
        }
        else
        {
          settings = SpecialAnswerSettings as SpecialAnswerSettingCollection;
        }
        if (settings != null)
        {
          settings.UpdateChecksum(checksum, kind);
        }
      }
    }

    /// <summary>
    /// Returns the key, which is either the adopted set id or the one assigned by the datamodel's
    /// provider.
    /// </summary>
    public string SpecialAnswerSetName
    {
      get
      {
        return _settingsKey;
      }
    }
  }

}
