/*
 * Defines four server-park configuration contracts, each pairing ServerParkName with the matching
 * version of the dictionary class and sharing that version's namespace. Because those dictionary
 * classes already implement IInstrumentConfigurationStringDictionary, GetConfiguration returns the
 * Configuration property itself, with no wrapper and no copy. A null Configuration therefore comes
 * back as null. Callers must check for null, and edits through the returned object change this
 * object's data.
 */
using System.ServiceModel;
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Configuration;

namespace PritaNor.Blaise.Runtime.DataContract.Configuration
{
    [DataContract(Namespace = "http://www.surveyconfig.example/configuration/2013/06")]
    public class ServerParkInstrumentConfiguration2 : IServerParkInstrumentConfiguration
    {
        [DataMember]
        public string ServerParkName { get; set; }
        [DataMember]
        public InstrumentConfigurationStringDictionary Configuration { get; set; }

        /// <summary>
        /// Returns the InstrumentConfigurationStringDictionary itself, whose values are
        /// InstrumentConfiguration records carrying DataChecksum.
        /// </summary>
        public IInstrumentConfigurationStringDictionary GetConfiguration()
        {
            return Configuration;
        }
    }
    /// <summary>
    /// Uses InstrumentConfigurationStringDictionary3, so its values are InstrumentConfiguration3
    /// records with Modes and CATI fields.
    /// </summary>
    [DataContract(Namespace = "http://www.surveyconfig.example/configuration/2015/11")]
    public class ServerParkInstrumentConfiguration3 : IServerParkInstrumentConfiguration
    {
        [DataMember]
        public string ServerParkName { get; set; }
        [DataMember]
        public InstrumentConfigurationStringDictionary3 Configuration { get; set; }

        public IInstrumentConfigurationStringDictionary GetConfiguration()
        {
            return Configuration;
        }
    }
    /// <summary>
    /// Uses InstrumentConfigurationStringDictionary201603, whose values add session and audit-trail
    /// file names.
    /// </summary>
    [DataContract(Namespace = "http://www.surveyconfig.example/configuration/2016/03")]
    public class ServerParkInstrumentConfiguration201603 : IServerParkInstrumentConfiguration
    {
        [DataMember]
        public string ServerParkName { get; set; }
        [DataMember]
        public InstrumentConfigurationStringDictionary201603 Configuration { get; set; }

        public IInstrumentConfigurationStringDictionary GetConfiguration()
        {
            return Configuration;
        }

    }
    /// <summary>
    /// Uses InstrumentConfigurationStringDictionary201606, whose values also carry
    /// WebDataEntryClient.
    /// </summary>
    [DataContract(Namespace = "http://www.surveyconfig.example/configuration/2016/06")]
    public class ServerParkInstrumentConfiguration201606 : IServerParkInstrumentConfiguration
    {
        [DataMember]
        public string ServerParkName { get; set; }
        [DataMember]
        public InstrumentConfigurationStringDictionary201606 Configuration { get; set; }

        public IInstrumentConfigurationStringDictionary GetConfiguration()
        {
            return Configuration;
        }

    }
}
