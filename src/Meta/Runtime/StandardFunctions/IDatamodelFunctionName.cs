/*
 * A function name that refers to a datamodel function by its string name.
 */
namespace PritaNor.Blaise.Meta.Runtime.StandardFunctions
{
   public interface IDatamodelFunctionName : IFunctionName
   {
      string Name { get; }
   }
}
