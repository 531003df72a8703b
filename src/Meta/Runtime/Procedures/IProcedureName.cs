/*
 * Base for procedure names, where ProcedureNameStructure tells a system name from a datamodel
 * name.
 */
namespace PritaNor.Blaise.Meta.Runtime.Procedures
{
   public interface IProcedureName
   {
      ProcedureNameStructure ProcedureNameStructure { get; }
   }
}
