/*
 * A procedure call statement: Procedure names a system or datamodel procedure, Arguments holds the
 * expressions that are passed, and HierarchicalName gives the call's name as a string.
 */
using PritaNor.Blaise.Meta.Runtime.Expressions;
using PritaNor.Blaise.Meta.Runtime.Procedures;

namespace PritaNor.Blaise.Meta.Runtime.Statements
{
    public interface IProcedureCallStatement : IStatement, IMetaEntityScopeItem
    {
        IProcedureName      Procedure           { get; }
        IExpressionCollection Arguments         { get; }

        string              HierarchicalName        { get; }
    }
}
