/*
 * Holds five string arrays of runtime parameter choices for an instrument. It has no behavior, and
 * it is serialized in the same namespace as InstrumentConfigurationMarch.
 */
using System.ServiceModel;
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.Configuration
{
    [DataContract(Namespace = "http://www.surveyconfig.example/configuration/2013/03")]
    public class InstrumentRuntimeParameterValues
    {
        [DataMember]
        public string[] Languages { get; set; }
        [DataMember]
        public string[] LayoutSets { get; set; }
        [DataMember]
        public string[] LayoutSetGroups { get; set; }
        [DataMember]
        public string[] Parallels { get; set; }
        [DataMember]
        public string[] DataEntrySettings { get; set; }
    }
}
