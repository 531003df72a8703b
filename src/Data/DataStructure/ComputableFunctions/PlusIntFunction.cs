using System;
using PritaNor.Blaise.Meta.Runtime.StandardFunctions;

namespace PritaNor.Blaise.Data.DataStructure.ComputableFunctions
{
    /// <summary>
    /// The sum of the operands
    /// </summary> 
    /// <exclude/>
    public class PlusIntFunction : ValueFunction
    {
        #region ValueFunction Members

        /// <summary>
        /// Identifier of the function
        /// </summary>
        public override FunctionIdentifier ID
        {
            get
            {
                return FunctionIdentifier.PlusInt;
            }
        }
        /// <summary>
        /// Evaluate the function
        /// </summary>
        /// <param name="arguments">The arguments used in the evaluation</param>
        /// <returns>The resulting IExpressionValue</returns>
        public override IExpressionValue Evaluate(IExpressionValueCollection arguments)
        {
            // Adds the two arguments after both are converted with Convert.ToInteger. The sum is
            // wrapped as an integer expression value.
            return new IntegerExpressionValue(Convert.ToInteger(arguments[0]) + Convert.ToInteger(arguments[1]));
        }
        #endregion
    }
}
