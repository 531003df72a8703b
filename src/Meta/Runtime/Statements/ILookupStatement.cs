/*
 * A route statement of the lookup kind, listing its key assignments and the name expression of its
 * return field.
 */
using PritaNor.Blaise.Meta.Runtime.Expressions;

namespace PritaNor.Blaise.Meta.Runtime.Statements
{
    public interface ILookupStatement : IBaseRouteStatement, IStatement, IMetaEntityScopeItem
    {
        IKeyAssignmentCollection KeyAssignments { get; }
        INameExpression ReturnField { get; }
    }
}
