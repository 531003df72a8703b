namespace PritaNor.Blaise.Runtime.DataEntry.BusinessLogic.DoActions.DoVoidResponseActions
{
    using PritaNor.Blaise.Runtime.DataContract.DataEntry;
    using PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions;
    using PritaNor.Blaise.Runtime.DataContract.DataEntry2;

    /// <summary>
    /// The do abort action class.
    /// </summary>
    internal class DoAbortAction : DoVoidResponseAction<AbortAction>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DoAbortAction"/> class.
        /// </summary>
        /// <param name="action">
        /// The action.
        /// </param>
        internal DoAbortAction(AbortAction action)
            : base(action)
        {
        }

        /// <summary>
        /// An abort leaves nothing to do on the server; the state is returned as it came.
        /// </summary>
        public override VoidResponse ExecuteAction()
        {
            VoidResponse response = new VoidResponse();
            response.InterviewState = Action.State;
            response.Result = new DataContract.Common.ActionResult.ActionResult() { Result = DataContract.Common.ActionResult.ResultCode.Success };
            return response;
        }
    }
}
