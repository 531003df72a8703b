/*
 * Updates the scheduler parameters of the CATI specification from the action, saves the
 * specification for the main instrument and returns Ok. CatiSpecificationHelper returns the
 * variances of the update, and this instance keeps them. The ActionEnd event message lists them
 * via DoSetCatiSpecificationAction.GetVariancesDescription, so the message is meaningful only
 * after ExecuteAction.
 */
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.Enums;
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.Specification.IO;
using PritaNor.Blaise.Runtime.DataContract.Cati.Actions;
using PritaNor.Blaise.Runtime.DataContract.Common.ActionResult;
using PritaNor.Blaise.Runtime.DataContract.Cati;
using System.Collections.Generic;
using SpecificationComparer = PritaNor.Blaise.Runtime.Cati.BusinessLogic.Specification.IO.SpecificationComparer;
namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.DoActions.VoidResponseDoActions
{

    #region Action

    internal class DoSetCatiSpecificationSchedulerParametersAction : DoVoidResponseAction<SetCatiSpecificationSchedulerParametersAction>
    {
        /// <summary>
        /// Left null when SchedulerParameters is absent, so the event message is then built from a
        /// null list.
        /// </summary>
        private List<SpecificationComparer.Variance> _variances;
        internal DoSetCatiSpecificationSchedulerParametersAction(SetCatiSpecificationSchedulerParametersAction action)
            : base(action)
        { }

        internal DoSetCatiSpecificationSchedulerParametersAction()
        { }
        #region ExecuteAction

        public override void ExecuteAction(DataContract.Cati.VoidResponse response)
        {
            if (Action.SchedulerParameters != null)
            {
                // The helper works on CatiSpecification, which is then passed as is to
                // SetCatiSpecification.
                _variances = CatiSpecificationHelper.UpdateCatiSpecification(CatiSpecification, Action.SchedulerParameters);
                SetCatiSpecification(MainInstrumentConfiguration, CatiSpecification);
            }

            // The result is Ok whether or not any scheduler parameters were applied.
            response.Result = new ActionResult { Result = ResultCode.Ok, ErrorMessage = string.Empty };
        }
        #endregion

        #region Events
	        public override string GetEventsMessage(EventType eventType)
        {
            string message = string.Empty;
            switch (eventType)
            {
                case EventType.ActionEnd:
                    message += DoSetCatiSpecificationAction.GetVariancesDescription(_variances, MainInstrumentConfiguration.InstrumentName);
                    break;
            }

            return message;
        }
        
        public override string GetEventsActionName()
        {
            return "Set Scheduler Parameters";
        }
        #endregion
    }

    #endregion
}
