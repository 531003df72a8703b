/*
 * Handles a close-session request: it obtains a route engine through TryCreateDataDataValidator
 * and asks it to close the session. It reports Ok, or on failure the creation code and its
 * message.
 */
namespace PritaNor.Blaise.Runtime.Rules.BusinessLogic.DoAction
{
    using PritaNor.Blaise.Runtime.DataContract.Rules;
    using PritaNor.Blaise.Runtime.DataContract.Rules.Actions;
    using PritaNor.Blaise.Runtime.DataContract.Rules.Interfaces;

    /// <summary>
    /// Do Action ICloseSessionAction
    /// </summary>
    public class DoCloseSessionAction : DoAction<ICloseSessionAction, VoidResponse>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DoCloseSessionAction"/> class.
        /// </summary>
        /// <param name="action">The action.</param>
        internal DoCloseSessionAction(ICloseSessionAction action)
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
            // The response always carries an ActionResult, so on failure the caller reads the code
            // and message from it instead of getting an exception.
            response.Result = new DataContract.Common.ActionResult.ActionResult();
            string errorMessage;
            Blaise.Runtime.RulesEngine.IRouteEngine dataValidator;
            int result = this.TryCreateDataDataValidator(out dataValidator, out errorMessage, true, false, true);
            if (IsSucceeded(result))
            {
                bool keepInCache = false;
                // Keeping the session in cache stays off unless the action also implements
                // IHasKeepInCache, in which case its KeepInCache flag is used.
                IHasKeepInCache hasKeepInCache = this.Action as IHasKeepInCache;
                if (hasKeepInCache != null)
                {
                    keepInCache = hasKeepInCache.KeepInCache;
                }

                dataValidator.CloseSession(keepInCache);
                response.Result.Result = DataContract.Common.ActionResult.ResultCode.Ok;
            }
            else
            {
                // SetResult passes the creation code through unchanged, unlike the delete-sessions
                // action, which reports a plain Failed.
                response.Result.SetResult(result);
                response.Result.ErrorMessage = errorMessage;
            }

            return response;
        }
    }
}
