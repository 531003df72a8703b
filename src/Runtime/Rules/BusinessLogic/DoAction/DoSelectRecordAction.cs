using PritaNor.Blaise.Runtime.DataContract.Common.ActionResult;
using PritaNor.Blaise.Runtime.DataContract.Rules;
using PritaNor.Blaise.Runtime.DataContract.Rules.Actions;
using PritaNor.Blaise.Runtime.RulesEngine;

namespace PritaNor.Blaise.Runtime.Rules.BusinessLogic.DoAction
{
	/// <summary>
	/// Selects the lookup record for a field, using values supplied by the client.
	/// </summary>
	public class DoSelectRecordAction : DoAction<SelectRecordAction, VoidResponse>
	{
        internal DoSelectRecordAction(SelectRecordAction action) 
            : base(action)
		{}

        #region IDoAction Members

        public override VoidResponse ExecuteAction()
        {
            var result = new VoidResponse {Result = new ActionResult()};

            IRouteEngine dataValidator;
            string errorMessage;

            int resultCode = TryCreateDataDataValidator(out dataValidator, out errorMessage);

            // Compares directly with Ok instead of calling IsSucceeded, unlike the other actions.
            if (resultCode == (int)ResultCode.Ok)
            {
                // The lookup record is filled and selected under one lock, so no other request
                // changes it in between.
                lock (dataValidator.LockObject)
                {
                    //NOTE: not the update record ->always use lookup record here!!!!!!
                    FillUpdateRecord(dataValidator.GetLookupRecord(Action.FieldName), Action.Fields, null, null);

                    //select lookup record
                    dataValidator.SelectLookupRecord();
                }

                result.Result.Result = ResultCode.Ok;
            }
            else
            {
                result.Result.SetResult(resultCode);
                result.Result.ErrorMessage = errorMessage;
            }

            return result;
        }
        #endregion
    }
}
