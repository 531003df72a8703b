/*
 * Describes a function by its name, and computes the function's return type from the argument
 * expressions it is called with.
 */
using PritaNor.Blaise.Meta.Runtime.Expressions;
using PritaNor.Blaise.Meta.Runtime.Types;

namespace PritaNor.Blaise.Meta.Runtime.StandardFunctions
{
    public interface IBaseFunctionInformation
    {
        string          FunctionName        { get; }
        IBaseTypeName   GetReturnType(IExpressionCollection arguments);
    }
}
