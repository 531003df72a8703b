/*
 * Applies the daybatch parameters carried by the action to the shared CATI specification, saves it
 * for the main instrument, then reports success. ExecuteAction keeps the variances returned by
 * CatiSpecificationHelper in _variances. GetEventsMessage turns them into text through
 * DoSetCatiSpecificationAction.GetVariancesDescription. The end-of-action message therefore
 * reflects changes only if ExecuteAction ran first on this instance.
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

    internal class DoSetCatiSpecificationDaybatchParametersAction : DoVoidResponseAction<SetCatiSpecificationDaybatchParametersAction>
    {
        /// <summary>
        /// Null until ExecuteAction runs with non-null parameters; a null list is passed unchanged
        /// to GetVariancesDescription.
        /// </summary>
        private List<SpecificationComparer.Variance> _variances;

        internal DoSetCatiSpecificationDaybatchParametersAction(SetCatiSpecificationDaybatchParametersAction action)
            : base(action)
        { }

        internal DoSetCatiSpecificationDaybatchParametersAction()
        { }

        #region ExecuteAction

        public override void ExecuteAction(DataContract.Cati.VoidResponse response)
        {
            if (Action.DaybatchParameters != null)
            {
                // The specification is changed first and only then handed to SetCatiSpecification,
                // so the stored copy includes the new values.
                _variances = CatiSpecificationHelper.UpdateCatiSpecification(CatiSpecification, Action.DaybatchParameters);
                SetCatiSpecification(MainInstrumentConfiguration, CatiSpecification);
            }

            // Ok is reported even when DaybatchParameters is null and nothing was changed.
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
            return "Set Daybatch Parameters";
        }

        #endregion
    }

    #endregion
}
