using System;
using PritaNor.Blaise.Meta.Runtime.StandardFunctions;

namespace PritaNor.Blaise.Data.DataStructure.ComputableFunctions
{
    /// <summary>
    /// The minimum of the two arguments
    /// </summary>
    /// <exclude/>
    internal class MinRealFunction : ValueFunction
    {
        #region ValueFunction Members

        /// <summary>
        /// Evaluate the function
        /// </summary>
        /// <param name="arguments">The arguments used in the evaluation</param>
        /// <returns>The resulting IExpressionValue</returns>
        public override IExpressionValue Evaluate(IExpressionValueCollection arguments)
        {
            // Returns the smaller of two real arguments. Both are converted through
            // Convert.ToReal, which yields decimal as ModFunction shows, so the comparison is
            // exact decimal arithmetic and has no floating-point rounding.
            return new RealExpressionValue(Math.Min(Convert.ToReal(arguments[0]), Convert.ToReal(arguments[1])));
        }

        /// <summary>
        /// Identifier of the function
        /// </summary>
        public override FunctionIdentifier ID
        {
            get
            {
                return FunctionIdentifier.MinReal;
            }
        }

        #endregion
    }
}
