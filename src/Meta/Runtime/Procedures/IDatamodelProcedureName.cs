/*
 * A procedure name that refers to a datamodel procedure by its string name.
 */
namespace PritaNor.Blaise.Meta.Runtime.Procedures
{
   public interface IDatamodelProcedureName : IProcedureName
   {
      string Name { get; }
   }
}
