/*
 * Applies the sort field settings in the action to the CATI specification, saves it for the main
 * instrument and reports Ok. The update returns a list of variances, and ExecuteAction keeps that
 * list on the instance. At ActionEnd, GetEventsMessage hands the list and the instrument name to
 * DoSetCatiSpecificationAction.GetVariancesDescription to build the event text.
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

    internal class DoSetCatiSpecificationSortFieldSettingsAction : DoVoidResponseAction<SetCatiSpecificationSortFieldSettingsAction>
    {
        /// <summary>
        /// Carries the variances from ExecuteAction to GetEventsMessage; null when no sort settings
        /// were supplied.
        /// </summary>
        private List<SpecificationComparer.Variance> _variances;

        internal DoSetCatiSpecificationSortFieldSettingsAction(SetCatiSpecificationSortFieldSettingsAction action)
            : base(action)
        { }

        internal DoSetCatiSpecificationSortFieldSettingsAction()
        { }

        #region ExecuteAction

        public override void ExecuteAction(DataContract.Cati.VoidResponse response)
        {
            // Without sort settings neither the update nor the save happens.
            if (Action.SortFieldSettings != null)
            {
                _variances = CatiSpecificationHelper.UpdateCatiSpecification(CatiSpecification, Action.SortFieldSettings);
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
                    // Other event types fall outside the switch and leave the message empty.
                    message += DoSetCatiSpecificationAction.GetVariancesDescription(_variances, MainInstrumentConfiguration.InstrumentName);
                    break;
            }

            return message;
        }

        public override string GetEventsActionName()
        {
            return "Set Sort Field Settings";
        }

        #endregion
    }

    #endregion
}
