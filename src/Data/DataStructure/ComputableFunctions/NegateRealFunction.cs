using System;
using PritaNor.Blaise.Meta.Runtime.StandardFunctions;

namespace PritaNor.Blaise.Data.DataStructure.ComputableFunctions
{
    /// <summary>
    /// Unary function that negates a Real
    /// </summary>
    /// <exclude/>
    internal class NegateRealFunction : ValueFunction
    {
        #region ValueFunction Members

        /// <summary>
        /// Evaluate the function
        /// </summary>
        /// <param name="arguments">The arguments used in the evaluation</param>
        /// <returns>The resulting IExpressionValue</returns>
        public override IExpressionValue Evaluate(IExpressionValueCollection arguments)
        {
            // Negates the argument after it is converted with Convert.ToReal. The result is
            // wrapped as a real expression value.
            return new RealExpressionValue(-(Convert.ToReal(arguments[0])));
        }

        /// <summary>
        /// Identifier of the function
        /// </summary>
        public override FunctionIdentifier ID
        {
            get
            {
                return FunctionIdentifier.NegateReal;
            }
        }
        #endregion
    }
}
