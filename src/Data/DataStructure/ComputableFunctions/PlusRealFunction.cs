using System;
using PritaNor.Blaise.Meta.Runtime.StandardFunctions;

namespace PritaNor.Blaise.Data.DataStructure.ComputableFunctions
{
    /// <summary>
    /// The sum of the operands
    /// </summary>
    /// <exclude/>
    public class PlusRealFunction : ValueFunction
    {
        #region ValueFunction Members

        /// <summary>
        /// Evaluate the function
        /// </summary>
        /// <param name="arguments">The arguments used in the evaluation</param>
        /// <returns>The resulting IExpressionValue</returns>
        public override IExpressionValue Evaluate(IExpressionValueCollection arguments)
        {
            // Adds the two arguments after both are converted with Convert.ToReal, using decimal
            // arithmetic, and returns the sum as a real.
            return new RealExpressionValue(Convert.ToReal(arguments[0]) + Convert.ToReal(arguments[1]));
        }

        /// <summary>
        /// Identifier of the function
        /// </summary>
        public override FunctionIdentifier ID
        {
            get
            {
                return FunctionIdentifier.PlusReal;
            }
        }
        #endregion
    }
}
