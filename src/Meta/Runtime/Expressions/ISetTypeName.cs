/*
 * Lets a caller assign the type name of the implementing object through a method call.
 */
using PritaNor.Blaise.Meta.Runtime.Types;

namespace PritaNor.Blaise.Meta.Runtime.Expressions
{
   public interface ISetTypeName
   {
      void SetTypeName(IBaseTypeName value);
   }
}
