/*
 * Gives read-only, string-keyed access to instrument configurations for every dictionary version,
 * with each value typed as IInstrumentConfiguration.
 */
using System.Collections.Generic;

namespace PritaNor.Blaise.Runtime.DataContract.Configuration
{
    public interface IInstrumentConfigurationStringDictionary
    {
        ICollection<string> GetKeys();
        IEnumerable<IInstrumentConfiguration> GetValues();
        bool ContainsKey(string key);
        IInstrumentConfiguration GetValue(string key);
        int GetCount();
    }
}
