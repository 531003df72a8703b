using System;
using PritaNor.Blaise.Meta.Runtime.StandardFunctions;

namespace PritaNor.Blaise.Data.DataStructure.ComputableFunctions
{
    /// <summary>
    /// Function for computing the difference of two dates
    /// </summary>
    /// <exclude/>
    internal class MinusDateFunction : ValueFunction
    {
        #region ValueFunction Members

        /// <summary>
        /// Evaluate the function
        /// </summary>
        /// <param name="arguments">The arguments used in the evaluation</param>
        /// <returns>The resulting IExpressionValue</returns>
        public override IExpressionValue Evaluate(IExpressionValueCollection arguments)
        {
            // Both arguments are converted to DateTime before subtracting. The result counts whole
            // days from right to left and is negative when the left date is the earlier one.
            DateTime leftDate = Convert.ToDate(arguments[0]), rightDate = Convert.ToDate(arguments[1]);
            TimeSpan difference;
            try
            {
                 // DateTime.Subtract can throw, so any failure here produces an erroneous default
                 // integer instead of passing an exception up to the check.
                 difference = leftDate.Subtract(rightDate);
            }
            catch
            {
                return ExpressionContext.GetDefaultValue(ExpressionType.Integer, ExpressionStatus.Erroneous);
            }
            // TimeSpan.Days truncates toward zero, so any time-of-day part is dropped. For
            // example, 2008-03-02 minus 2008-03-01 gives 1.
            return new IntegerExpressionValue(difference.Days);
        }

        /// <summary>
        /// Identifier of the function
        /// </summary>
        public override FunctionIdentifier ID
        {
            get
            {
                return FunctionIdentifier.MinusDate;
            }
        }

        #endregion
    }
}
