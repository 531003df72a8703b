/*
 * An indexed, countable and enumerable list of special answer setting definitions, read-only
 * through this interface.
 */
using System.Collections.Generic;

namespace PritaNor.Blaise.Meta.Runtime.Types
{
  public interface ISpecialAnswerSettingDefinitionCollection : IEnumerable<ISpecialAnswerSettingDefinition>
  {
    ISpecialAnswerSettingDefinition this[int index] { get; }

    int Count { get; }
  }
}
