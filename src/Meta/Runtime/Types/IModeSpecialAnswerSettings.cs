/*
 * A special answer setting collection that applies to one named mode and can be enumerated.
 */
using System.Collections;
using System.Collections.Generic;

namespace PritaNor.Blaise.Meta.Runtime.Types
{
    public interface IModeSpecialAnswerSettings : ISpecialAnswerSettingCollection, IEnumerable<ISpecialAnswerSetting>
    {
        string Mode { get; }
    }
}
