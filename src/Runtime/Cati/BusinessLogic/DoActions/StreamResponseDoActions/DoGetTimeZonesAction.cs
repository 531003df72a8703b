/*
 * Lists the time zones known to the host system as strings, either their display names or their
 * ids depending on Action.TimeZoneData. Any exception is recorded in the daybatch events table and
 * reported to the caller as Failed with a fixed message.
 */
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.DoActions.StringResponseDoActions;
using PritaNor.Blaise.Runtime.DataContract.Cati;
using PritaNor.Blaise.Runtime.DataContract.Cati.Actions;
using PritaNor.Blaise.Runtime.DataContract.Common.ActionResult;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.Enums;

namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.DoActions.StreamResponseDoActions
{
    /// <summary>
    /// The result is a StringResponse, not a stream, even though the type sits among the stream
    /// actions.
    /// </summary>
    internal class DoGetTimeZonesAction : DoStringResponseAction<GetTimeZonesAction>
    {
        #region Constructors

        internal DoGetTimeZonesAction(GetTimeZonesAction action) 
            : base(action)
        {
        }

        internal DoGetTimeZonesAction()
        {
        }

        #endregion

        #region Public Methods

        public override void ExecuteAction(StringResponse response)
        {
            try
            {
                // The list comes from the machine running this code, not from the CATI
                // specification's time zones.
                ReadOnlyCollection<TimeZoneInfo> timeZones = TimeZoneInfo.GetSystemTimeZones();
                
                List<string> temp = new List<string>();
                foreach (var timeZone in timeZones)
                {
                    // The comparison is exact and case-sensitive. Any value other than
                    // "DisplayName" or "Id", null included, adds nothing, so the result is an
                    // empty list that is still reported as Success.
                    if (Action.TimeZoneData == "DisplayName")
                    {
                        temp.Add(timeZone.DisplayName);
                    }
                    else if (this.Action.TimeZoneData == "Id")
                    {
                        temp.Add(timeZone.Id);
                    }
                }

                // The whole list is assigned at once, so a failure inside the loop leaves Strings
                // untouched.
                response.Strings = temp;
                response.GetResult().SetResult(ResultCode.Success);
            }
            catch (Exception ex)
            {
                // The exception text is prefixed with a readable description in the event record
                // only. The client gets the shorter message below.
                DaybatchFile.AddEventsRecord(EventType.Error, String.Empty, null, null, GetEventsUser(), GetEventsActionName(), false, "Error while retrieving available timezones. " + ex.ToString());
                response.GetResult().SetResult(ResultCode.Failed);
                response.GetResult().ErrorMessage = "Could not retrieve available timezones.";
            }
        }
        #endregion
    }
}
