/*
 * Value of a special answer setting, as used by ISpecialAnswerSetting.Value; Disallow is 0 and
 * Allow is 1.
 */
namespace PritaNor.Blaise.Meta.Model
{
    public enum SettingValue
    {
        Disallow,
        Allow
    }
}
