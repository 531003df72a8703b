/*
 * Jumps the route engine to a named target field. It first replays the client's fields, suppressed
 * checks, raw fields, form status and compressed data into the engine. It then calls GotoField
 * with the target and current field names and copies the route result into the response. The
 * update and the jump run under the engine's lock. A failed engine creation returns only the
 * result code and the error message.
 */
using PritaNor.Blaise.Runtime.DataContract.Rules;
using PritaNor.Blaise.Runtime.DataContract.Rules.Actions;
using PritaNor.Blaise.Runtime.RulesEngine;

using PritaNor.Blaise.Runtime.DataContract.Common.State;

namespace PritaNor.Blaise.Runtime.Rules.BusinessLogic.DoAction
{
	public class DoGoToFieldAction : DoFieldNameResponseAction<IGoToFieldAction>
	{
        internal DoGoToFieldAction(IGoToFieldAction action)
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
                    // This call comes before GotoField, so the jump is taken on an engine that
                    // already holds the submitted values.
                    FillUpdateRecord(dataValidator, Action.Fields, Action.SuppressedChecks, Action.RawFields, Action.FormStatus, Action.CompressedData);
                    IRouteResult result = dataValidator.GotoField(Action.TargetFieldName, Action.CurrentFieldName);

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
