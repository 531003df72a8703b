namespace PritaNor.Blaise.Runtime.DataEntry.BusinessLogic.DoActions.DoVoidResponseActions
{
    using PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions;
    using PritaNor.Blaise.Runtime.DataContract.DataEntry2;
    using PritaNor.Blaise.Runtime.DataContract.Rules.Actions;
    using IDeleteInstrumentSessionsAction = PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions.IDeleteInstrumentSessionsAction;

    /// <summary>
    /// The do delete instrument sessions action class.
    /// </summary>
    internal class DoDeleteInstrumentSessionsAction : DoVoidResponseAction<IDeleteInstrumentSessionsAction>
    {
        #region Constructors and Destructors
        /// <summary>
        /// Initializes a new instance of the <see cref="DoDeleteInstrumentSessionsAction"/> class.
        /// </summary>
        /// <param name="action">
        /// The action.
        /// </param>
        internal DoDeleteInstrumentSessionsAction(IDeleteInstrumentSessionsAction action)
            : base(action)
        {
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Executes the action.
        /// </summary>
        /// <returns>
        /// The contract response.
        /// </returns>
        public override VoidResponse ExecuteAction()
        {
            VoidResponse response = new VoidResponse();
            response.InterviewState = Action.State;
            response.Result = new DataContract.Common.ActionResult.ActionResult() { Result = DataContract.Common.ActionResult.ResultCode.Success };

            // do the action
            var deleteInstrumentSessionsAction = new DataContract.Rules.Actions.DeleteInstrumentSessionsAction();
            deleteInstrumentSessionsAction.State = CreateRulesState(Action.State);

            // A null response or null result throws, and in that case no locks are removed.
            var routeResult = this.CreateRulesProxy().ExecuteAction(deleteInstrumentSessionsAction);
            if (routeResult == null)
            {
                throw new System.Exception("RouteAction response is null");
            }
            if (routeResult.Result == null)
            {
                throw new System.Exception("RouteAction result response is null");
            }
            // The rules result replaces the Success set above, so a failed delete is reported to
            // the caller.
            response.Result = routeResult.Result;

            // Here we have to remove all the locks (if any) because all possible sessions are removed
            // from the RouteEngine.
            if (this.Action is DataContract.DataEntry.Actions.DeleteInstrumentSessionsAction2)
            {
                // Only the DeleteInstrumentSessionsAction2 form removes locks; the older action
                // leaves any locks in place.
                RemoveAllLocks();
            }

            return response;
        }
        #endregion
    }
}
