/*
 * Evaluates to Boolean true on every call and ignores all of its arguments. Its identifier is the
 * only other thing it supplies.
 */
using PritaNor.Blaise.Meta.Runtime.StandardFunctions;

namespace PritaNor.Blaise.Data.DataStructure.ComputableFunctions
{
    internal class ReserveCheckFunction: ValueFunction
    {
        public override IExpressionValue Evaluate(IExpressionValueCollection arguments)
        {
            return new BoolExpressionValue(true);
        }

        public override FunctionIdentifier ID
        {
            get
            {
                return FunctionIdentifier.ReserveCheck;
            }
        }
    }
}
