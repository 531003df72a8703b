using System;
using PritaNor.Blaise.Meta.Runtime.StandardFunctions;

namespace PritaNor.Blaise.Data.DataStructure.ComputableFunctions
{
    /// <summary>
    /// The minimum of the two arguments
    /// </summary>
    /// <exclude/>
    internal class MinIntFunction : ValueFunction
    {
        #region ValueFunction Members

        /// <summary>
        /// Evaluate the function
        /// </summary>
        /// <param name="arguments">The arguments used in the evaluation</param>
        /// <returns>The resulting IExpressionValue</returns>
        public override IExpressionValue Evaluate(IExpressionValueCollection arguments)
        {
            // Takes two integer arguments and returns the smaller one. Both are converted through
            // Convert.ToInteger first, so an argument of another expression type is coerced before
            // the comparison, and a tie simply returns that shared value.
            return new IntegerExpressionValue(Math.Min(Convert.ToInteger(arguments[0]), Convert.ToInteger(arguments[1])));
        }

        /// <summary>
        /// Identifier of the function
        /// </summary>
        public override FunctionIdentifier ID
        {
            get
            {
                return FunctionIdentifier.MinInt;
            }
        }

        #endregion
    }
}
