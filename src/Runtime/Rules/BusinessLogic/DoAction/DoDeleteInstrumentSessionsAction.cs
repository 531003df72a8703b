/*
 * Deletes the instrument's sessions through a route engine obtained from
 * TryCreateDataDataValidator, and reports Ok or Failed with the creation error message.
 */
namespace PritaNor.Blaise.Runtime.Rules.BusinessLogic.DoAction
{
    using PritaNor.Blaise.Runtime.DataContract.Rules;
    using PritaNor.Blaise.Runtime.DataContract.Rules.Actions;
    /// <summary>
    /// Do Action DeleteInstrumentSessionsAction
    /// </summary>
    public class DoDeleteInstrumentSessionsAction : DoAction<DeleteInstrumentSessionsAction, VoidResponse>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DoDeleteInstrumentSessionsAction"/> class.
        /// </summary>
        /// <param name="action">The action.</param>
        internal DoDeleteInstrumentSessionsAction(DeleteInstrumentSessionsAction action)
            : base(action)
        {
        }

        /// <summary>
        /// Executes the action.
        /// </summary>
        /// <returns>
        /// <see cref="DataContract.Rules.Actions.IAction" />
        /// </returns>
        public override VoidResponse ExecuteAction()
        {
            VoidResponse response = new VoidResponse();
            response.Result = new DataContract.Common.ActionResult.ActionResult();
            string errorMessage;
            Blaise.Runtime.RulesEngine.IRouteEngine dataValidator;
            // The flag arguments differ from the close action's: false, true, true here against
            // true, false, true there.
            int result = this.TryCreateDataDataValidator(out dataValidator, out errorMessage, false, true, true);
            if (IsSucceeded(result))
            {
                dataValidator.DeleteInstrumentSessions();
                response.Result.Result = DataContract.Common.ActionResult.ResultCode.Ok;
            }
            else
            {
                // Any creation failure is reported as Failed, so the specific code from
                // TryCreateDataDataValidator is not passed on; its error message is kept.
                response.Result.Result = DataContract.Common.ActionResult.ResultCode.Failed;
                response.Result.ErrorMessage = errorMessage;
            }

            return response;
        }
    }
}
