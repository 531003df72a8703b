/*
 * Ordered list of the special-answer setting definitions gathered for a field. The scope
 * constructor first copies the definitions of the field's value type, when that type resolves. It
 * then appends the field's own definition: a named set when the name is non-empty, or the inline
 * settings when no name is given and they are non-empty. An empty set name adds nothing and also
 * suppresses the inline settings.
 */
using System.Collections.Generic;
using PritaNor.Blaise.Shared.Collections;

namespace PritaNor.Blaise.Meta.Runtime.Types
{
  internal class SpecialAnswerSettingDefinitionCollection : InterfaceCollection<SpecialAnswerSettingDefinition, ISpecialAnswerSettingDefinition>, ISpecialAnswerSettingDefinitionCollection
  {
    internal SpecialAnswerSettingDefinitionCollection()
      : base(new List<SpecialAnswerSettingDefinition>())
    {
    }

    internal SpecialAnswerSettingDefinitionCollection(SpecialAnswerSettingDefinition def)
      : base(new List<SpecialAnswerSettingDefinition>())
    {
      Add(def);
    }

    internal SpecialAnswerSettingDefinitionCollection(IObjectScope scope, IBaseTypeName typeName)
    : this()
    {
      var type = scope.Objects.MetaEntity.GetType(typeName) as IValueType;
      if (type != null)
      {
        Add(type.SpecialAnswerSettingDefinitions);
      }
      var objects = scope.Objects;
      if (objects.SpecialAnswerSetName != null)
      {
        if (objects.SpecialAnswerSetName.Length > 0)
        {
          Add(new SpecialAnswerSettingDefinition(objects.SpecialAnswerSetName));
        }
      }
      else if (SpecialAnswerSettingDefinition.IsRelevant(objects.SpecialAnswerSettings))
      {
        Add(new SpecialAnswerSettingDefinition(objects.SpecialAnswerSettings as SpecialAnswerSettingCollection));
      }
    }

    private static bool HasRelevantSettings(IObjectCollection objects)
    {
      if (objects.SpecialAnswerSetName == null)
      {
        return SpecialAnswerSettingDefinition.IsRelevant(objects.SpecialAnswerSettings);
      }
      return objects.SpecialAnswerSetName.Length > 0;
    }

    /// <summary>
    /// Each definition is copied through the copy constructor, so inline settings are not shared
    /// with the source definitions.
    /// </summary>
    internal void Add(IEnumerable<ISpecialAnswerSettingDefinition> other)
    {
      foreach (var def in other)
      {
        Add(new SpecialAnswerSettingDefinition(def));
      }
    }
  }
}
