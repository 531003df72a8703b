/*
 * Computes the return type of SetElement as the member type of the set type of the first argument.
 * It returns null when there are no arguments or when the first argument's type is not a set type.
 */
using PritaNor.Blaise.Meta.Runtime.Expressions;
using PritaNor.Blaise.Meta.Runtime.Types;

namespace PritaNor.Blaise.Meta.Runtime.StandardFunctions
{
  /// <summary>
  /// Helper class for the 'SetElement' function
  /// </summary>
  internal class SetElementFunctionInformation : BaseFunctionInformation
  {
    internal SetElementFunctionInformation() : base(FunctionIdentifier.SetElement)
    {
    }

    public override IBaseTypeName GetReturnType(IExpressionCollection arguments)
    {
      if (arguments != null && arguments.Count > 0)
      {
        // The type is resolved through the first argument's own MetaEntity.
        var setType = arguments[0].MetaEntity.GetType(arguments[0].TypeName) as ISetType;
        if (setType != null)
        {
          return setType.MemberType;
        }
      }

      return null;
    }
  }
}
