/*
 * Returns a successful QueryResponse without creating any data provider; the response carries only
 * a Success result and sets no columns or rows.
 */
using PritaNor.Blaise.Runtime.DataContract.Common.ActionResult;
using PritaNor.Blaise.Runtime.DataContract.Data;

namespace PritaNor.Blaise.Runtime.Data.BusinessLogic.DoAction
{
    internal class DoNothingAction : IDoAction<QueryResponse>
    {
        public QueryResponse ExecuteAction()
        {
            var result = new ActionResult
            {
                Result = ResultCode.Success
            };
            return new QueryResponse { Result = result };
        }
    }
}
