/*
 * Defines four Dictionary subclasses, one for each configuration version, so each version's map
 * serializes with fixed element names. Every entry becomes an Instrument element holding a
 * MachineName key and a Configuration value. Each class implements
 * IInstrumentConfigurationStringDictionary by forwarding to its base dictionary, and the inherited
 * Dictionary.ContainsKey satisfies that interface member. Values come back typed as
 * IInstrumentConfiguration whatever their concrete version, so interface callers see only the base
 * property set. The ServerParkInstrumentConfiguration2, 3, 201603 and 201606 classes return these
 * objects directly from GetConfiguration.
 */
using System.Collections.Generic;
using System.ServiceModel;
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.Configuration
{
    // The idea of this class is to make the unbounded type round tripable as a 
    // proper dictionary.
    [KnownType(typeof(InstrumentConfiguration))]
    [CollectionDataContract(
        Namespace = "http://www.surveyconfig.example/configuration/2013/06",
        Name = "InstrumentConfigurationStringDictionary",
        ItemName = "Instrument",
        KeyName = "MachineName",
        ValueName = "Configuration")]
    public class InstrumentConfigurationStringDictionary : Dictionary<string, InstrumentConfiguration>, IInstrumentConfigurationStringDictionary
    {
        /// <summary>
        /// Returns the live value collection, with no copy; IEnumerable covariance lets the
        /// InstrumentConfiguration values pass as IInstrumentConfiguration, and later edits show
        /// through.
        /// </summary>
        public IEnumerable<IInstrumentConfiguration> GetValues()
        {
            return Values;
        }

        /// <summary>
        /// The indexer throws KeyNotFoundException for a missing key and ArgumentNullException for
        /// null. Keys compare with the default string comparer, which is case-sensitive: "A" and
        /// "a" are different entries.
        /// </summary>
        public IInstrumentConfiguration GetValue(string key)
        {
            return this[key];
        }

        /// <summary>
        /// Returns the live key collection, so keys added later appear in it.
        /// </summary>
        public ICollection<string> GetKeys()
        {
            return Keys;
        }

        /// <summary>
        /// Returns the number of entries, zero for an empty dictionary.
        /// </summary>
        public int GetCount()
        {
            return Count;
        }
    }
    /// <summary>
    /// Uses the same item, key and value element names as the first class but sets no Name, so the
    /// serializer's default naming applies. Its namespace matches InstrumentConfiguration3, and
    /// KnownType registers that value type.
    /// </summary>
    [KnownType(typeof(InstrumentConfiguration3))]
    [CollectionDataContract(
        Namespace= "http://www.surveyconfig.example/configuration/2015/11",
        ItemName = "Instrument",
        KeyName = "MachineName",
        ValueName = "Configuration")]
    public class InstrumentConfigurationStringDictionary3 : Dictionary<string, InstrumentConfiguration3>, IInstrumentConfigurationStringDictionary
    {
        /// <summary>
        /// Like the other versions, this returns the live values through covariance without
        /// copying.
        /// </summary>
        public IEnumerable<IInstrumentConfiguration> GetValues()
        {
            return Values;
        }

        /// <summary>
        /// A missing or null key throws here as well, so callers should test with ContainsKey
        /// first.
        /// </summary>
        public IInstrumentConfiguration GetValue(string key)
        {
            return this[key];
        }

        public ICollection<string> GetKeys()
        {
            return Keys;
        }

        public int GetCount()
        {
            return Count;
        }
    }
	/// <summary>
	/// Attribute order has no effect; this is the same pattern as the other classes, with
	/// InstrumentConfiguration201603 values in their shared namespace.
	/// </summary>
	[CollectionDataContract(
        Namespace="http://www.surveyconfig.example/configuration/2016/03",
        ItemName = "Instrument",
        KeyName = "MachineName",
        ValueName = "Configuration")]
    [KnownType(typeof(InstrumentConfiguration201603))]
    public class InstrumentConfigurationStringDictionary201603 : Dictionary<string, InstrumentConfiguration201603>, IInstrumentConfigurationStringDictionary
    {
        public IEnumerable<IInstrumentConfiguration> GetValues()
        {
            return Values;
        }

        public IInstrumentConfiguration GetValue(string key)
        {
            return this[key];
        }

        public ICollection<string> GetKeys()
        {
            return Keys;
        }

        public int GetCount()
        {
            return Count;
        }
    }
    /// <summary>
    /// Same pattern for InstrumentConfiguration201606 values; reading through the interface hides
    /// WebDataEntryClient and the other later members.
    /// </summary>
    [CollectionDataContract(
        Namespace="http://www.surveyconfig.example/configuration/2016/06",
        ItemName = "Instrument",
        KeyName = "MachineName",
        ValueName = "Configuration")]
    [KnownType(typeof(InstrumentConfiguration201606))]
    public class InstrumentConfigurationStringDictionary201606 : Dictionary<string, InstrumentConfiguration201606>, IInstrumentConfigurationStringDictionary
    {
        public IEnumerable<IInstrumentConfiguration> GetValues()
        {
            return Values;
        }

        /// <summary>
        /// Same indexer rules: KeyNotFoundException for a missing key, ArgumentNullException for
        /// null.
        /// </summary>
        public IInstrumentConfiguration GetValue(string key)
        {
            return this[key];
        }

        public ICollection<string> GetKeys()
        {
            return Keys;
        }

        public int GetCount()
        {
            return Count;
        }
    }
}
