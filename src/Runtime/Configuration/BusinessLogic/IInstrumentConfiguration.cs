/*
 * Read-only view of an instrument's configuration that ConfigurationLogic hands out;
 * InstrumentConfiguration implements it, and writes cast back to that class. WriteToString yields
 * the XML stored as the record's Content.
 */
using System;

namespace PritaNor.Blaise.Runtime.Configuration.BusinessLogic
{
	public interface IInstrumentConfiguration
	{
        /// <summary>
        /// InstrumentConfiguration starts this at 1.
        /// </summary>
        int Version { get; }
		string InstrumentName { get; }
		string InstrumentId { get; }
		string OldMetaFileName { get; }
		string MetaFileName { get; }
		string ResourceFileName { get; }
		string DataFileName { get; }
		string DataChecksum { get; }
		string InitialDataEntrySettingsName { get; }
		string InitialLayoutSetGroupName { get; }
		string InitialLayoutSetName { get; }
		string SurveyRoot { get; }
		string StartPageFileName { get; }
		string SilverlightApplicationFileName { get; }
        string Status { get; }
        string StatusInfo { get; }
        DateTime InstallDate { get; }
        string ServerParkName { get; }
        string PackageFileName { get; }
        ModeList Modes { get; }
        string CatiRole { get; }
        string CatiSpecificationFileName { get; }
		string SessionFileName { get; }
        string AuditTrailFileName { get; }
        string WebDataEntryClient { get; }
        CaseManagementMode CaseManagementMode { get; }
        /// <summary>
        /// The returned text is what InstrumentConfiguration.ReadFromString parses back.
        /// </summary>
        string WriteToString();
	}
}
