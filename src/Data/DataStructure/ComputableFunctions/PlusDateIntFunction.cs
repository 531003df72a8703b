using System;
using PritaNor.Blaise.Meta.Runtime.StandardFunctions;

namespace PritaNor.Blaise.Data.DataStructure.ComputableFunctions
{
    /// <summary>
    /// Adds an Integer to a Date and Returns a Date
    /// </summary>
    /// <exclude/>
    internal class PlusDateIntFunction : ValueFunction
    {
        #region Public Methods

        /// <summary>
        /// Identifier of the function
        /// </summary>
        public override FunctionIdentifier ID
        {
            get
            {
                return FunctionIdentifier.PlusDateInt;
            }
        }

        /// <summary>
        /// Evaluate the function
        /// </summary>
        /// <param name="arguments">The arguments used in the evaluation</param>
        /// <returns>The resulting IExpressionValue</returns>
        public override IExpressionValue Evaluate(IExpressionValueCollection arguments)
        {
            DateTime result = Convert.ToDate(arguments[0]);
            // Adds whole days. DateTime.AddDays throws when the result falls outside the DateTime
            // range.
            result = result.AddDays(Convert.ToInt(arguments[1]));
            return new DateExpressionValue(result);
        }
        #endregion
    }
}
