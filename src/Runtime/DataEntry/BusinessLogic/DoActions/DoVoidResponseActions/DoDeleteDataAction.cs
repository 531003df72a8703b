namespace PritaNor.Blaise.Runtime.DataEntry.BusinessLogic.DoActions.DoVoidResponseActions
{
    using PritaNor.Blaise.Runtime.DataContract.DataEntry2;
    using PritaNor.Blaise.Runtime.DataContract.Data.Actions;

    /// <summary>
    /// The do delete data action class.
    /// </summary>
    internal class DoDeleteDataAction : DoVoidResponseAction<PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions.IDeleteDataAction>
    {
        #region Constructors and Destructors
        /// <summary>
        /// Initializes a new instance of the <see cref="DoDeleteDataAction"/> class.
        /// </summary>
        /// <param name="action">
        /// The action.
        /// </param>
        internal DoDeleteDataAction(PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions.IDeleteDataAction action)
            : base(action)
        {
        }
        #endregion
        #region Public Methods
        /// <summary>
        /// Executes the action.
        /// </summary>
        /// <returns>
        /// The response.
        /// </returns>
        public override VoidResponse ExecuteAction()
        {
            // check if the current interview state allows deleting
            CheckInterviewState(this.Action.State, false);

            // do the delete action on the data service
            DataContract.Data.VoidResponse dataServiceResponse = null;
            // Actions that carry a lock go through the lock-aware delete and check the lock id
            // first; all others use the plain delete.
            var hasLockIDIntf = this.Action as DataContract.DataEntry.Actions.IHasLockID;
            if (hasLockIDIntf != null)
            {
                // check the lock id
                CheckLockID(hasLockIDIntf.LockID);

                // use the lockid
                var dataAction = this.CreateDeleteDataAction2(hasLockIDIntf);
                if (dataAction != null)
                {
                    // The response stays null when no delete action could be built, and that leads
                    // to the error result at the end.
                    dataServiceResponse = this.CreateDataProxy().ExecuteVoidLockAction(dataAction);
                }
            }
            else
            {
                var dataAction = this.CreateDeleteDataAction();
                if (dataAction != null)
                {
                    dataServiceResponse = this.CreateDataProxy().ExecuteAction(dataAction);
                }
            }
            if (dataServiceResponse != null)
            {
                // The response from the data service is turned into the data entry response
                // together with the interview state.
                return ExtractVoidResponsFromDataResponse(dataServiceResponse, this.Action.State);
            }
            // Reached only when no data action was sent or the data service returned nothing.
            VoidResponse result = new VoidResponse();
            // Returned as an error result instead of throwing, so callers have to check the result
            // code.
            result.Result = new DataContract.Common.ActionResult.ActionResult() { Result = DataContract.Common.ActionResult.ResultCode.Error, ErrorMessage = "No valid response obtained" };
            return result;
        }
        #endregion
        #region Methods
        /// <summary>
        /// Creates the delete data action.
        /// </summary>
        /// <returns>
        /// </returns>
        private DataContract.Data.Actions.DeleteDataAction CreateDeleteDataAction()
        {
            // create action
            var deleteAction = new DataContract.Data.Actions.DeleteDataAction();
            // The data key is copied as it stands; this class does not check it.
            deleteAction.State = CreateDataState(this.Action.State);
            deleteAction.DataKey = this.Action.DataKey;
            return deleteAction;
        }

        /// <summary>
        /// Creates the delete data action2.
        /// </summary>
        /// <param name="hasLockIDIntf">
        /// The has lock i d intf.
        /// </param>
        /// <returns>
        /// </returns>
        private DataContract.Data.Actions.DeleteDataAction2 CreateDeleteDataAction2(DataContract.DataEntry.Actions.IHasLockID hasLockIDIntf)
        {
            // create action
            var deleteAction = new DataContract.Data.Actions.DeleteDataAction2();
            deleteAction.State = CreateDataState(this.Action.State);
            // The lock id is passed on so the data service can match the delete to the lock that
            // is held.
            deleteAction.LockID = hasLockIDIntf.LockID;
            deleteAction.DataKey = this.Action.DataKey;
            return deleteAction;
        }
        #endregion
    }
}
