using System;
using PritaNor.Blaise.Meta.Runtime.StandardFunctions;

namespace PritaNor.Blaise.Data.DataStructure.ComputableFunctions
{
    /// <summary>
    /// Subtracts an Integer from a Date and Returns a Date
    /// </summary>
    /// <exclude/>
    internal class MinusDateIntFunction : ValueFunction
    {
        #region Public Methods

        /// <summary>
        /// Identifier of the function
        /// </summary>
        public override FunctionIdentifier ID
        {
            get
            {
                return FunctionIdentifier.MinusDateInt;
            }
        }

        /// <summary>
        /// Evaluate the function
        /// </summary>
        /// <param name="arguments">The arguments used in the evaluation</param>
        /// <returns>The resulting IExpressionValue</returns>
        public override IExpressionValue Evaluate(IExpressionValueCollection arguments)
        {
            // The integer argument is negated and passed to AddDays. For example, 2008-03-01 minus
            // 1 gives 2008-02-29.
            DateTime result = Convert.ToDate(arguments[0]);
            // DateTime.AddDays throws ArgumentOutOfRangeException when the result falls outside
            // the DateTime range, and nothing here catches it.
            result = result.AddDays(-Convert.ToInt(arguments[1]));
            return new DateExpressionValue(result);
        }
        #endregion
    }
}
