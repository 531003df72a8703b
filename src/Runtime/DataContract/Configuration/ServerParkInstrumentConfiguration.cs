/*
 * Holds a server park name and its instrument configurations, keyed by string. The map is stored
 * as a plain Dictionary with no collection contract, so it serializes in the serializer's default
 * dictionary shape, not the Instrument, MachineName and Configuration element names used by the
 * other versions. GetConfiguration adapts that dictionary to the shared interface.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Configuration;

namespace PritaNor.Blaise.Runtime.DataContract.Configuration
{
    [DataContract(Namespace = "http://www.surveyconfig.example/configuration/2013/03")]
    public class ServerParkInstrumentConfiguration : IServerParkInstrumentConfiguration
    {
        [DataMember]
        public string ServerParkName { get; set; }
        [DataMember]
        public Dictionary<String, InstrumentConfigurationMarch> Configuration { get; set; }

        public IInstrumentConfigurationStringDictionary GetConfiguration()
        {
            // When Configuration is null, GetConfiguration returns null instead of a wrapper.
            // Otherwise each call builds a new wrapper around the same dictionary, without copying
            // it.
            if (Configuration != null)
            {
                return new IInstrumentConfigurationStringDictionaryImpl(Configuration);
            }
            return null;
        }
    }
}
