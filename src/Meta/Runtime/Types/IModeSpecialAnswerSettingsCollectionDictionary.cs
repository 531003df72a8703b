/*
 * A string-keyed dictionary whose values are collections of special answer settings per mode,
 * where GetModeSettingsDictionary narrows it to one mode and returns a dictionary of plain special
 * answer setting collections.
 */
using System.Collections;
using System.Collections.Generic;

namespace PritaNor.Blaise.Meta.Runtime.Types
{
    public interface IModeSpecialAnswerSettingsCollectionDictionary : IDictionaryBase
    {
        IEnumerable<IModeSpecialAnswerSettingsCollection>    Values         { get; }
        IModeSpecialAnswerSettingsCollection                    this[string key] { get; }
        ISpecialAnswerSettingCollectionDictionary GetModeSettingsDictionary(string mode);
    }
}
