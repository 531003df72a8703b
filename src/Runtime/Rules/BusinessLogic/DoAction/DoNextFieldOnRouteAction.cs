/*
 * Moves the route engine one field forward from the client's current field and returns the route
 * result in a field-name response. Before the step, the client's fields, suppressed checks and raw
 * fields are loaded into the engine. Form status and compressed data are not passed, unlike the
 * goto actions. If the engine cannot be created, only the result code and the error message are
 * returned.
 */
using PritaNor.Blaise.Runtime.DataContract.Rules;
using PritaNor.Blaise.Runtime.DataContract.Rules.Actions;
using PritaNor.Blaise.Runtime.RulesEngine;

namespace PritaNor.Blaise.Runtime.Rules.BusinessLogic.DoAction
{
	public class DoNextFieldOnRouteAction : DoFieldNameResponseAction<INextFieldOnRouteAction>
	{
        internal DoNextFieldOnRouteAction(INextFieldOnRouteAction action) 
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
                lock (dataValidator.LockObject)
                {
                    // This four-argument form leaves out FormStatus and CompressedData. The update
                    // still comes before NextFieldOnRoute, so the step is taken on the submitted
                    // values.
                    FillUpdateRecord(dataValidator, Action.Fields, Action.SuppressedChecks, Action.RawFields);

                    IRouteResult result = dataValidator.NextFieldOnRoute(Action.CurrentFieldName);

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
