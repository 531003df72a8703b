/*
 * Holds the earliest instrument configuration contract: a flat property bag implementing
 * IInstrumentConfiguration, with no behavior. InstrumentConfiguration derives from it, and
 * ServerParkInstrumentConfiguration stores it as dictionary values, exposed through the interface
 * by the adapter class.
 */
using System;
using System.ServiceModel;
using System.Runtime.Serialization;

namespace PritaNor.Blaise.Runtime.DataContract.Configuration
{
    /// <summary>
    /// The Name is pinned, so the wire name does not follow the class name; InstrumentConfiguration
    /// reuses the same name under another namespace. With no Order values, members are written
    /// alphabetically rather than in declaration order.
    /// </summary>
    [DataContract(Namespace = "http://www.surveyconfig.example/configuration/2013/03", Name = "InstrumentConfiguration")]
    public class InstrumentConfigurationMarch : IInstrumentConfiguration
    {
        [DataMember]
        public int Version { get; set; }
        [DataMember]
        public string InstrumentName { get; set; }
        [DataMember]
        public string InstrumentId { get; set; }
        [DataMember]
        public string MetaFileName { get; set; }
        [DataMember]
        public string ResourceFileName { get; set; }
        [DataMember]
        public string DataFileName { get; set; }
        [DataMember]
        public string InitialDataEntrySettingsName { get; set; }
        [DataMember]
        public string InitialLayoutSetGroupName { get; set; }
        [DataMember]
        public string InitialLayoutSetName { get; set; }
        [DataMember]
        public string SurveyRoot { get; set; }
        [DataMember]
        public string StartPageFileName { get; set; }
        [DataMember]
        public string SilverlightApplicationFileName { get; set; }
        [DataMember]
        public string Status { get; set; }
        [DataMember]
        public DateTime InstallDate { get; set; }
        [DataMember]
        public string ServerParkName { get; set; }
        [DataMember]
        public string PackageFileName { get; set; }
        [DataMember]
        public string StatusInfo { get; set; }
    }
}
