/*
 * Returns the events records of the current daybatch, optionally capped by the action's
 * MaxResults, as a BinaryFormatter-serialised byte array. It first checks for a daybatch on
 * today's CATI-time date and fails early if there is none. A serialisation error is logged, marked
 * Failed and rethrown.
 */
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.Daybatch;
using PritaNor.Blaise.Runtime.DataContract.Cati;
using PritaNor.Blaise.Runtime.DataContract.Cati.Actions;
using PritaNor.Blaise.Runtime.DataContract.Common.ActionResult;
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.Timing;
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.Enums;

namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.DoActions.StreamResponseDoActions
{
    internal class DoGetEventsTableAction : DoStreamResponseAction<GetEventsTableAction>
    {
        #region Constructors

        internal DoGetEventsTableAction(GetEventsTableAction action)
            : base(action)
        {
        }

        internal DoGetEventsTableAction()
        {
        }

        #endregion

        #region Public Methods

        public override void ExecuteAction(StreamResponse response)
        {
            var tzHelper = new TimeZoneHelper(CatiSpecification.TimeZoneCollection);
            // The date check works as in DoGetDaybatchTableAction: UTC now is converted to CATI
            // time, and the Julian day number of that date is used.
            if (!DaybatchFile.DaybatchPresent(new JulianDate(tzHelper.ConvertUtcToCatiTime(Clock.GetCurrent())).JulianNumber))
            {
                response.Result = new ActionResult
                {
                    Result = ResultCode.Failed,
                    ErrorMessage = "No daybatch file available."
                };
                // Returning early keeps GetEvents from running when no daybatch file exists.
                return;
            }

            // The filter arguments are fixed as null, "" and "". When MaxResults has no value, -1
            // is passed, and when it has one, that number is passed through unchanged.
            IList<EventRecord> eventsTable = DaybatchFile.GetEvents(null, "", "", this.Action.MaxResults.HasValue ? this.Action.MaxResults.Value : -1);
            
            MemoryStream ms = new MemoryStream();
            BinaryFormatter bf = new BinaryFormatter();
            try
            {
                // The events list is serialised whole into memory. response.Data receives a copy
                // of the buffer.
                bf.Serialize(ms, eventsTable);
                response.Data = ms.ToArray();
            }
            catch (SerializationException ex)
            {
                DaybatchFile.AddEventsRecord(Enums.EventType.Error, string.Empty, null, null, GetEventsUser(), GetEventsActionName(), false, ex.ToString());
                response.Result = new ActionResult
                {
                    Result = ResultCode.Failed,
                    ErrorMessage = "Could not get events table data. Error details have been logged."
                };
                // The response already holds the Failed result when the exception propagates.
                throw;
            }
            finally
            {
                // The stream is closed whether serialisation succeeded or threw.
                ms.Close();
            }
            // Success is only reached when serialisation completed without an exception.
            response.Result = new ActionResult
            {
                Result = ResultCode.Success,
                ErrorMessage = string.Empty
            };
        }

        #endregion
    }
}
