/*
 * Applies a partial update to one daybatch case. Each value the action carries is copied onto the
 * entry found by the formatted primary key, and every applied change is recorded as an
 * UpdatedField. The entry is written back once at the end; if no value applied, nothing is written
 * and the response carries an error. GetEventsMessage later turns the recorded changes into
 * per-field log text at ActionEnd, so it depends on ExecuteAction having run on the same instance.
 */
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.Daybatch;
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.Enums;
using PritaNor.Blaise.Runtime.DataContract.Cati.Actions;
using PritaNor.Blaise.Runtime.DataContract.Common.ActionResult;
using PritaNor.Blaise.Runtime.DataContract.Cati;
using System;
using System.Collections.Generic;
namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.DoActions.VoidResponseDoActions
{

    #region Action

    internal class DoUpdateDaybatchEntryAction : DoVoidResponseAction<UpdateDaybatchEntryAction>
    {
        /// <summary>
        /// Accumulates across calls on the same instance, because it is created once with the
        /// object, not per ExecuteAction.
        /// </summary>
        private List<UpdatedField> _updates = new List<UpdatedField>();

        internal DoUpdateDaybatchEntryAction(UpdateDaybatchEntryAction action)
            : base(action)
        { }

        internal DoUpdateDaybatchEntryAction()
        { }

        #region ExecuteAction

        public override void ExecuteAction(DataContract.Cati.VoidResponse response)
        {
            string formattedPrimaryKey = GetFormattedPrimaryKey();
            DaybatchFileEntry actionInstanceEntry = DaybatchFile.GetEntry(formattedPrimaryKey);

            // Counts applied fields; zero means the action carried nothing usable and triggers the
            // error branch.
            int writeActions = 0;

            //Future Status Code
            EntryStatusCode statusCode;
            // FutureStatusCode is applied only when it is non-empty, parses to EntryStatusCode and
            // differs from the current value; setting the same status counts as no change.
            if (!string.IsNullOrEmpty(Action.FutureStatusCode) &&
                Enum.TryParse(Action.FutureStatusCode, out statusCode) && actionInstanceEntry.FutureStatusCode != statusCode)
            {
                EntryStatusCode originalStatus = actionInstanceEntry.FutureStatusCode;
                actionInstanceEntry.FutureStatusCode = statusCode;
                writeActions++;
                _updates.Add(new UpdatedField("FutureStatusCode", originalStatus.ToString(), statusCode.ToString()));
            }

            //Start Time
            if (Action.StartTime.HasValue)
            {
                // Unlike status, group and interviewer, times are applied and counted even when
                // they equal the current value.
                DateTime originalTime = actionInstanceEntry.StartTime;
                actionInstanceEntry.StartTime = Action.StartTime.Value;
                writeActions++;
                // ToShortTimeString drops the date and follows the current culture, so a change of
                // date with the same clock time logs identical old and new values.
                _updates.Add(new UpdatedField("StartTime", originalTime.ToShortTimeString(), Action.StartTime.Value.ToShortTimeString()));
            }

            //End Time
            if (Action.EndTime.HasValue)
            {
                DateTime originalTime = actionInstanceEntry.EndTime;
                actionInstanceEntry.EndTime = Action.EndTime.Value;
                writeActions++;
                _updates.Add(new UpdatedField("EndTime", originalTime.ToShortTimeString(), Action.EndTime.Value.ToShortTimeString()));
            }

            //Group
            if (Action.Group != null && Action.Group != actionInstanceEntry.GroupName)
            {
                // A null Group means leave unchanged; any other differing value, including an
                // empty string, replaces the current name.
                string originalGroup = actionInstanceEntry.GroupName;
                actionInstanceEntry.GroupName = Action.Group;
                // Reached only with an empty string, since null was ruled out above; the stored
                // name becomes string.Empty.
                if (string.IsNullOrEmpty(Action.Group))
                {
                    actionInstanceEntry.GroupName = string.Empty;
                }
                writeActions++;
                // A null original is logged as empty so that GetEventsMessage uses the "was empty"
                // wording; e.g. Group null to "A" logs "Group changed to 'A' (was empty)."
                _updates.Add(new UpdatedField("Group", originalGroup ?? string.Empty, Action.Group));
            }

            //Interviewer
            if (Action.Interviewer != null && Action.Interviewer != actionInstanceEntry.InterviewerName)
            {
                // Interviewer follows the same rules as Group: null skips it, and a differing
                // value or an empty string replaces it.
                string originalInterviewer = actionInstanceEntry.InterviewerName;
                actionInstanceEntry.InterviewerName = Action.Interviewer;
                if (string.IsNullOrEmpty(Action.Interviewer))
                {
                    actionInstanceEntry.InterviewerName = string.Empty;
                }
                writeActions++;
                _updates.Add(new UpdatedField("Interviewer", originalInterviewer ?? string.Empty, Action.Interviewer));
            }

            //SubPriority
            if (Action.SubPriority.HasValue)
            {
                // SubPriority and the dial counters are written whenever present, with no range
                // check and no comparison to the current value.
                int originalSubPriority = actionInstanceEntry.SubPriority;
                actionInstanceEntry.SubPriority = Action.SubPriority.Value;
                writeActions++;
                _updates.Add(new UpdatedField("SubPriority", originalSubPriority.ToString(), Action.SubPriority.Value.ToString()));
            }

            //NrOfDials
            if (Action.NrOfDials.HasValue)
            {
                int originalNrOfDials = actionInstanceEntry.NrOfDials;
                actionInstanceEntry.NrOfDials = Action.NrOfDials.Value;
                writeActions++;
                _updates.Add(new UpdatedField("NrOfDials", originalNrOfDials.ToString(), Action.NrOfDials.Value.ToString()));
            }

            //NrOfBusyDials
            if (Action.NrOfBusyDials.HasValue)
            {
                int originalNrOfBusyDials = actionInstanceEntry.NrOfBusyDials;
                actionInstanceEntry.NrOfBusyDials = Action.NrOfBusyDials.Value;
                writeActions++;
                _updates.Add(new UpdatedField("NrOfBusyDials", originalNrOfBusyDials.ToString(), Action.NrOfBusyDials.Value.ToString()));
            }

            // One write covers all changed fields, so the record is saved at most once per action.
            if (writeActions > 0)
            {
                DaybatchFile.UpdateDaybatchRecord(actionInstanceEntry, true);
            }
            else
            {
                // The message uses the action's raw PrimaryKeyValue, not the formatted key used
                // for the lookup.
                response.Result = new ActionResult
                {
                    Result = ResultCode.Error,
                    ErrorMessage = string.Format("No valid values found to update for case with primary key '{0}'.", Action.PrimaryKeyValue)
                };
                // Returning keeps the Ok assignment below from replacing the error.
                return;
            }

            response.Result = new ActionResult { Result = ResultCode.Ok, ErrorMessage = string.Empty };
        }

        #endregion

        #region Events

        public override string GetEventsPrimaryKey()
        {
            return GetFormattedPrimaryKey();
        }

        public override string GetEventsActionName()
        {
            return "Update daybatch record";
        }

        public override string GetEventsMessage(EventType eventType)
        {
            string message = string.Empty;
            switch (eventType)
            {
                case EventType.ActionEnd:
                    if (_updates.Count > 0)
                    {
                        // Plural suffix for more than one change, e.g. two updates give "Updated
                        // fields: ".
                        message = "Updated field" + (_updates.Count > 1 ? "s" : string.Empty) + ": ";

                        foreach (UpdatedField updatedField in _updates)
                        {
                            // Old values recorded as empty, such as a former null group, get the
                            // "was empty" wording instead of a from/to pair.
                            if (string.IsNullOrEmpty(updatedField.OldValue))
                            {
                                message += string.Format("{0} changed to '{1}' (was empty).\n", updatedField.FieldName, updatedField.NewValue);
                            }
                            else
                            {
                                // For SubPriority 1 to 3 this appends "SubPriority changed from
                                // '1' to '3'" followed by a newline and then a period.
                                message += string.Format("{0} changed from '{1}' to '{2}'\n.", updatedField.FieldName, updatedField.OldValue,
                                    updatedField.NewValue);
                            }
                        }
                    }
                    break;
                default:
                    break;
            }

            return message;
        }

        /// <summary>
        /// Holds one applied change as display strings: the field name, the value before and the
        /// value after.
        /// </summary>
        private class UpdatedField
        {
            public UpdatedField(string fieldName, string oldValue, string newValue)
            {
                FieldName = fieldName;
                OldValue = oldValue;
                NewValue = newValue;
            }

            public string FieldName { get; set; }
            public string OldValue { get; set; }
            public string NewValue { get; set; }
        }
        #endregion
    }

    #endregion
}
