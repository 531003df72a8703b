/*
 * Returns every entry of the current daybatch as a BinaryFormatter-serialised byte array in a
 * StreamResponse. It first checks that a daybatch exists for today's date in CATI time. On a
 * serialisation error it logs an event, sets a Failed result and rethrows. Otherwise it sets
 * Success with an empty error message.
 */
using PritaNor.Blaise.Runtime.DataContract.Cati;
using PritaNor.Blaise.Runtime.DataContract.Cati.Actions;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.Daybatch;
using PritaNor.Blaise.Runtime.DataContract.Common.ActionResult;
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.Timing;
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.Enums;

namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.DoActions.StreamResponseDoActions
{
    internal class DoGetDaybatchTableAction : DoStreamResponseAction<GetDaybatchTableAction>
    {
        #region Constructors

        internal DoGetDaybatchTableAction(GetDaybatchTableAction action)
            : base(action)
        {
        }

        internal DoGetDaybatchTableAction()
        {
        }

        #endregion

        #region Public Methods

        public override void ExecuteAction(StreamResponse response)
        {
            // The current UTC clock is converted into CATI time before the date is taken. Near
            // midnight, the CATI-zone day can differ from the UTC day, and the Julian number of
            // that local date picks the daybatch.
            var tzHelper = new TimeZoneHelper(CatiSpecification.TimeZoneCollection);
            if (DaybatchFile.DaybatchPresent(new JulianDate(tzHelper.ConvertUtcToCatiTime(Clock.GetCurrent())).JulianNumber))
            {
                // The entries are read only after presence is confirmed.
                IList<DaybatchFileEntry> entries = DaybatchFile.GetEntries();

                MemoryStream ms = new MemoryStream();
                BinaryFormatter bf = new BinaryFormatter();
                try
                {
                    // The whole list is serialised into memory in one go. It then becomes
                    // response.Data through ToArray, which copies the buffer.
                    bf.Serialize(ms, entries);
                    response.Data = ms.ToArray();
                }
                catch (SerializationException ex)
                {
                    DaybatchFile.AddEventsRecord(Enums.EventType.Error, String.Empty, null, null, GetEventsUser(), GetEventsActionName(), false, ex.ToString());
                    response.Result = new ActionResult
                    {
                        Result = ResultCode.Failed,
                        ErrorMessage = "Could not get daybatch table data. Error details have been logged."
                    };
                    // The Failed result is already on the response when the exception is rethrown.
                    // A caller that catches it can still read that result.
                    throw;
                }
                finally
                {
                    // The stream is closed on both the success path and the rethrow path.
                    ms.Close();
                }
                response.Result = new ActionResult
                {
                    Result = ResultCode.Success,
                    ErrorMessage = String.Empty
                };
            }
            else
            {
                // The absence of a daybatch is not logged to events.
                response.Result = new ActionResult
                {
                    Result = ResultCode.Failed,
                    ErrorMessage = "No daybatch present."
                };
            }
        }

        #endregion
    }
}
