/*
 * A procedure name for a built-in system procedure, identified by a ProcedureIdentifier value.
 */
namespace PritaNor.Blaise.Meta.Runtime.Procedures
{
    public interface ISystemProcedureName : IProcedureName
    {
        ProcedureIdentifier Identifier { get; }
    }
}
