/*
 * Applies the select field settings from the action to the CATI specification, stores the result
 * for the main instrument and marks the response Ok. Variances from the update are remembered in
 * _variances. GetEventsMessage reads them at ActionEnd and formats them with the instrument name
 * through the shared DoSetCatiSpecificationAction helper; any other event gets an empty string.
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

    internal class DoSetCatiSpecificationSelectFieldSettingsAction : DoVoidResponseAction<SetCatiSpecificationSelectFieldSettingsAction>
    {
        /// <summary>
        /// Set by ExecuteAction only; null if SelectFieldSettings was null or ExecuteAction has not
        /// run.
        /// </summary>
        private List<SpecificationComparer.Variance> _variances;

        internal DoSetCatiSpecificationSelectFieldSettingsAction(SetCatiSpecificationSelectFieldSettingsAction action)
            : base(action)
        { }

        internal DoSetCatiSpecificationSelectFieldSettingsAction()
        { }

        #region ExecuteAction

        public override void ExecuteAction(DataContract.Cati.VoidResponse response)
        {
            if (Action.SelectFieldSettings != null)
            {
                // Update first, then SetCatiSpecification, so the stored specification contains
                // these settings.
                _variances = CatiSpecificationHelper.UpdateCatiSpecification(CatiSpecification, Action.SelectFieldSettings);
                SetCatiSpecification(MainInstrumentConfiguration, CatiSpecification);
            }

            // There is no failure path here; even a missing settings object yields Ok.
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
            return "Set Select Field Settings";
        }

        #endregion
    }

    #endregion
}
