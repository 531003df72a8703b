/*
 * Contract for reading every language entry, or a single one by name.
 */
using System.Collections.Generic;

namespace PritaNor.Blaise.Meta.ModelInfo.DataLayer
{
    public interface ILangaugeInfoManager
    {
        IEnumerable<LanguageInfo> Read();

        LanguageInfo ReadByName(string name);
    }
}
