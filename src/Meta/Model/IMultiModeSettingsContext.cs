/*
 * Settings context that can also resolve a special answer setting for a given mode.
 */
using PritaNor.Blaise.Meta.Identification;
using PritaNor.Blaise.Meta.ValueTypes;
using PritaNor.Blaise.Meta.ModelInfo;
namespace PritaNor.Blaise.Meta.Model
{
  public interface IMultiModeSettingsContext : ISettingsContext
  {
    /// <summary>
    /// Adds a mode argument to ISettingsContext's lookup, which takes only a name.
    /// </summary>
    ISpecialAnswerSetting GetSpecialAnswerSetting(string name, string mode);
  }
}
