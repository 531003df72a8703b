/*
 * Named setting for a special answer, whose settable value is either Allow or Disallow.
 */
using System.Xml.Serialization;
using PritaNor.Blaise.Meta.ModelInfo;
using PritaNor.Blaise.Meta.Identification;
using PritaNor.Blaise.Meta.Parsing;
namespace PritaNor.Blaise.Meta.Model
{
  public interface ISpecialAnswerSetting : INamedMetaObject
  {
    SettingValue Value
    {
      get;
      set;
    }
  }
}
