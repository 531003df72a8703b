using System;
using PritaNor.Blaise.Meta.Runtime.StandardFunctions;

namespace PritaNor.Blaise.Data.DataStructure.ComputableFunctions
{
    /// <summary>
    /// Returns whether the str contains Modulo 11
    /// </summary>
    /// <exclude/>
    internal class Modulo11SFunction : ValueFunction
    {
        #region Public Methods

        /// <summary>
        /// Digits are read from the lowest position up. With weighting, the last digit has weight 1
        /// and each next digit's weight grows by one. A value of 0 or less always fails.
        /// </summary>
        internal static bool Evaluate(IExpressionValueCollection arguments, bool weightedByPosition)
        {
            int numValue = Convert.ToInt(arguments[0]);
            if (numValue > 0)
            {
                int sum = 0;
                int weight = 1;
                // increase sum by (digitvalue * weight) for each digit in value
                while (numValue != 0)
                {
                    // Worked example with weighting: 121 gives 1*1 + 2*2 + 1*3 = 8, so it fails.
                    sum += weight * (numValue % 10); // get last digit of numValue
                    numValue /= 10; // move on to next digit of numValue

                    if (weightedByPosition)
                    {
                        weight++;
                    }

                }
                return (sum % 11 == 0);
            }
            return false;
        }

        #endregion

        #region ValueFunction Members

        /// <summary>
        /// Evaluate the function
        /// </summary>
        /// <param name="arguments">The arguments used in the evaluation</param>
        /// <returns>The resulting IExpressionValue</returns>
        public override IExpressionValue Evaluate(IExpressionValueCollection arguments)
        {
            return new BoolExpressionValue(Evaluate(arguments, true));
        }

        /// <summary>
        /// Identifier of the function
        /// </summary>
        public override FunctionIdentifier ID
        {
            get
            {
                return FunctionIdentifier.Modulo11S;
            }
        }

        #endregion
    }
}
