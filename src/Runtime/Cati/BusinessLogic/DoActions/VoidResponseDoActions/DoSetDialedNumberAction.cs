/*
 * Records the number actually dialed for a call in the daybatch dial history and logs it.
 * ExecuteAction writes straight to DaybatchFile, and the event methods expose the raw primary key
 * and the dialed number.
 */
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.Enums;
using PritaNor.Blaise.Runtime.DataContract.Cati.Actions;
using PritaNor.Blaise.Runtime.DataContract.Cati;
using System;
namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.DoActions.VoidResponseDoActions
{

    #region Action

    internal class DoSetDialedNumberAction : DoVoidResponseAction<ISetDialedNumberAction>
    {
        internal DoSetDialedNumberAction(ISetDialedNumberAction action)
            : base(action)
        { }

        internal DoSetDialedNumberAction()
        { }

        #region ExecuteAction

        /// <summary>
        /// Guid.Parse throws a FormatException when InstrumentId is not a GUID, so a malformed id
        /// stops the action before the dial history is touched.
        /// </summary>
        public override void ExecuteAction(DataContract.Cati.VoidResponse response)
        {
            //Update the dial-history with the dialed number
            DaybatchFile.UpdateDialHistoryDialedNumber(Guid.Parse(Action.InstrumentId), Action.PrimaryKeyValue,
                Action.CallNumber, Action.DialNumber, Action.BusyDials, Action.DialedNumber);
        }

        #endregion

        #region Events
        public override string GetEventsMessage(EventType eventType)
        {
            if (eventType == EventType.ActionEnd)
            {
                // For dialed number 123 the text is "Dialed number '123' ", trailing space
                // included.
                return string.Format("Dialed number '{0}' ", Action.DialedNumber);
            }
            return string.Empty;
        }

        public override string GetEventsPrimaryKey()
        {
            // The raw primary key is returned here, without the formatting that
            // GetFormattedPrimaryKey applies in other actions.
            return Action.PrimaryKeyValue;
        }

        public override string GetEventsActionName()
        {
            return "Set Dialed Number";
        }
        #endregion
    }

    #endregion
}
