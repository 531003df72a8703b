/*
 * Enumerates special answer settings, reports whether there are none, and looks one up by special
 * answer name.
 */
using System.Collections.Generic;

namespace PritaNor.Blaise.Meta.Runtime.Types
{
  public interface ISpecialAnswerSettingCollection : IEnumerable<ISpecialAnswerSetting>
  {
    bool IsEmpty { get; }

    ISpecialAnswerSetting GetSetting(string specialAnswerName);
  }
}
