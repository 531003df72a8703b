/*
 * Suppresses a named check signal at the client's current field and returns the resulting route in
 * a field-name response. The client's fields, suppressed checks, raw fields, form status and
 * compressed data are replayed into the engine first. SuppressSignal is then called with the check
 * name and the current field name, and the route result is copied back. If the engine cannot be
 * created, only the code and the message return.
 */
using PritaNor.Blaise.Runtime.DataContract.Rules;
using PritaNor.Blaise.Runtime.DataContract.Rules.Actions;
using PritaNor.Blaise.Runtime.RulesEngine;

namespace PritaNor.Blaise.Runtime.Rules.BusinessLogic.DoAction
{
	public class DoSuppressSignalAction : DoFieldNameResponseAction<ISuppressSignalAction>
	{
        internal DoSuppressSignalAction(ISuppressSignalAction action) 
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
                    FillUpdateRecord(dataValidator, Action.Fields, Action.SuppressedChecks, Action.RawFields, Action.FormStatus, Action.CompressedData);

                    // The check is suppressed only after the update is applied, so it acts on the
                    // engine state that includes the suppressed checks the client already sent.
                    IRouteResult result = dataValidator.SuppressSignal(Action.CheckName, Action.CurrentFieldName);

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
