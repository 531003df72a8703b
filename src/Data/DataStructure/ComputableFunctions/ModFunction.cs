using System;
using PritaNor.Blaise.Meta.Runtime.StandardFunctions;

namespace PritaNor.Blaise.Data.DataStructure.ComputableFunctions
{
    /// <summary>
    /// The modulo of the operands
    /// </summary>
    /// <exclude/>
    public class ModFunction : ValueFunction
    {
        #region ValueFunction Members

        /// <summary>
        /// Evaluate the function
        /// </summary>
        /// <param name="arguments">The arguments used in the evaluation</param>
        /// <returns>The resulting IExpressionValue</returns>
        public override IExpressionValue Evaluate(IExpressionValueCollection arguments)
        {
            decimal left = Convert.ToReal(arguments[0]);
            decimal right = Convert.ToReal(arguments[1]);

            // The result is an integer only when both arguments are integers. Otherwise it is a
            // real.
            bool isIntResult = arguments[0].ExpressionType == ExpressionType.Integer && arguments[1].ExpressionType == ExpressionType.Integer;
            // "n mod by 0" not defined by DDL
            if (right != 0)
            {
                // The remainder is left - right * DivFunction(left, right), so its sign depends on
                // how DivFunction rounds. For example, 7 mod 3 gives 1.
                decimal result = left - right * DivFunction.Evaluate(left, right);
                if (isIntResult)
                    return new IntegerExpressionValue(result);
                return new RealExpressionValue(result);
            }
            // Mod by zero is reported as an error, and the result is a default value marked
            // erroneous.
            NotifyComputationError(right); // to register calculation errors (e.g. division by zero)
            return ExpressionContext.GetDefaultValue(isIntResult ? ExpressionType.Integer : ExpressionType.Real, ExpressionStatus.Erroneous);
        }

        /// <summary>
        /// Identifier of the function
        /// </summary>
        public override FunctionIdentifier ID
        {
            get
            {
                return FunctionIdentifier.Mod;
            }
        }
        #endregion
    }
}
