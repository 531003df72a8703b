using System.Linq;
using PritaNor.Blaise.Constants;
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.Daybatch;
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.Enums;
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.Timing;
using PritaNor.Blaise.Runtime.DataContract.Cati;
using PritaNor.Blaise.Runtime.DataContract.Cati.Actions;
using PritaNor.Blaise.Runtime.DataContract.Common.ActionResult;

namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.DoActions.VoidResponseDoActions
{
	/// <summary>
	/// This is the implementation of IDoAction for this action.
	/// Add record to daybatch file, using data in main database.
	/// </summary>
	internal class DoAddDaybatchRecordAction : DoVoidResponseAction<IAddDaybatchRecordAction>
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="action">The action to be executed.</param>
		internal DoAddDaybatchRecordAction(IAddDaybatchRecordAction action)
			: base(action)
		{
		}

		/// <summary>
		/// This executes the action of adding a record to the daybatch.
		/// </summary>
		/// <param name="response">
		///     The response from the 'other' service which is part of a client/server environment.
		///     This response may be added to by this call. If no response is needed, specify 
		///     null as parameter. This means that when the response from the 'other' service is
		///     passed on, the response will be automatically obtained.
		/// </param>
		public override void ExecuteAction(VoidResponse response)
        {
            // Both are null when the action had an empty instrument id, because the base
            // constructor then skips loading them.
            if (this.MainDataModel == null || this.DaybatchFile == null)
            {
                response.Result = new ActionResult()
                {
                    Result = ResultCode.SystemError,
                    ErrorMessage =
                        "Cannot add case to daybatch because there is no daybatch file instance or datamodel available."
                };

                return;
            }

            string primaryKey = this.GetFormattedPrimaryKey();
            // The base method returns null only for a null datamodel, and that case is already
            // ruled out above, so the next check guards the contract rather than a missing row.
            DataRecordSource dataRecordSource = this.GetDataRecord(this.MainDataModel, this.Action.MainInstrumentId, primaryKey, this.Action.ServerPark);

            if (dataRecordSource == null)
            {
                response.Result = new ActionResult()
                {
                    Result = ResultCode.SystemError, 
                    ErrorMessage = "Cannot add case to daybatch because the corresponding record could not be found in the main database."
                };

                return;
            }

            // Check daybatch for current time.
            if (this.CatiSpecification != null)
            {
                TimeZoneHelper timeHelper = new TimeZoneHelper(this.CatiSpecification.TimeZoneCollection);
                var currentJulianDate = new JulianDate(timeHelper.ConvertUtcToCatiTime(this.Clock.GetCurrent()));

                // The daybatch must match today's CATI date; a daybatch left over from an earlier
                // day is refused.
                if (!this.DaybatchFile.DaybatchPresent(currentJulianDate.JulianNumber))
                {
                    response.Result = new ActionResult()
                    {
                        Result = ResultCode.SystemError, 
                        ErrorMessage = string.Format("There is no valid daybatch to add case '{0}' to. Please create a daybatch first.", primaryKey)
                    };

                    return;
                }
            }

            // Add record to daybatch
            if (this.DaybatchFile.GetEntry(primaryKey) != null)
            {
                response.Result = new ActionResult()
                {
                    Result = ResultCode.SystemError, 
                    ErrorMessage = string.Format("Case '{0}' is already in the current daybatch.", primaryKey)
                };

                return;
            }

            // Get provider for case identity.
            var identityProvider = this.GetIdentityProvider(this.MainInstrumentConfiguration, true);

            // Create CATI case for the record.
            var catiCase = new CatiCase(this.CatiSpecification, dataRecordSource.DataRecord, identityProvider);

            // Add case to daybatch.
            var newEntry = new DaybatchFileEntry();

            var dataProvider = new CaseDataProvider(this.MainDataModel, this.DataService, this.SessionService, this.MainInstrumentConfiguration);
            var creator = new DaybatchCreator(new JulianDate(this.DaybatchFile.DayForDaybatch), this.CatiSpecification, dataProvider, this.DaybatchFile, this.MainInstrumentConfiguration, identityProvider);

            // Get case info record.
            var caseInfoRecord = this.DaybatchFile.GetCaseInfo(null, null, null, primaryKey).FirstOrDefault();

            newEntry.PrimaryKey = primaryKey;
            newEntry.InstrumentId = this.Action.MainInstrumentId;
            newEntry.StatusCode = EntryStatusCode.NotActive;

            newEntry.NrOfDials = 0;
            newEntry.NrOfBusyDials = 0;
            newEntry.SliceInfo = string.Empty;
            newEntry.DialTime = Constants.Cati.MinDbDate;
            newEntry.InterviewerName = string.Empty;
            newEntry.GroupName = string.Empty;
            newEntry.TimeZoneCode = caseInfoRecord.GetTimeZone();

            // The call window is derived from the case's time zone, so cases in different zones
            // get different start and end times.
            newEntry.StartTime = creator.GetFirstCallTime(newEntry.TimeZoneCode);
            newEntry.EndTime = creator.GetLastCallTime(newEntry.TimeZoneCode);

            newEntry.QuotaIndex = catiCase.GetQuotaIndex();
            newEntry.SubPriority = catiCase.GetSubPriority();
            newEntry.SortIndex = GetNewSortIndex();

            // A super appointment marks the entry SuperAppoint at once; in both branches the
            // future status falls back to Default.
            if (this.Action.GetSuperAppointment())
            {
                newEntry.StatusCode = EntryStatusCode.SuperAppoint;
                newEntry.FutureStatusCode = EntryStatusCode.Default;
            }
            else
            {
                newEntry.StatusCode = EntryStatusCode.NotActive;
                newEntry.FutureStatusCode = EntryStatusCode.Default;
            }

            // The method always returns normally; a failed add is reported only through the result
            // code.
            bool result = this.DaybatchFile.AddDaybatchRecord(newEntry);

            if (response != null)
                response.Result = new ActionResult()
                {
                    Result = result ? ResultCode.Success : ResultCode.SystemError,
                    ErrorMessage = result ? string.Empty : "Could not add record."
                };
        }

        /// <summary>
        /// Gets SortIndex for new record. This is a sequential number which is max(daybatch)+1.
        /// </summary>
        /// <returns>Integer containing new sort index.</returns>
        private int GetNewSortIndex()
        {
            // An empty daybatch starts at 0; otherwise, for indices 0, 3 and 7 the new index is 8.
            // Gaps are not filled.
            int sortIndex = 0;

            // Get daybatch file entries.
            var entries = this.DaybatchFile.GetEntries().ToList();

            // Determine max sortindex
            if (entries.Any())
            {
                sortIndex = entries.Max(entry => entry.SortIndex) + 1;
            }

            return sortIndex;
        }

        /// <summary>
        /// Create message for events file. 
        /// </summary>
        /// <param name="eventType">Type of event to add message for.</param>
        /// <returns>String containing description of event.</returns>
        public override string GetEventsMessage(EventType eventType)
        {
            // This action writes nothing at start, only when it ends.
            if (eventType == EventType.ActionEnd)
            {
                return string.Format("Added case '{0}' to the daybatch.", this.GetFormattedPrimaryKey());
            }

            return string.Empty;
        }

        /// <summary>
        /// Gets the primary key for the parameters of the action.
        /// </summary>
        /// <returns>Primary key as string, or empty string.</returns>
        public override string GetEventsPrimaryKey()
        {
            return base.GetFormattedPrimaryKey();
        }

        /// <summary>
        /// Gets the name of the action. Used in events.
        /// </summary>
        /// <returns>Name of action.</returns>
        public override string GetEventsActionName()
        {
            return "Add daybatch record";
        }
    }
}
