/*
 * Applies the time zone settings from the action to the CATI specification, saves the
 * specification for the main instrument and sets an Ok result. ExecuteAction records the variances
 * returned by the update. GetEventsMessage describes them at ActionEnd through the shared
 * DoSetCatiSpecificationAction formatter, so the description reflects only this instance's last
 * execution.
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

    internal class DoSetCatiSpecificationTimeZoneSettingsAction : DoVoidResponseAction<SetCatiSpecificationTimeZoneSettingsAction>
    {
        /// <summary>
        /// Overwritten on each ExecuteAction with non-null settings; otherwise it keeps its
        /// previous value, which is null on a new instance.
        /// </summary>
        private List<SpecificationComparer.Variance> _variances;
        internal DoSetCatiSpecificationTimeZoneSettingsAction(SetCatiSpecificationTimeZoneSettingsAction action)
            : base(action)
        { }

        internal DoSetCatiSpecificationTimeZoneSettingsAction()
        { }
        #region ExecuteAction

        public override void ExecuteAction(DataContract.Cati.VoidResponse response)
        {
            if (Action.TimeZoneSettings != null)
            {
                // Update before save, so SetCatiSpecification stores the specification with the
                // new time zone settings.
                _variances = CatiSpecificationHelper.UpdateCatiSpecification(CatiSpecification, Action.TimeZoneSettings);
                SetCatiSpecification(MainInstrumentConfiguration, CatiSpecification);
            }

            // There is no error branch: null settings still give Ok.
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
            return "Set Timezone Settings";
        }
        #endregion
    }

    #endregion
}
