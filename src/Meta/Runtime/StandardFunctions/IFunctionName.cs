/*
 * Base for function names, where FunctionNameStructure tells a system name from a datamodel name.
 */
namespace PritaNor.Blaise.Meta.Runtime.StandardFunctions
{
   public interface IFunctionName
   {
      FunctionNameStructure FunctionNameStructure { get; }
   }
}
