using PritaNor.Blaise.Meta.Runtime.Expressions;
using PritaNor.Blaise.Meta.Runtime.Types;

namespace PritaNor.Blaise.Meta.Runtime.StandardFunctions
{
  /// <summary>
  /// Helper class for functions that do not modify their type
  /// </summary>
  internal class TypePreservingFunctionInformation : BaseFunctionInformation
  {
    internal TypePreservingFunctionInformation(FunctionIdentifier id) : base(id)
    {
    }

    /// <summary>
    /// The result has the type of the first argument; it is null when there are no arguments.
    /// </summary>
    public override IBaseTypeName GetReturnType(IExpressionCollection arguments)
    {
      if (arguments != null && arguments.Count > 0)
      {
        return arguments[0].TypeName;
      }

      return null;
    }
  }
}
