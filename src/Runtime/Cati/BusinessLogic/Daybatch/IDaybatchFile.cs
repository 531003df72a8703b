/*
 * Contract for the storage behind a daybatch, reached through a ConnectionBase from the data
 * access layer. Besides the daybatch entries it keeps case info, events, dial history and
 * metadata, and the per-case records are addressed by the case's primary key value. It also
 * exposes validity times, the day the batch is for and a time slice checksum. Backup and clear
 * each take one flag per record kind: daybatch, case info, dial history and events.
 */
using System.Collections.Generic;

using PritaNor.Blaise.Runtime.Cati.BusinessLogic.Enums;
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.ManagementBlocks;
using System;

using PritaNor.Blaise.Data.DAL;

namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.Daybatch
{
	public interface IDaybatchFile
	{	
		ConnectionBase CreateConnection();

		bool CreateFile(int dayChoice, bool allowOverwrite);

		/// <summary>
		/// One overload checks a given julian date passed as an int; the other takes no date.
		/// </summary>
		bool DaybatchPresent(int julianDate);

		bool DaybatchPresent();

		bool AddDaybatchRecord(DaybatchFileEntry entry);

		bool RemoveDaybatchRecord(string primaryKey);

		/// <summary>
		/// createConnection is optional and is false when omitted.
		/// </summary>
		void UpdateDaybatchRecord(DaybatchFileEntry record, bool createConnection = false);

		/// <summary>
		/// Dial history is addressed by primary key plus call, dial and busy-dial numbers, the same
		/// triple used here and by DialHistoryRecordExists.
		/// </summary>
		void UpdateCallInfoInDaybatch(DaybatchFileEntry record, int callNumber, int dialNumber, int busyDials);

		/// <summary>
		/// restoreValues is optional and is false when omitted.
		/// </summary>
		void RemovePreviousCallInfoInDaybatch(DaybatchFileEntry record, bool restoreValues = false);

		/// <summary>
		/// A case info record carries the filter outcome, the management block, time zone, group,
		/// interviewer and the case's start and end dates.
		/// </summary>
		bool AddCaseInfoRecord(string primaryKeyValue, DaybatchFilterResult filterResult, ICatiMana cati, string timeZone, string groupName, string interviewerName, DateTime caseStartDate, DateTime caseEndDate);
	
		/// <summary>
		/// Three overloads: one updates from the management block alone, one takes every field
		/// AddCaseInfoRecord takes, and one takes just the filter outcome.
		/// </summary>
		bool UpdateCaseInfoRecord(string primaryKeyValue, ICatiMana cati);

		bool UpdateCaseInfoRecord(string primaryKeyValue, DaybatchFilterResult filterResult, ICatiMana catiMana, string timeZone, string groupName, string interviewerName, DateTime caseStartDate, DateTime caseEndDate);

		bool UpdateCaseInfoRecord(string primaryKeyValue, DaybatchFilterResult filterResult);

		/// <summary>
		/// The two AddEventsRecord overloads differ only in the instrument id; both status codes
		/// are nullable, so either can be passed as null.
		/// </summary>
		bool AddEventsRecord(EventType eventType, string primaryKeyValue, Guid instrumentId, EntryStatusCode? previousStatusCode, EntryStatusCode? statusCode, string interviewer, string actionType, bool actionSucceeded, string message);

		bool AddEventsRecord(EventType eventType, string primaryKeyValue, EntryStatusCode? previousStatusCode, EntryStatusCode? statusCode, string interviewer, string actionType, bool actionSucceeded, string message);

		bool AddDialHistoryRecord(Guid instrumentId, string primaryKeyValue, int callNumber, int dialNumber, int busyDials, string interviewerName, string status, string timeZone);

		bool UpdateDialHistoryDialedNumber(Guid instrumentId, string primaryKeyValue, int callNumber, int dialNumber, int busyDials, string dialedNumber);

		/// <summary>
		/// The trailing text parameters are optional, so a caller may supply only the status.
		/// </summary>
		bool UpdateDialHistory(Guid instrumentId, string primaryKeyValue, int callNumber, int dialNumber, int busyDials, ICatiMana cati, string status, string appointmentInfo = "", string updateInfo = "", string additionalData = "", string explicitDialResult = "");

		IList<DaybatchFileEntry> GetEntries();

		IList<DaybatchFileEntry> GetActiveEntries();

		DaybatchFileEntry GetEntry(string primaryKeyValue);

		bool CaseInfoExists(string primaryKey);

		bool DialHistoryRecordExists(string primaryKey, int callNumber, int dialNumber, int busyDials);

		/// <summary>
		/// The query helpers default to no column list and empty clause strings; GetEvents also
		/// defaults maxResults to -1.
		/// </summary>
		IList<ICaseInfoRecord> GetCaseInfo(List<string> selectColumns = null, string groupBy = "", string orderBy = "", string filterPrimaryKey = "");

		IList<EventRecord> GetEvents(List<string> selectColumns = null, string groupBy = "", string orderBy = "", int maxResults = -1);
	
		/// <summary>
		/// Metadata values are typed as object, so readers must cast them back to the stored type.
		/// </summary>
		object GetMetaValue(string metaKey);
	
		void SetMetaValue(string metaKey, object metaValue);

		DateTime LastScheduleTime { get; set; }

		DateTime ValidFrom { get; set; }

		DateTime ValidUntil { get; set; }

		DateTime DaybatchCreationTime { get; set; }

		int DayForDaybatch { get; set; }

		string TimeSliceChecksum { get; set; }

		Version GetFileVersion();

		Version GetCodeVersion();

		/// <summary>
		/// Begins a transaction that CommitTransaction or RollbackTransaction ends.
		/// </summary>
		void StartTransaction(); 

		void CommitTransaction();

		void RollbackTransaction();
		
		/// <summary>
		/// One flag per record kind selects what is written to backupFilename.
		/// </summary>
		bool BackupInstrumentData(string backupFilename, bool backupDaybatch, bool backupCaseInfo, bool backupDialHistory, bool backupEvents);
	
		/// <summary>
		/// The same four flags as the backup choose which record kinds are cleared.
		/// </summary>
		bool ClearInstrumentData(bool clearDaybatch, bool clearCaseInfo, bool clearDialHistory, bool clearEvents);
	}
}
