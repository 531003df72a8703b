/*
 * Kinds of statement, each a distinct power of two, reported by IStatement and passed to
 * IStatementCollection to create a statement.
 */
namespace PritaNor.Blaise.Meta.Model
{
    public enum StatementStructure
    {
        Route = 1,
        Check = 2,
        Assignment = 4,
        IfThenElse = 8,
        ForLoop = 16,
        Piping = 32,
        ProcedureCall = 64,
        CaseOf = 128,
        While = 256,
        RepeatUntil = 512
    }
}
