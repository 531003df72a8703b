/*
 * Moves the route engine to the first child of a named group and returns the resulting route in a
 * field-name response. The same update data as the other route actions is replayed first: fields,
 * suppressed checks, raw fields, form status and compressed data. GotoFirstGroupChild then
 * receives the group name and the current field name. If the engine cannot be created, only its
 * result code and error message are returned.
 */
using PritaNor.Blaise.Runtime.DataContract.Rules;
using PritaNor.Blaise.Runtime.DataContract.Rules.Actions;
using PritaNor.Blaise.Runtime.RulesEngine;

namespace PritaNor.Blaise.Runtime.Rules.BusinessLogic.DoAction
{
	internal class DoGotoGroupChildAction : DoFieldNameResponseAction<IGotoGroupChildAction>
	{
        internal DoGotoGroupChildAction(IGotoGroupChildAction action) 
            : base(action)
		{}

        #region IDoAction Members

        public override void ExecuteAction(IFieldNameResponse response)
        {
            IRouteEngine dataValidator;
            string errorMessage;

            int resultCode = TryCreateDataDataValidator(out dataValidator, out errorMessage);

            if (IsSucceeded(resultCode))
            {
                // Like the other route actions, this update and navigation run while holding
                // the validator's lock.
                lock (dataValidator.LockObject)
                {
                    FillUpdateRecord(dataValidator, Action.Fields, Action.SuppressedChecks, Action.RawFields, Action.FormStatus, Action.CompressedData);
                    // GroupName names the group whose first child is the target; CurrentFieldName
                    // is the position the move starts from.
                    IRouteResult result = dataValidator.GotoFirstGroupChild(Action.GroupName, Action.CurrentFieldName);

                    FillRouteResult(response, dataValidator, result);
                }
            }
            else
            {
                response.GetResult().SetResult(resultCode);
                response.GetResult().ErrorMessage = errorMessage;
            }
        }
        #endregion
    }

}
