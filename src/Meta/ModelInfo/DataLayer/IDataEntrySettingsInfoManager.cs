/*
 * Contract for reading every data entry settings entry, or one entry by its name.
 */
using System.Collections.Generic;

namespace PritaNor.Blaise.Meta.ModelInfo.DataLayer
{
    public interface IDataEntrySettingsInfoManager
    {
        IEnumerable<DataEntrySettingsInfo> Read();

        DataEntrySettingsInfo ReadByName(string name);
    }
}
