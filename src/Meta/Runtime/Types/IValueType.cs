/*
 * Shared contract for value types: their DataType, the special answer settings that apply to them,
 * and the name of that special answer set.
 */
using PritaNor.Blaise.Meta.ValueTypes;

namespace PritaNor.Blaise.Meta.Runtime.Types
{
  public interface IValueType : IBaseType, IHasSpecialAnswerSettingDefinitions
  {
    DataType DataType { get; }

    ISpecialAnswerSettingCollection SpecialAnswerSettings { get; }

    string SpecialAnswerSetName { get; }
  }
}
