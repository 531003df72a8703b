/*
 * Fills a summary response from today's daybatch. "Today" is the Julian day number of the current
 * clock time after conversion from UTC to the CATI time zone of the specification. If no daybatch
 * exists for that day, the result is a generic failure and nothing is logged. Otherwise
 * ManagementInfo builds the summary for the requested name, which is converted to the dictionary
 * shape of the response's concrete type. An exception during this is logged as an error event and
 * reported as a generic failure.
 */
using System;
using PritaNor.Blaise.Meta.ValueTypes;
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.Daybatch;
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.Timing;
using PritaNor.Blaise.Runtime.Cati.IServiceContract;
using PritaNor.Blaise.Runtime.DataContract.Cati;
using SummaryInfo = PritaNor.Blaise.Runtime.Cati.BusinessLogic.Daybatch.SummaryInfo;
using PritaNor.Blaise.Runtime.DataContract.Common.ActionResult;
using PritaNor.Blaise.Shared.AssemblyConfiguration;

namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.DoActions.ActionResponseDoActions
{
    internal class DoSummaryResponseAction : DoResponseAction<DataContract.Cati.Actions.SummaryResponseAction, ISummaryResponse>
    {
        #region constructors

        internal DoSummaryResponseAction(DataContract.Cati.Actions.SummaryResponseAction action)
            : base(action)
        { }

        internal DoSummaryResponseAction()
        { }

        #endregion

        #region overrides of DoResponseAction<SummaryResponseAction,ISummaryResponse>

        public override bool LogToEvents()
        {
            return false;
        }

        public override void ExecuteAction(ISummaryResponse response)
        {
            var timeZoneHelper = new TimeZoneHelper(CatiSpecification.TimeZoneCollection);
            // The day is taken in CATI time, not UTC, so a moment shortly after midnight UTC can
            // still fall on the previous day in a zone behind UTC.
            JulianDate julianDayToday = new JulianDate(timeZoneHelper.ConvertUtcToCatiTime(Clock.GetCurrent()));

            if (DaybatchFile != null && DaybatchFile.DaybatchPresent(julianDayToday.JulianNumber))
            {
                try
                {
                    SummaryInfo summaryInfo = null;

                    var mgmntInfo = new ManagementInfo(CatiSpecification, this.DaybatchFile);
                    summaryInfo = mgmntInfo.GetSummaryInfo(true, Action.SummaryName);

                    // Types are checked in this order and the first match wins; a response of none
                    // of these types gets no dictionary but still ends with Success.
                    if (response is SummaryResponse201606)
                    {
                        SummaryInfoCollectionDictionary201606 summaryInfoCollectionDictionary = SummaryInfo.Convert201606(summaryInfo);
                        (response as SummaryResponse201606).SummaryDictionary = summaryInfoCollectionDictionary;
                    }
                    else if (response is SummaryResponse201603)
                    {
                        SummaryInfoCollectionDictionary201603 summaryInfoCollectionDictionary = SummaryInfo.Convert201603(summaryInfo);
                        (response as SummaryResponse201603).SummaryDictionary = summaryInfoCollectionDictionary;
                    }
                    else if (response is SummaryResponse)
                    {
                        SummaryInfoCollectionDictionary summaryInfoCollectionDictionary = SummaryInfo.Convert(summaryInfo);
                        (response as SummaryResponse).SummaryDictionary = summaryInfoCollectionDictionary;
                    }
                }
                catch (Exception e)
                {
                    // Unlike the field-data action, this event records the user from
                    // GetEventsUser.
                    DaybatchFile.AddEventsRecord(Enums.EventType.Error, string.Empty, null, null, GetEventsUser(), GetEventsActionName(), false, e.ToString());
                    response.GetResult().SetResult(ResultCode.GenericFailure);
                    response.GetResult().ErrorMessage = "Error while creating ManagementInfo response. Error details have been logged.";
                    return;
                }
            }
            else
            {
                // This branch sets the failure without writing an event record.
                response.GetResult().SetResult(ResultCode.GenericFailure);
                response.GetResult().ErrorMessage = "No daybatch file available for the selected survey.";
                return;
            }

            // Reached only when a daybatch exists for today and building the summary did not
            // throw.
            response.GetResult().SetResult(ResultCode.Success);
        }

        #endregion
    }
}
