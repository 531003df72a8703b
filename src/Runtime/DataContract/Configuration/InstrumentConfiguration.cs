/*
 * Defines successive data-contract shapes of an instrument configuration record, each in its own
 * XML namespace. InstrumentConfiguration extends InstrumentConfigurationMarch and adds only
 * DataChecksum. The other three classes inherit nothing: each repeats every earlier property and
 * adds more. InstrumentConfiguration3 adds Modes, CatiRole and CatiSpecificationFileName,
 * InstrumentConfiguration201603 adds SessionFileName and AuditTrailFileName, and
 * InstrumentConfiguration201606 adds WebDataEntryClient. A property changed in one class must be
 * changed by hand in each later one. No DataMember sets an Order, so the serializer writes members
 * alphabetically within each class, and renaming a property changes its element name.
 */
using System;
using System.ServiceModel;
using System.Runtime.Serialization;
using PritaNor.Blaise.Runtime.DataContract.Configuration;

namespace PritaNor.Blaise.Runtime.DataContract.Configuration
{
    /// <summary>
    /// The contract Name is pinned to the base class's name, but the namespace differs. The
    /// serializer writes the inherited members first, in the base namespace, then DataChecksum in
    /// this one. Objects of this class can go wherever InstrumentConfigurationMarch is expected.
    /// </summary>
    [DataContract(Namespace = "http://www.surveyconfig.example/configuration/2013/06", Name = "InstrumentConfiguration")]
    public class InstrumentConfiguration : InstrumentConfigurationMarch, IInstrumentConfiguration2
    {
        [DataMember]
        public string DataChecksum { get; set; }
    }
    /// <summary>
    /// No Name is given, so the contract name is the class name. This class shares its namespace
    /// with Mode, InstrumentConfigurationStringDictionary3 and ServerParkInstrumentConfiguration3.
    /// </summary>
    [DataContract(Namespace = "http://www.surveyconfig.example/configuration/2015/11")]
    public class InstrumentConfiguration3 : IInstrumentConfiguration3
    {
        /// <summary>
        /// Declaration order does not set wire order; without Order values, elements come out
        /// alphabetically, for example AuditTrailFileName would precede CatiRole.
        /// </summary>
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
        /// <summary>
        /// This record-level checksum sits beside the per-mode DataChecksum held by each entry in
        /// Modes.
        /// </summary>
        [DataMember]
        public string DataChecksum { get; set; }
        /// <summary>
        /// Each Mode entry pairs a mode name with its own checksum; the array is serialized in the
        /// namespace of Mode.
        /// </summary>
        [DataMember]
        public Mode[] Modes { get; set; }
        [DataMember]
        public string CatiRole { get; set; }
        [DataMember]
        public string CatiSpecificationFileName { get; set; }

    }
    /// <summary>
    /// Repeats every InstrumentConfiguration3 member and adds the two file-name members below. It
    /// is the element type of MachineConfigurations201603.Configurations and the value type of
    /// InstrumentConfigurationStringDictionary201603.
    /// </summary>
    [DataContract(Namespace = "http://www.surveyconfig.example/configuration/2016/03")]
    public class InstrumentConfiguration201603 : IInstrumentConfiguration201603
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
        [DataMember]
        public string DataChecksum { get; set; }
        [DataMember]
        public Mode[] Modes { get; set; }
        [DataMember]
        public string CatiRole { get; set; }
        [DataMember]
        public string CatiSpecificationFileName { get; set; }
        /// <summary>
        /// SessionFileName and AuditTrailFileName are the two members that set this shape apart
        /// from InstrumentConfiguration3.
        /// </summary>
        [DataMember]
        public string SessionFileName { get; set; }
        [DataMember]
        public string AuditTrailFileName { get; set; }

    }
    /// <summary>
    /// Repeats every InstrumentConfiguration201603 member and adds WebDataEntryClient.
    /// MachineConfigurations201606 returns arrays of this class typed as
    /// IInstrumentConfiguration201603, which compiles only because this class converts to that
    /// interface.
    /// </summary>
    [DataContract(Namespace = "http://www.surveyconfig.example/configuration/2016/06")]
    public class InstrumentConfiguration201606 : IInstrumentConfiguration201606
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
        [DataMember]
        public string DataChecksum { get; set; }
        [DataMember]
        public Mode[] Modes { get; set; }
        [DataMember]
        public string CatiRole { get; set; }
        [DataMember]
        public string CatiSpecificationFileName { get; set; }
        [DataMember]
        public string SessionFileName { get; set; }
        [DataMember]
        public string AuditTrailFileName { get; set; }
        /// <summary>
        /// This is the only member not also present in InstrumentConfiguration201603.
        /// </summary>
        [DataMember]
        public string WebDataEntryClient { get; set; }
    }
}
