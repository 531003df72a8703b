using System;
using PritaNor.Blaise.Meta.Runtime.StandardFunctions;

namespace PritaNor.Blaise.Data.DataStructure.ComputableFunctions
{
    /// <summary>
    /// The difference of two Reals
    /// </summary>
    /// <exclude/>
    internal class MinusRealFunction : ValueFunction
    {
        #region ValueFunction Members

        /// <summary>
        /// Evaluate the function
        /// </summary>
        /// <param name="arguments">The arguments used in the evaluation</param>
        /// <returns>The resulting IExpressionValue</returns>
        public override IExpressionValue Evaluate(IExpressionValueCollection arguments)
        {
            // Subtracts the second real from the first after both are converted with
            // Convert.ToReal. Decimal arithmetic keeps the difference exact.
            return new RealExpressionValue(Convert.ToReal(arguments[0]) - Convert.ToReal(arguments[1]));
        }

        /// <summary>
        /// Identifier of the function
        /// </summary>
        public override FunctionIdentifier ID
        {
            get
            {
                return FunctionIdentifier.MinusReal;
            }
        }
        #endregion
    }
}
