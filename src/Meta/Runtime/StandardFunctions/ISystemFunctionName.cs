/*
 * A function name for a standard system function, identified by a FunctionIdentifier value.
 */
namespace PritaNor.Blaise.Meta.Runtime.StandardFunctions
{
    public interface ISystemFunctionName : IFunctionName
    {
        FunctionIdentifier Identifier { get; }
    }
}
