/*
 * Extends IProcedureCallAction with a settable Expression2 property next to the inherited
 * GetExpression method.
 */
using PritaNor.Blaise.Runtime.DataContract.Common.Expressions;

namespace PritaNor.Blaise.Runtime.DataContract.Common.EventHandling
{
    public interface IProcedureCallAction2 : IProcedureCallAction 
    {
        Expression2 Expression { get; set; }
    }
}
