namespace PritaNor.Blaise.Runtime.Rules.BusinessLogic.DoAction
{
    using PritaNor.Blaise.Runtime.DataContract.Rules;
    using PritaNor.Blaise.Runtime.DataContract.Rules.Actions;
    using PritaNor.Blaise.Runtime.DataContract.Rules.Interfaces;

    /// <summary>
    /// Do Action IEndSessionAction
    /// </summary>
    public class DoEndSessionAction : DoAction<IEndSessionAction, VoidResponse>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DoEndSessionAction"/> class.
        /// </summary>
        /// <param name="action">The action.</param>
        internal DoEndSessionAction(IEndSessionAction action)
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
            // If the validator cannot be created, its code and message are passed back unchanged,
            // as the close action does.
            int result = this.TryCreateDataDataValidator(out dataValidator, out errorMessage, true, false, true);
            if (IsSucceeded(result))
            {
                bool keepInCache = false;
                // Without a cache setting on the action the session is ended and not kept in
                // cache.
                IHasKeepInCache hasKeepInCache = this.Action as IHasKeepInCache;
                if (hasKeepInCache != null)
                {
                    keepInCache = hasKeepInCache.KeepInCache;
                }

                dataValidator.EndSession(keepInCache);
                response.Result.Result = DataContract.Common.ActionResult.ResultCode.Ok;
            }
            else
            {
                response.Result.SetResult(result);
                response.Result.ErrorMessage = errorMessage;
            }

            return response;
        }
    }
}
