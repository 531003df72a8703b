/*
 * Moves the route engine to the first child field of a block field. The client's fields,
 * suppressed checks, raw fields, form status and compressed data are replayed first.
 * GotoFirstBlockFieldChild is then called with the block field name and the current field name,
 * and the route result is copied into the response. The update and the navigation run under the
 * engine's lock. If the engine cannot be created, only the code and the message come back.
 */
using PritaNor.Blaise.Runtime.DataContract.Rules;
using PritaNor.Blaise.Runtime.DataContract.Rules.Actions;
using PritaNor.Blaise.Runtime.RulesEngine;

namespace PritaNor.Blaise.Runtime.Rules.BusinessLogic.DoAction
{
	internal class DoGotoBlockFieldChildAction : DoFieldNameResponseAction<IGotoBlockFieldChildAction>
	{
        internal DoGotoBlockFieldChildAction(IGotoBlockFieldChildAction action) 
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
                lock(dataValidator.LockObject)
                {
                    FillUpdateRecord(dataValidator, Action.Fields, Action.SuppressedChecks, Action.RawFields, Action.FormStatus, Action.CompressedData);
                    // Only the block field name and the current field name go to the engine; the
                    // child that is reached comes from the engine, not from the action.
                    IRouteResult result = dataValidator.GotoFirstBlockFieldChild(Action.BlockFieldName, Action.CurrentFieldName);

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
