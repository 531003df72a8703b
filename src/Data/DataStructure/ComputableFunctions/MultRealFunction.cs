using System;
using PritaNor.Blaise.Meta.Runtime.StandardFunctions;

namespace PritaNor.Blaise.Data.DataStructure.ComputableFunctions
{
    /// <summary>
    /// The product of the operands
    /// </summary>
    /// <exclude/>
    public class MultRealFunction : ValueFunction
    {
        #region ValueFunction Members

        /// <summary>
        /// Evaluate the function
        /// </summary>
        /// <param name="arguments">The arguments used in the evaluation</param>
        /// <returns>The resulting IExpressionValue</returns>
        public override IExpressionValue Evaluate(IExpressionValueCollection arguments)
        {
            // Multiplies the two arguments after both are converted with Convert.ToReal, using
            // decimal arithmetic, and returns the product as a real.
            return new RealExpressionValue(Convert.ToReal(arguments[0]) * Convert.ToReal(arguments[1]));
        }

        /// <summary>
        /// Identifier of the function
        /// </summary>
        public override FunctionIdentifier ID
        {
            get
            {
                return FunctionIdentifier.MultReal;
            }
        }
        #endregion
    }
}
