/*
 * Ties a special answer set name to its collection of settings.
 */
namespace PritaNor.Blaise.Meta.Runtime.Types
{
  public interface ISpecialAnswerSettingDefinition
  {
    string SpecialAnswerSetName { get; }

    ISpecialAnswerSettingCollection SpecialAnswerSettings { get; }
  }
}
