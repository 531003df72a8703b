using PritaNor.Blaise.Runtime.DataContract.Common.State;
using PritaNor.Blaise.Runtime.DataContract.DataEntry.Actions;
using PritaNor.Blaise.Runtime.DataContract.DataEntry2;

namespace PritaNor.Blaise.Runtime.DataEntry.BusinessLogic.DoActions.DoDataRowsResponseActions
{
    /// <summary>
    /// Action to read external records
    /// Used by the Blaise Clients
    /// </summary>
    internal class DoReadExternalRecordsAction : DoDataRowsResponseAction<ReadExternalRecordsAction>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DoReadExternalRecordsAction"/> class.
        /// </summary>
        /// <param name="action">The client rules action.</param>
        internal DoReadExternalRecordsAction(ReadExternalRecordsAction action)
            : base(action)
        {
        }

        #region IDoAction<DataResponse> Members

        /// <summary>
        /// Executes the action.
        /// </summary>
        /// <returns>
        /// A <see cref="DataRowsResponse"/> containing the result of the action
        /// </returns>
        public override DataRowsResponse ExecuteAction()
        {
            // The state is checked before any data state is built from it.
            CheckInterviewState(this.Action.State, false);
            var action = CreateAction(this.Action.State, this.Action);

            // Null responses or results from the data service raise an exception in the extract
            // step.
            return DoDataRowsResponseAction<ReadExternalRecordsAction>.ExtractDataRowsResponseFromDataRecordsResponse(CreateDataProxy().ExecuteDataRecordsAction(action), this.Action.State);
        }
        #endregion

        /// <summary>
        /// Maps the data entry request onto the data service contract, field by field, with paging
        /// through StartIndex and MaxResults.
        /// </summary>
        private static DataContract.Data.Actions.ReadExternalRecordsAction CreateAction(InterviewState state, ReadExternalRecordsAction dataEntryAction)
        {
            var action = new DataContract.Data.Actions.ReadExternalRecordsAction();
            // The data state is built from the interview state, so the data call runs in the same
            // session.
            action.State = BaseDoAction<ReadExternalRecordsAction, DataRowsResponse>.CreateDataState(state);
            action.DatamodelFileName = dataEntryAction.DatamodelFileName;
            action.DataFileName = dataEntryAction.DataFileName;
            action.SearchKey = dataEntryAction.SearchKey;
            action.FieldFilter = dataEntryAction.FieldFilter;
            action.MaxResults = dataEntryAction.MaxResults;
            action.StartIndex = dataEntryAction.StartIndex;

            return action;
        }
    }
}
