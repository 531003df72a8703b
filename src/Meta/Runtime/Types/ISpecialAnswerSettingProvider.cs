/*
 * Builds a string key from a special answer setting collection, and combines a collection or a key
 * with another key.
 */
namespace PritaNor.Blaise.Meta.Runtime.Types
{
  internal interface ISpecialAnswerSettingProvider
  {
    string GetKey(ISpecialAnswerSettingCollection settings);
    string GetCombinedKey(ISpecialAnswerSettingCollection settings, string parentKey);
    string GetCombinedKey(string firstKey, string secondKey);
  }
}
