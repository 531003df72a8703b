/*
 * Moves the route engine one field back from the client's current field and returns the route
 * result in a field-name response. Before the step, the client's fields, suppressed checks and raw
 * fields are loaded into the engine; form status and compressed data are not passed. The update
 * and the step share one lock. If the engine cannot be created, the response carries only the code
 * and the message.
 */
using PritaNor.Blaise.Runtime.DataContract.Rules;
using PritaNor.Blaise.Runtime.DataContract.Rules.Actions;
using PritaNor.Blaise.Runtime.RulesEngine;

namespace PritaNor.Blaise.Runtime.Rules.BusinessLogic.DoAction
{
	public class DoPreviousFieldOnRouteAction : DoFieldNameResponseAction<IPreviousFieldOnRouteAction>
	{
        internal DoPreviousFieldOnRouteAction(IPreviousFieldOnRouteAction action) 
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
                    // The update must run before PreviousFieldOnRoute so that the step back is
                    // taken on the values just submitted.
                    FillUpdateRecord(dataValidator, Action.Fields, Action.SuppressedChecks, Action.RawFields);

                    IRouteResult routeResult = dataValidator.PreviousFieldOnRoute(Action.CurrentFieldName);

                    FillRouteResult(response, dataValidator, routeResult);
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
