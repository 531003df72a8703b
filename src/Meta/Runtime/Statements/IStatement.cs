
/*
 * Base of all statements, where StatementStructure tells which kind of statement an instance is.
 */
namespace PritaNor.Blaise.Meta.Runtime.Statements
{
    public interface IStatement : IMetaEntityScopeItem
    {
        StatementStructure StatementStructure { get; }

        bool IsGenerated { get; }
        string ToString();
    }
}
