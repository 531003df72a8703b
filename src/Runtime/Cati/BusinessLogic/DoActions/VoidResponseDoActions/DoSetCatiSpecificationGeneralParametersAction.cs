/*
 * Writes the general parameters from the action into the current CATI specification, stores it
 * through SetCatiSpecification for the main instrument and sets an Ok result. The comparison
 * result of the update is kept in _variances between ExecuteAction and GetEventsMessage.
 * GetEventsMessage formats it together with the instrument name when the action ends.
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

    internal class DoSetCatiSpecificationGeneralParametersAction : DoVoidResponseAction<SetCatiSpecificationGeneralParametersAction>
    {
        /// <summary>
        /// Shared between the two phases: written by ExecuteAction, read at ActionEnd; null if no
        /// parameters were sent.
        /// </summary>
        private List<SpecificationComparer.Variance> _variances;

        internal DoSetCatiSpecificationGeneralParametersAction(SetCatiSpecificationGeneralParametersAction action)
            : base(action)
        { }

        internal DoSetCatiSpecificationGeneralParametersAction()
        { }

        #region ExecuteAction

        public override void ExecuteAction(DataContract.Cati.VoidResponse response)
        {
            // A null GeneralParameters leaves the specification untouched and skips the save, yet
            // the action still succeeds.
            if (Action.GeneralParameters != null)
            {
                _variances = CatiSpecificationHelper.UpdateCatiSpecification(CatiSpecification, Action.GeneralParameters);
                SetCatiSpecification(MainInstrumentConfiguration, CatiSpecification);
            }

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
                    // The instrument name of the main configuration is passed alongside the
                    // variances to build the text.
                    message += DoSetCatiSpecificationAction.GetVariancesDescription(_variances, MainInstrumentConfiguration.InstrumentName);
                    break;
            }

            return message;
        }

        public override string GetEventsActionName()
        {
            return "Set General Parameters";
        }

        #endregion
    }

    #endregion
}
