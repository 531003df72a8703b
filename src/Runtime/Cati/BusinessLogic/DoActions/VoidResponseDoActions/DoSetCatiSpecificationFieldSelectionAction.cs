/*
 * Applies the field selection items in the action to the CATI specification, stores the updated
 * specification for the main instrument and reports Ok. The variance list produced by the update
 * is held in _variances. At ActionEnd, GetEventsMessage uses the shared formatter in
 * DoSetCatiSpecificationAction to describe what changed; no other event type yields text.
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

    internal class DoSetCatiSpecificationFieldSelectionAction : DoVoidResponseAction<SetCatiSpecificationFieldSelectionAction>
    {
        /// <summary>
        /// Stays null when the action carries no field selection items, because ExecuteAction then
        /// skips the update.
        /// </summary>
        private List<SpecificationComparer.Variance> _variances;

        internal DoSetCatiSpecificationFieldSelectionAction(SetCatiSpecificationFieldSelectionAction action)
            : base(action)
        { }

        internal DoSetCatiSpecificationFieldSelectionAction()
        { }

        #region ExecuteAction

        public override void ExecuteAction(DataContract.Cati.VoidResponse response)
        {
            if (Action.FieldSelectionItems != null)
            {
                // Order matters: the update must finish before SetCatiSpecification so that the
                // saved specification carries it.
                _variances = CatiSpecificationHelper.UpdateCatiSpecification(CatiSpecification, Action.FieldSelectionItems);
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
                // Only ActionEnd produces a message; every other event type returns an empty
                // string.
                case EventType.ActionEnd:
                    message += DoSetCatiSpecificationAction.GetVariancesDescription(_variances, MainInstrumentConfiguration.InstrumentName);
                    break;
            }

            return message;
        }

        public override string GetEventsActionName()
        {
            return "Set Field Selection";
        }

        #endregion
    }

    #endregion
}
