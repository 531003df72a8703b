
/*
 * A piping statement that links a source statement to a target route statement.
 */
namespace PritaNor.Blaise.Meta.Runtime.Statements
{
    public interface IPipingStatement : IStatement, IMetaEntityScopeItem
    {
        IRouteStatement TargetAction { get; }
        IStatement SourceAction { get; }
    }
}
