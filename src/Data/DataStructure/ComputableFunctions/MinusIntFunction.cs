using System;
using PritaNor.Blaise.Meta.Runtime.StandardFunctions;

namespace PritaNor.Blaise.Data.DataStructure.ComputableFunctions
{
    /// <summary>
    /// The difference of two Integers
    /// </summary>
    /// <exclude/>
    internal class MinusIntFunction : ValueFunction
    {
        #region ValueFunction Members

        /// <summary>
        /// Evaluate the function
        /// </summary>
        /// <param name="arguments">The arguments used in the evaluation</param>
        /// <returns>The resulting IExpressionValue</returns>
        public override IExpressionValue Evaluate(IExpressionValueCollection arguments)
        {
            // Subtracts the second integer from the first after both are converted with
            // Convert.ToInteger. The result is wrapped as an integer expression value.
            return new IntegerExpressionValue(Convert.ToInteger(arguments[0]) - Convert.ToInteger(arguments[1]));
        }

        /// <summary>
        /// Identifier of the function
        /// </summary>
        public override FunctionIdentifier ID
        {
            get
            {
                return FunctionIdentifier.MinusInt;
            }
        }
        #endregion
    }
}
