/*
 * Pairs a special answer name with a setting that is either Allow or Disallow.
 */
namespace PritaNor.Blaise.Meta.Runtime.Types
{
  public enum SettingValue
  {
    Disallow,
    Allow
  }

  public interface ISpecialAnswerSetting
  {
    string Name { get; }

    SettingValue Value { get; }
  }
}
