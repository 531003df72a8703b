using System;
using System.Linq;
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.Daybatch;
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.Identity;
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.Enums;
using PritaNor.Blaise.Constants;

namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.Scheduler
{
	/// <summary>
	/// This class contains the logic for comparing case status codes and timing-related information 
	/// to pick the 'best' case for an interviewer
	/// </summary>
	public class DaybatchFileEntryComparer  
	{
		private ICatiIdentity Interviewer { get; set; }
		private DateTime CurrentTime { get; set; }

		public DaybatchFileEntryComparer(ICatiIdentity identity, DateTime current)
		{
			Interviewer = identity;
			CurrentTime = current;
		}

		/// <summary>
		/// Empty when there is no identity, so comparisons against it match only entries with an
		/// empty or null name.
		/// </summary>
		private string ToInterviewer
		{
			get
			{
				if (Interviewer != null)
				{
					return Interviewer.Name;
				}
				else
				{
					return string.Empty;
				}
			}
		}
		/// <summary>
		/// Empty when there is no identity or no main group.
		/// </summary>
		private string ToGroup
		{
			get
			{
				if (Interviewer != null && Interviewer.MainGroup != null)
				{
					return Interviewer.MainGroup.Name;
				}
				else
				{
					return string.Empty;
				}
			}
		}

		/// <summary>
		/// Compares a given case entry with the current best case and return the best one.
		/// </summary>
		public DaybatchFileEntry Compare(DaybatchFileEntry entry, DaybatchFileEntry currentBestEntry, ref string selectionPath)
		{
			if (entry != null && currentBestEntry == null)
			{
				// First case
				selectionPath += string.Format("\nSelecting first case {0}.", entry.PrimaryKey);
				return entry;
			}
			// Reached only when currentBestEntry is non-null, so a null entry with a non-null best
			// would throw here. Status codes are compared as ordered values: a higher code always
			// wins before any reservation or timing rule is looked at.
			if (entry.StatusCode > currentBestEntry.StatusCode)
			{
				// The case has a higher status code, so it takes precedence
				selectionPath += string.Format("\nFound better case {0} (higher status code ({1} > {2})).", entry.PrimaryKey, entry.StatusCode.ToString(), currentBestEntry.StatusCode.ToString());
				return entry;
			}
			if (entry.StatusCode == currentBestEntry.StatusCode)
			{
				// The case has the same status, so compare it with the current case
				if (MoreSuited(entry, currentBestEntry, ref selectionPath))
				{
					return entry;
				}
				// MoreUrgent is consulted only when reservations tie. A case that is less suited
				// keeps the current best even if it is more urgent.
				if (EquallySuited(entry, currentBestEntry))
				{
					if (MoreUrgent(entry, currentBestEntry, ref selectionPath))
					{
						return entry;
					}
				}
			}
			return currentBestEntry;
		}
		/// <summary>
		/// Answer whether a case's interviewer and group are such that the case can be taken from the daybatch entry list by the current interviewer
		/// </summary>
		public bool MayBeTaken(DaybatchFileEntry entry)
		{
			return (
				// Hasn't been taken yet or has expired
				((string.IsNullOrEmpty(entry.InterviewerName) || entry.InterviewerExpired) && (string.IsNullOrEmpty(entry.GroupName) || entry.GroupExpired)) ||
				// Is reserved for specified interviewer
				(!string.IsNullOrEmpty(entry.InterviewerName) && entry.InterviewerName == ToInterviewer) ||
				// Is reserved for the main group of the current interviewer (and not for a specified interviewer, or that reservation has expired)
				((string.IsNullOrEmpty(entry.InterviewerName) || entry.InterviewerExpired) && entry.GroupName == ToGroup) ||
				// Is reserved for one of the groups of the current interviewer
				(Interviewer != null && Interviewer.Groups != null && Interviewer.Groups.Any(grp => grp.Name == entry.GroupName))
			);
		}

		/// <summary>
		/// Answer whether a case is more suited to an interviewer than the current best one
		/// </summary>
		private bool MoreSuited(DaybatchFileEntry entry, DaybatchFileEntry currentBestEntry, ref string selectionPath)
		{
			// Reservation preference applies only when the interviewer has a name. Otherwise no
			// case is ever more suited, and the order falls to EquallySuited and MoreUrgent.
			if (!string.IsNullOrEmpty(ToInterviewer))
			{
				// If the interviewer has been specified, the specific interviewer must be preferred above all else if no interviewer has been chosen yet
				if (currentBestEntry.InterviewerName != ToInterviewer)
				{
					if (entry.InterviewerName == ToInterviewer)
					{
						selectionPath += string.Format("\nFound better case {0} (more suited because ToInterviewer is specified).", entry.PrimaryKey);
						return true;
					}
					if (currentBestEntry.GroupName != ToGroup)
					{
						if (entry.GroupName == ToGroup)
						{
							selectionPath += string.Format("\nFound better case {0} (more suited because ToGroup is specified).", entry.PrimaryKey);
							return true;
						}
					}
				}
			}
			return false;
		}
		/// <summary>
		/// Answer whether a case is equally suitable to an interviewer as the current best case
		/// </summary>
		private bool EquallySuited(DaybatchFileEntry entry, DaybatchFileEntry currentBestEntry)
		{
			var hasGroups = Interviewer != null && Interviewer.Groups != null;

			if ((entry.GroupName == currentBestEntry.GroupName) && (entry.InterviewerName == currentBestEntry.InterviewerName))
			{
				// Both cases are reserved for the interviewer (and group)
				return true;
			}
			if (!string.IsNullOrEmpty(currentBestEntry.InterviewerName) && currentBestEntry.InterviewerName == entry.InterviewerName)
			{
				// Both cases are reserved for the same interviewer
				return true;
			}
			if (!string.IsNullOrEmpty(currentBestEntry.GroupName) && currentBestEntry.GroupName == entry.GroupName
				&& (string.IsNullOrEmpty(ToInterviewer) || (currentBestEntry.InterviewerName == ToInterviewer) == (entry.InterviewerName == ToInterviewer)))
			{
				// Both cases are reserved for the same group
				return true;
			}
			if ((string.IsNullOrEmpty(currentBestEntry.InterviewerName) || currentBestEntry.InterviewerName != entry.InterviewerName)
				&& (string.IsNullOrEmpty(currentBestEntry.GroupName) || currentBestEntry.GroupName != entry.GroupName))
			{
				// Neither group is the main group of the current interviewer, but both are groups of the current interviewer
				return currentBestEntry.GroupName != ToGroup && entry.GroupName != ToGroup && hasGroups
					&& Interviewer.Groups.Any(ivGrp => ivGrp.Name == currentBestEntry.GroupName)
					&& Interviewer.Groups.Any(ivGrp => ivGrp.Name == entry.GroupName);
			}
			return false;
		}
		/// <summary>
		/// Answers whether a case is more urgent for an interviewer than the current best one
		/// </summary>
		private bool MoreUrgent(DaybatchFileEntry entry, DaybatchFileEntry currentBestEntry, ref string selectionPath)
		{
			//	1) its SubPriority is higher (in which case we want that one)
			if (currentBestEntry.SubPriority < entry.SubPriority)
			{
				selectionPath += string.Format("\nFound better case {0} (more urgent because it has a higher SubPriority ({1} > {2})).", entry.PrimaryKey, entry.SubPriority, currentBestEntry.SubPriority);
				return true;
			}
			//	2) the SubPriority is equal:
			if (currentBestEntry.SubPriority == entry.SubPriority)
			{
				//	-- Check the number of dials: a case with less dials is preferred
				if (currentBestEntry.NrOfDials > entry.NrOfDials)
				{
					selectionPath += string.Format("\nFound better case {0} (more urgent because it has had less dials ({1} < {2})).", entry.PrimaryKey, entry.NrOfDials, currentBestEntry.NrOfDials);
					return true;
				}
				if (currentBestEntry.NrOfDials == entry.NrOfDials)
				{
					//	-- Compare the end time for (non-hard) appointments and the start time for hard appointments
					if (entry.NrOfDials == 0)
					{
						// EndTime - CurrentTime on both sides shares the same CurrentTime, so this
						// orders by EndTime alone. For example, ends at 10:20 versus 10:45 with
						// now at 10:00 gives 20 < 45 minutes, and the 10:20 case wins.
						if ((entry.StatusCode >= EntryStatusCode.SoftAppoint && entry.StatusCode <= EntryStatusCode.BusyMediumAppoint) && currentBestEntry.EndTime - CurrentTime > entry.EndTime - CurrentTime)
						{
							selectionPath += string.Format("\nFound better case {0} (more urgent because it is a (non-hard) appointment and there is less time left ({1} < {2}) and it hasn't been dialed yet).", 
																entry.PrimaryKey, 
																(entry.EndTime - CurrentTime).TotalMinutes, 
																(currentBestEntry.EndTime - CurrentTime).TotalMinutes);
							return true;
						}
						// With zero dials, a status at or above RingbackAppointmentMade is ranked
						// by the earlier start time. This check only runs when the end-time check
						// above did not pick the entry.
						if (entry.StatusCode >= EntryStatusCode.HardAppoint && currentBestEntry.StartTime > entry.StartTime)
						{
							selectionPath += string.Format("\nFound better case {0} (more urgent because it is a hard appointment and the start time ({1} < {2}) is earlier and it hasn't been dialed yet).", 
																entry.PrimaryKey, 
																entry.StartTime.ToShortTimeString(), 
																currentBestEntry.StartTime.ToShortTimeString());
							return true;
						}
					}
					else
					{
						// Once dialled, any status outside the AppointmentMade..Respondent_Busy
						// range is ranked by the earlier start time. Statuses inside that range
						// are ranked by the remaining time to their end time, checked next.
						if ((entry.StatusCode < EntryStatusCode.SoftAppoint || entry.StatusCode > EntryStatusCode.BusyMediumAppoint) && currentBestEntry.StartTime > entry.StartTime)
						{
							// Not a (non-hard) appointment but still has an earlier start time, so it had to wait less time (e.g. the case came in sooner)
							selectionPath += string.Format("\nFound better case {0} (more urgent because its start time ({1} < {2}) is earlier).", 
																entry.PrimaryKey, 
																entry.StartTime.ToShortTimeString(), 
																currentBestEntry.StartTime.ToShortTimeString());
							return true;
						}
						if ((entry.StatusCode >= EntryStatusCode.SoftAppoint && entry.StatusCode <= EntryStatusCode.BusyMediumAppoint) && currentBestEntry.EndTime - CurrentTime > entry.EndTime - CurrentTime)
						{
							// A (non-hard) appointment with less time left
							selectionPath += string.Format("\nFound better case {0} (more uregent because it is a (non-hard) appointment and there is less time left ({1} < {2})).", 
																entry.PrimaryKey, 
																(entry.EndTime - CurrentTime).TotalMinutes, 
																(currentBestEntry.EndTime - CurrentTime).TotalMinutes);
							return true;
						}
					}
				}
			}
			return false;
		}
	}
}
