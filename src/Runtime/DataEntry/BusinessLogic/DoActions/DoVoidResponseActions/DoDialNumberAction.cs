namespace PritaNor.Blaise.Runtime.DataEntry.BusinessLogic.DoActions.DoVoidResponseActions
{
    using PritaNor.Blaise.Runtime.DataContract.DataEntry2;
    using PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions;
    using PritaNor.Blaise.Layout.RenderInformation;
    using PritaNor.Blaise.Runtime.DataEntry2.ServerEvents;
    using PritaNor.Blaise.Runtime.DataContract.Common.State;
    using PritaNor.Blaise.Runtime.DataContract.Cati.Actions;
    using System;
    using PritaNor.Blaise.Runtime.DataEntry2.BusinessLogic.State;
    using SetDialedNumberAction201606 = PritaNor.Blaise.Runtime.DataContract.Cati.Actions.SetDialedNumberAction201606;

    /// <summary>
    /// The do dial number action class.
    /// </summary>
    internal class DoDialNumberAction : DoVoidResponseAction<IDialNumberAction>
    {
        /// <summary>
        /// Not read or written in the code shown here.
        /// </summary>
        private RenderState _renderState;

        /// <summary>
        /// Initializes a new instance of the <see cref="DoDialNumberAction"/> class.
        /// </summary>
        /// <param name="action">
        /// The action.
        /// </param>
        internal DoDialNumberAction(IDialNumberAction action)
            : base(action)
        {
        }

        /// <summary>
        /// Executes the action.
        /// </summary>
        /// <returns>
        /// The contract response.
        /// </returns>
        public override VoidResponse ExecuteAction()
        {
            // get session
            var interviewState = this.Action.State;
            // Without cached server variables nothing is recorded, no event is sent, and an empty
            // response is still returned.
            ServerVariables serverVariables = SessionStateCache.Instance.GetServerVariables(interviewState.RuleSessionId);
            if (serverVariables != null)
            {
                // The dialed number is stored in the session before anything is sent, so it stays
                // in the session even if the calls below throw.
                serverVariables.SetString("Cati.DialedNumber", this.Action.Number);

                // get data from session
                string mainInstrumentId = serverVariables.GetString("Cati.MainInstrumentId");
                string primaryKey = serverVariables.GetString("Cati.PrimaryKeyValue");
                // A missing call number counts as the first call.
                int? callNr = serverVariables.GetNullableNumber("Cati.CallNr");
                if (callNr == null)
                {
                    callNr = 1;
                }
                // A missing dial number counts as the first dial.
                int? dialNr = serverVariables.GetNullableNumber("Cati.DialNr");
                if (dialNr == null)
                {
                    dialNr = 1;
                }
                // A missing busy count counts as no busy dials so far.
                int? busyDials = serverVariables.GetNullableNumber("Cati.BusyDials");
                if (busyDials == null)
                {
                    busyDials = 0;
                }

                // send event
                this.SendDialNumberRequestEvent(this.Action.State, mainInstrumentId, primaryKey, this.Action.Number, this.Action.Interviewer, this.Action.AdditionalInfo);

                // tell the cati-service that we have dialed the number
                this.SendDialedNumberToCatiService(mainInstrumentId, primaryKey, callNr.Value, dialNr.Value, busyDials.Value, this.Action.Number);
            }

            // An empty response is returned on both paths and its Result is not set here.
            return new VoidResponse();
        }

        /// <summary>
        /// Sends the event.
        /// </summary>
        /// <param name="interviewState">
        /// State of the interview.
        /// </param>
        /// <param name="mainInstrumentId">
        /// The main instrument id.
        /// </param>
        /// <param name="primaryKey">
        /// The primary key.
        /// </param>
        /// <param name="number">
        /// The number.
        /// </param>
        /// <param name="interviewer">
        /// The interviewer.
        /// </param>
        /// <param name="additionalInfo">
        /// The additional Info.
        /// </param>
        private void SendDialNumberRequestEvent(InterviewState interviewState, string mainInstrumentId, string primaryKey, string number, string interviewer, string additionalInfo)
        {
            // send event
            var dialNumberRequestEvent = EventsHelper.CreateEvent(CatiEventKind.DialNumberRequested, mainInstrumentId, interviewState, interviewer, primaryKey) as DialNumberRequestedCatiEvent;
            // The event from CreateEvent is cast with "as"; if its type does not match, this line
            // throws a NullReferenceException.
            dialNumberRequestEvent.Number = number;
            dialNumberRequestEvent.AdditionalInfo = additionalInfo;
            EventsHelper.NotifyEvent(dialNumberRequestEvent, interviewState.ServerPark, false);
        }

        /// <summary>
        /// Sends the dialed number to cati service.
        /// </summary>
        /// <param name="instrumentId">
        /// The instrument id.
        /// </param>
        /// <param name="primaryKey">
        /// The primary key.
        /// </param>
        /// <param name="callNumber">
        /// The call number.
        /// </param>
        /// <param name="dialNumber">
        /// The dial number.
        /// </param>
        /// <param name="busyDials">
        /// The busy dials.
        /// </param>
        /// <param name="dialedNumber">
        /// The dialed number.
        /// </param>
        private void SendDialedNumberToCatiService(string instrumentId, string primaryKey, int callNumber, int dialNumber, int busyDials, string dialedNumber)
        {
            // Guid.Parse throws a FormatException when the main instrument id is null or not a
            // GUID; the event above has already been sent by then.
            var action = new SetDialedNumberAction201606()
            {
                MainInstrumentId = Guid.Parse(instrumentId),
                ServerPark = this.Action.State.ServerPark,
                CallNumber = callNumber,
                DialNumber = dialNumber,
                BusyDials = busyDials,
                InstrumentId = instrumentId,
                PrimaryKeyValue = primaryKey,
                DialedNumber = dialedNumber
            };
            // The call is sent only in the 2016 format, without the version check that the close
            // session action uses.
            this.CreateCatiProxy().SendVoidResponse201606(action);
        }
    }
}
