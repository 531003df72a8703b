/*
 * Adapts a response-filling action to the value-returning action contract. The parameterless
 * ExecuteAction creates an empty FieldNameResponse with a fresh ActionResult, passes it to the
 * subclass's ExecuteAction(IFieldNameResponse) to fill, and then returns that same object.
 */
using PritaNor.Blaise.Runtime.DataContract.Common.ActionResult;
using PritaNor.Blaise.Runtime.DataContract.Rules;
using PritaNor.Blaise.Runtime.DataContract.Rules.Actions;

namespace PritaNor.Blaise.Runtime.Rules.BusinessLogic.DoAction
{
    public abstract class DoFieldNameResponseAction<T> : DoAction<T, FieldNameResponse>, IDoAction2<IFieldNameResponse> where T : IRouteAction
    {
        public abstract void ExecuteAction(IFieldNameResponse response);

        protected DoFieldNameResponseAction(T action) : base(action)
        {
        }

        public override FieldNameResponse ExecuteAction()
        {
            var result = new FieldNameResponse() { Result = new ActionResult() };
            ExecuteAction(result);
            return result;
        }
    }
}
