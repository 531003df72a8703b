/*
 * Changes the status code of one daybatch case to the status named by the action and logs the old
 * and new values. ExecuteAction looks the case up by the formatted primary key and parses the new
 * status. It then updates the entry and writes it back, storing both statuses in fields that
 * GetEventsMessage reads at ActionEnd.
 */
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.Daybatch;
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.Enums;
using PritaNor.Blaise.Runtime.DataContract.Cati.Actions;
using PritaNor.Blaise.Runtime.DataContract.Common.ActionResult;
using PritaNor.Blaise.Runtime.DataContract.Cati;
using System;
namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.DoActions.VoidResponseDoActions
{

    #region Action

    internal class DoSetFormStatusAction : DoVoidResponseAction<ISetFormStatusAction>
    {
        /// <summary>
        /// Assigned only when the update succeeds; otherwise it keeps the enum's default value.
        /// </summary>
        private EntryStatusCode _previousStatus;
        /// <summary>
        /// Filled by Enum.TryParse, which sets it to the default value when parsing fails.
        /// </summary>
        private EntryStatusCode _newStatus;

        internal DoSetFormStatusAction(ISetFormStatusAction action)
            : base(action)
        { }

        internal DoSetFormStatusAction()
        { }

        #region ExecuteAction

        public override void ExecuteAction(DataContract.Cati.VoidResponse response)
        {
            string formattedPrimaryKey = GetFormattedPrimaryKey();
            DaybatchFileEntry actionInstanceEntry = DaybatchFile.GetEntry(formattedPrimaryKey);
            // Both conditions must hold: the key must be non-empty, and the status must parse;
            // TryParse also accepts numeric text such as "3" even if no member has that value.
            if (!string.IsNullOrEmpty(formattedPrimaryKey) &&
                Enum.TryParse(Action.GetNewStatusCode(), out _newStatus))
            {
                _previousStatus = actionInstanceEntry.StatusCode;
                actionInstanceEntry.StatusCode = _newStatus;
                DaybatchFile.UpdateDaybatchRecord(actionInstanceEntry, true);
            }
            else
            {
                response.Result = new ActionResult
                {
                    Result = ResultCode.Error,
                    ErrorMessage = string.Format("Could not set status to '{0}' for primary key '{1}'.", Action.GetNewStatusCode(), formattedPrimaryKey)
                };
                // Returning here keeps the Ok assignment below from overwriting the error.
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
            return "Set case status";
        }

        public override string GetEventsMessage(EventType eventType)
        {
            if (eventType == EventType.ActionEnd)
            {
                // After a failed run this reports the default status for both values.
                return string.Format("Set case StatusCode from {0} to {1}.", _previousStatus.ToString(), _newStatus.ToString());
            }
            return string.Empty;
        }
        #endregion
    }

    #endregion
}
