/*
 * Maps string keys to special answer setting collections, with an indexer, a GetSettings lookup
 * and enumeration of all stored collections.
 */
using System.Collections.Generic;

namespace PritaNor.Blaise.Meta.Runtime.Types
{
  public interface ISpecialAnswerSettingCollectionDictionary : IDictionaryBase
  {
    ISpecialAnswerSettingCollection this[string key] { get; }

    IEnumerable<ISpecialAnswerSettingCollection> Values { get; }

    ISpecialAnswerSettingCollection GetSettings(string key);
  }
}
