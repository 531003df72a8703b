/*
 * Holds the special-answer settings that apply in one scope, each stored as a copy and looked up
 * by name, and answers questions such as whether a given special answer is allowed. One of the
 * Init overloads fills it. The sources are a meta name scope (the fixed DontKnow, Refusal and
 * Empty settings first, then the data model's own special answers), a plain list, or a merge of
 * two collections in which the first wins. Every Add path skips a name that is already present,
 * except the copying of the first collection in a merge. IsEqual and UpdateChecksum let callers
 * compare and fingerprint collections.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using PritaNor.Blaise.Meta.Model;

namespace PritaNor.Blaise.Meta.Runtime.Types
{
  using Model = PritaNor.Blaise.Meta.Model;
  internal class SpecialAnswerSettingCollection : Shared.Collections.IdentifiableSerializableObjectCollection<SpecialAnswerSetting, ISpecialAnswerSetting>, ISpecialAnswerSettingCollection
  {
    internal SpecialAnswerSettingCollection()
      : base(false)
    {
    }

    /// <summary>
    /// The three fixed answers are added before the data model's answers, so they keep the first
    /// positions. The loop skips names listed in SystemContext.specialAnswerNames, compared
    /// ignoring case. A name the scope has no setting for adds nothing, because the looked-up
    /// setting is null.
    /// </summary>
    internal void Init(Model.IMetaNameScope nameScope)
    {
      Add(nameScope.SpecialAnswerSettings, "DontKnow");
      Add(nameScope.SpecialAnswerSettings, "Refusal");
      Add(nameScope.SpecialAnswerSettings, "Empty");
      var dataModel = GetDatamodel(nameScope);
      if (dataModel != null)
      {
        foreach (var specialAnswer in dataModel.SpecialAnswers)
        {
          var name = specialAnswer.Name;
          if (Model.SystemContext.specialAnswerNames.Contains(name, StringComparer.OrdinalIgnoreCase) == false)
          {
            Add(nameScope.SpecialAnswerSettings, name);
          }
        }
      }
    }

    /// <summary>
    /// Uses the scope itself when it is a data model, and otherwise the MainContext of the scope. A
    /// null result means no model-specific answers are added.
    /// </summary>
    private Model.IDataModel GetDatamodel(Model.IMetaNameScope nameScope)
    {
      var dataModel = nameScope as Model.IDataModel;
      if (dataModel == null)
      {
        dataModel = (nameScope as Model.IMetaObject).MainContext as Model.IDataModel;
      }
      return dataModel;
    }

    internal void Init(IEnumerable<Model.ISpecialAnswerSetting> settings)
    {
      if (settings != null)
      {
        foreach(var setting in settings)
        {
          Add(setting);
        }
      }
    }

    private void Add(Model.ISpecialAnswerSettingCollection specialAnswerSettings, string specialAnswer)
    {
      Add(specialAnswerSettings.GetSpecialAnswerSetting(specialAnswer));
    }

    /// <summary>
    /// Copies the model setting into a new runtime SpecialAnswerSetting. A null setting, or a name
    /// already in the collection, is ignored.
    /// </summary>
    private void Add(Model.ISpecialAnswerSetting oldSetting)
    {
      if ((oldSetting != null) && (IndexOf(oldSetting.Name) < 0))
      {
        var newSetting = new SpecialAnswerSetting();
        newSetting.Init(oldSetting);
        base.Add(newSetting);
      }
    }

    internal void Init(ISpecialAnswerSettingCollection settings)
    {
      Init(settings, null);
    }

    /// <summary>
    /// Merges two collections so that the first wins. For example, first {DontKnow} and second
    /// {DontKnow, Refusal} give first's DontKnow plus second's Refusal. Entries of first are added
    /// without any duplicate check.
    /// </summary>
    internal void Init(ISpecialAnswerSettingCollection first, ISpecialAnswerSettingCollection second)
    {
      if (first != null)
      {
        foreach (var setting in first)
        {
          base.Add(new SpecialAnswerSetting(setting));
        }
      }
      if (second != null)
      {
        foreach (var setting in second)
        {
          if (IndexOf(setting.Name) < 0)
          {
            base.Add(new SpecialAnswerSetting(setting));
          }
        }
      }
    }

    protected override string XmlStartElementName { get { return "SpecialAnswerSettingCollection"; } }
    protected override SpecialAnswerSetting GetNextItem(XmlReader reader)
    {
      return SpecialAnswerSetting.SpecialAnswerSettingAhead(reader);
    }

    public ISpecialAnswerSetting GetSetting(string specialAnswerName)
    {
      int index = IndexOf(specialAnswerName);
      if (index >= 0)
      {
        return this[index];
      }
      return null;
    }

    /// <summary>
    /// An answer that has no setting in this collection counts as not allowed.
    /// </summary>
    public bool IsAllowed(string specialAnswerName)
    {
      int index = IndexOf(specialAnswerName);
      return index >= 0 ? this[index].Value == SettingValue.Allow : false;
    }

    public bool IsEmpty { get { return Count == 0; } }

    internal void UpdateChecksum(Checksum checksum, ChecksumKind kind)
    {
      foreach (var setting in this)
      {
        ((SpecialAnswerSetting)setting).UpdateChecksum(checksum, kind);
      }
    }

    /// <summary>
    /// True only when every setting of other has a same-named setting here with the same Value, and
    /// both collections hold the same count. For example, this {A, B} against other {A} matches A
    /// but then fails on 1 versus 2.
    /// </summary>
    public bool IsEqual(ISpecialAnswerSettingCollection other)
    {
      if (other == null)
      {
        return false;
      }
      int count = 0;
      foreach (var setting in other)
      {
        var otherSetting = GetSetting(setting.Name);
        if ((otherSetting == null) || (otherSetting.Value != setting.Value))
        {
          return false;
        }
        count++;
      }
      return Count == count;
    }

  }
}
