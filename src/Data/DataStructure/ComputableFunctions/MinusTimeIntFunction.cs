using System;
using PritaNor.Blaise.Meta.Runtime.StandardFunctions;

namespace PritaNor.Blaise.Data.DataStructure.ComputableFunctions
{
    /// <summary>
    /// Subtracts an Integer from a Time and Returns a Time
    /// </summary>
    /// <exclude/>
    internal class MinusTimeIntFunction : ValueFunction
    {
        #region Public Methods

        /// <summary>
        /// Identifier of the function
        /// </summary>
        public override FunctionIdentifier ID
        {
            get
            {
                return FunctionIdentifier.MinusTimeInt;
            }
        }

        /// <summary>
        /// Evaluate the function
        /// </summary>
        /// <param name="arguments">The arguments used in the evaluation</param>
        /// <returns>The resulting IExpressionValue</returns>
        public override IExpressionValue Evaluate(IExpressionValueCollection arguments)
        {
            DateTime result = Convert.ToTime(arguments[0]);
            // The integer is treated as seconds. Passing the day boundary changes the date part of
            // the DateTime.
            result = result.AddSeconds(-Convert.ToInt(arguments[1]));
            return new TimeExpressionValue(result);
        }
        #endregion
    }
}
