/*
 * A read-only sequence of name expressions that can be reached by position or walked with foreach.
 */
using System.Collections.Generic;

namespace PritaNor.Blaise.Meta.Runtime.Expressions
{
    public interface INameExpressionCollection :  IEnumerable<INameExpression>
    {
        int Count { get; }

        INameExpression this[int index] { get; }
    }
}
