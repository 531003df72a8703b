/*
 * Returns the first argument itself, the same object and not a copy, so the result keeps that
 * argument's type and status. Any further arguments are ignored.
 */
using PritaNor.Blaise.Meta.Runtime.StandardFunctions;

namespace PritaNor.Blaise.Data.DataStructure.ComputableFunctions
{
    internal class ToExpressionFunction : ValueFunction
    {
        public override IExpressionValue Evaluate(IExpressionValueCollection arguments)
        {
            return arguments[0];
        }

        public override FunctionIdentifier ID
        {
            get
            {
                return FunctionIdentifier.ToExpression;
            }
        }
    }
}
