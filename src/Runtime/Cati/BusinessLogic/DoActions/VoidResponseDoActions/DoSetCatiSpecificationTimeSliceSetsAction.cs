/*
 * Applies the time slice sets from the action to the CATI specification, saves it for the main
 * instrument and reports Ok. The variance list produced by the update is stored on the instance
 * between ExecuteAction and GetEventsMessage. When the event type is ActionEnd, GetEventsMessage
 * formats that list with the instrument name.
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

    internal class DoSetCatiSpecificationTimeSliceSetsAction : DoVoidResponseAction<SetCatiSpecificationTimeSliceSetsAction>
    {
        /// <summary>
        /// Null until ExecuteAction applies a non-null TimeSliceSets value.
        /// </summary>
        private List<SpecificationComparer.Variance> _variances;
        internal DoSetCatiSpecificationTimeSliceSetsAction(SetCatiSpecificationTimeSliceSetsAction action)
            : base(action)
        { }

        internal DoSetCatiSpecificationTimeSliceSetsAction()
        { }
        #region ExecuteAction

        public override void ExecuteAction(DataContract.Cati.VoidResponse response)
        {
            if (Action.TimeSliceSets != null)
            {
                // The helper receives the current CatiSpecification, and the save then uses that
                // same object.
                _variances = CatiSpecificationHelper.UpdateCatiSpecification(CatiSpecification, Action.TimeSliceSets);
                SetCatiSpecification(MainInstrumentConfiguration, CatiSpecification);
            }

            // Ok is returned even when TimeSliceSets is null and nothing was applied.
            response.Result = new ActionResult { Result = ResultCode.Ok, ErrorMessage = string.Empty };
        }
        #endregion

        #region Events
        public override string GetEventsMessage(EventType eventType)
        {
            string message = string.Empty;
            switch (eventType)
            {
                // Only ActionEnd adds text; other events return the empty string.
                case EventType.ActionEnd:
                    message += DoSetCatiSpecificationAction.GetVariancesDescription(_variances, MainInstrumentConfiguration.InstrumentName);
                    break;
            }

            return message;
        }

        public override string GetEventsActionName()
        {
            return "Set Time Slice Sets";
        }
        #endregion
    }

    #endregion
}
