namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.DoActions.VoidResponseDoActions
{
    using System;
    using System.Collections.Generic;

    using DataContract.Cati.Actions;

    using Enums;

    using Specification;
    using Specification.IO;

    using IO = Specification.IO;

    /// <summary>
    ///     The <see cref="DoSetCatiSpecificationAppointmentParametersAction"/> class.
    /// </summary>
    internal class DoSetCatiSpecificationAppointmentParametersAction : DoVoidResponseAction<SetCatiSpecificationAppointmentParametersAction>
    {
        /// <summary>
        /// Set only when appointment parameters are given; otherwise it stays null and the end
        /// event message is empty.
        /// </summary>
        private List<IO.SpecificationComparer.Variance> _variances;

        #region Constructors and Destructors

        /// <summary>
        ///     Initializes a new instance of the <see cref="DoSetCatiSpecificationAppointmentParametersAction"/> class.
        /// </summary>
        /// <param name="action">
        /// The action.
        /// </param>
        internal DoSetCatiSpecificationAppointmentParametersAction(SetCatiSpecificationAppointmentParametersAction action)
            : base(action)
        {
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="DoSetCatiSpecificationAppointmentParametersAction"/> class.
        /// </summary>
        internal DoSetCatiSpecificationAppointmentParametersAction()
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
            var x = CatiSpecification;
            if (Action.AppointmentParameters != null)
            {
                // Updates the current specification in place with the new appointment parameters
                // and returns the differences for the log message.
                this._variances = CatiSpecificationHelper.UpdateCatiSpecification(CatiSpecification, Action.AppointmentParameters);
                // Saves the updated specification for the main instrument so that the changed
                // appointment settings are kept.
                this.SetCatiSpecification(this.MainInstrumentConfiguration, CatiSpecification);
            }

            // Reports success even when no appointment parameters were supplied and nothing
            // changed.
            response.Result = new DataContract.Common.ActionResult.ActionResult { Result = DataContract.Common.ActionResult.ResultCode.Success, ErrorMessage = string.Empty };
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
            string message = string.Empty;
            if (eventType == EventType.ActionEnd)
            {
                // Reuses the formatter from DoSetCatiSpecificationAction so both actions log their
                // changes in the same format.
                message += DoSetCatiSpecificationAction.GetVariancesDescription(this._variances, MainInstrumentConfiguration.InstrumentName);
            }

            return message;
        }

        /// <summary>
        /// The get events action name.
        /// </summary>
        /// <returns>
        /// The action name.
        /// </returns>
        public override string GetEventsActionName()
        {
            return "Set Appointment Parameters";
        }

        #endregion
    }
}
