/*
 * Resolves a special answer setting from its name.
 */
namespace PritaNor.Blaise.Meta.Model
{
  public interface ISettingsContext
  {
    ISpecialAnswerSetting GetSpecialAnswerSetting(string name);
  }
}
