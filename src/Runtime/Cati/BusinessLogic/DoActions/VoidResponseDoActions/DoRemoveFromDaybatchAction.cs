/*
 * Removes one case from the daybatch file, reporting the outcome in the response's ActionResult.
 * ExecuteAction runs its checks in order and returns early on the first one that fails. The main
 * data model and daybatch file must exist. When a CATI specification is loaded, a daybatch must
 * exist for today's Julian day in CATI time. The case must be in the daybatch before it is
 * removed. The same formatted primary key drives the lookup, the removal and the event texts.
 */
namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.DoActions.VoidResponseDoActions
{
    using DataContract.Common.ActionResult;

    using Enums;

    using Timing;

    /// <summary>
    ///     The <see cref="DoRemoveFromDaybatchAction"/> class.
    /// </summary>
    internal class DoRemoveFromDaybatchAction : DoVoidResponseAction<DataContract.Cati.Actions.RemoveFromDaybatchAction201606>
    {
        #region Constructors and Destructors

        /// <summary>
        ///     Initializes a new instance of the <see cref="DoRemoveFromDaybatchAction"/> class.
        /// </summary>
        /// <param name="action">
        /// The action.
        /// </param>
        internal DoRemoveFromDaybatchAction(DataContract.Cati.Actions.RemoveFromDaybatchAction201606 action)
            : base(action)
        {
        }

        #endregion
     
        #region Public Methods and Operators

        /// <summary>
        /// The execute action.
        /// </summary>
        /// <param name="response">
        /// The response.
        /// </param>
        public override void ExecuteAction(DataContract.Cati.VoidResponse response)
        {
            // Both are needed by every later step; if either is missing, failure is returned
            // before any key is formatted.
            if (this.MainDataModel == null || this.DaybatchFile == null)
            {
                response.Result = new ActionResult
                                      {
                                          Result = ResultCode.Failure,
                                          ErrorMessage = 
                                              "Cannot remove case from daybatch because there is no daybatch file instance or datamodel available.", 
                                      };
                return;
            }

            // Formatted once and reused for the entry lookup, the removal and the error messages.
            string formattedKey = this.GetFormattedPrimaryKey();
            // Without a CATI specification there are no time zones to work out today's date, so
            // the day check is skipped; the entry check below still runs.
            if (CatiSpecification != null)
            {
                var timeZoneHelper = new TimeZoneHelper(CatiSpecification.TimeZoneCollection);
                // The clock's UTC time is converted to CATI time before the Julian day is taken,
                // so the date checked follows the specification's time zones rather than UTC.
                var date = new JulianDate(timeZoneHelper.ConvertUtcToCatiTime(this.Clock.GetCurrent()));
                if (!this.DaybatchFile.DaybatchPresent(date.JulianNumber))
                {
                    response.Result = new ActionResult
                    {
                        Result = ResultCode.Failure,
                        ErrorMessage = string.Format("There is no valid daybatch to remove case '{0}' from.", formattedKey), 
                    };
                    return;
                }
            }
            // A missing entry gets its own message, separate from the generic text used when
            // removal itself fails.
            if (this.DaybatchFile.GetEntry(formattedKey) == null)
            {
                response.Result = new ActionResult
                {
                    Result = ResultCode.Failure,
                    ErrorMessage = string.Format("Case '{0}' is not in the current daybatch.", formattedKey), 
                };
                return;
            }

            bool result = this.DaybatchFile.RemoveDaybatchRecord(formattedKey);
            // The boolean from RemoveDaybatchRecord alone picks Success with an empty message or
            // Failure with a generic one.
            response.Result = new ActionResult {Result = result ? ResultCode.Success : ResultCode.Failure, ErrorMessage = result ? string.Empty : "Could not remove record."};
        }

        /// <summary>
        /// The get events primary key.
        /// </summary>
        /// <returns>
        /// The events primary key.
        /// </returns>
        public override string GetEventsPrimaryKey()
        {
            return base.GetFormattedPrimaryKey();
        }

        /// <summary>
        /// The get events message.
        /// </summary>
        /// <param name="eventType">
        /// The event type.
        /// </param>
        /// <returns>
        /// The events message.
        /// </returns>
        public override string GetEventsMessage(EventType eventType)
        {
            // Only the end event carries text, built from the key alone; other event types get an
            // empty string.
            if (eventType == EventType.ActionEnd)
            {
                return string.Format("Removed case '{0}' from the daybatch.", this.GetFormattedPrimaryKey());
            }

            return string.Empty;
        }

        public override string GetEventsActionName()
        {
            return "Remove daybatch record";
        }
        #endregion
    }
}
