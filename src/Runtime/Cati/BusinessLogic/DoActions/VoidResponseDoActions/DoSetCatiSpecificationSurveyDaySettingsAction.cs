/*
 * Applies the survey day settings from the action to the CATI specification, saves it for the main
 * instrument and reports Ok. Unlike the other specification setters, it discards the helper's
 * return value and keeps no variance list. GetEventsMessage instead reports the Changes text
 * carried by the action's own SurveyDaySettings, so the event text does not depend on what the
 * update found.
 */
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.Enums;
using PritaNor.Blaise.Runtime.Cati.BusinessLogic.Specification.IO;
using PritaNor.Blaise.Runtime.DataContract.Cati.Actions;
using PritaNor.Blaise.Runtime.DataContract.Common.ActionResult;
using PritaNor.Blaise.Runtime.DataContract.Cati;
using SpecificationComparer = PritaNor.Blaise.Runtime.Cati.BusinessLogic.Specification.IO.SpecificationComparer;
namespace PritaNor.Blaise.Runtime.Cati.BusinessLogic.DoActions.VoidResponseDoActions
{

    #region Action

    internal class DoSetCatiSpecificationSurveyDaySettingsAction : DoVoidResponseAction<SetCatiSpecificationSurveyDaySettingsAction>
    {

        internal DoSetCatiSpecificationSurveyDaySettingsAction(SetCatiSpecificationSurveyDaySettingsAction action)
            : base(action)
        { }

        internal DoSetCatiSpecificationSurveyDaySettingsAction()
        { }

        #region ExecuteAction

        public override void ExecuteAction(DataContract.Cati.VoidResponse response)
        {
            if (Action.SurveyDaySettings != null)
            {
                // The return value of the update is ignored; the log text comes from
                // SurveyDaySettings.Changes instead.
                CatiSpecificationHelper.UpdateCatiSpecification(CatiSpecification, Action.SurveyDaySettings);

                SetCatiSpecification(MainInstrumentConfiguration, CatiSpecification);
            }

            // Ok is set regardless of whether settings were present.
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
                    // Null SurveyDaySettings, which ExecuteAction allows, add nothing to the
                    // message.
                    message += Action.SurveyDaySettings != null ? Action.SurveyDaySettings.Changes : string.Empty;
                    break;
            }

            return message;
        }

        public override string GetEventsActionName()
        {
            return "Set Survey Days";
        }
        #endregion
    }

    #endregion
}
