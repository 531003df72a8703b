/*
 * Declares the base set of read-write instrument configuration properties that
 * InstrumentConfigurationMarch implements. IInstrumentConfigurationStringDictionary hands its
 * values out as this type, so callers reading through it see only these members. The System import
 * is needed for the DateTime InstallDate. Version is an int and all other members are strings.
 */
using System;

namespace PritaNor.Blaise.Runtime.DataContract.Configuration
{
    public interface IInstrumentConfiguration
    {
        int Version { get; set; }
        string InstrumentName { get; set; }
        string InstrumentId { get; set; }
        string MetaFileName { get; set; }
        string ResourceFileName { get; set; }
        string DataFileName { get; set; }
        string InitialDataEntrySettingsName { get; set; }
        string InitialLayoutSetGroupName { get; set; }
        string InitialLayoutSetName { get; set; }
        string SurveyRoot { get; set; }
        string StartPageFileName { get; set; }
        string SilverlightApplicationFileName { get; set; }
        string Status { get; set; }
        string StatusInfo { get; set; }
        DateTime InstallDate { get; set; }
        string ServerParkName { get; set; }
        string PackageFileName { get; set; }

    }
}
