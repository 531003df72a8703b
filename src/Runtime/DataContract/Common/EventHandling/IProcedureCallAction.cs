/*
 * Action contract that returns its procedure call as an IExpression through GetExpression.
 */
using PritaNor.Blaise.Runtime.DataContract.Common.Expressions;

namespace PritaNor.Blaise.Runtime.DataContract.Common.EventHandling
{
    public interface IProcedureCallAction
    {
        IExpression GetExpression();
    }
}
