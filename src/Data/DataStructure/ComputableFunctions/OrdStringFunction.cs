using System;
using PritaNor.Blaise.Meta.Runtime.StandardFunctions;

namespace PritaNor.Blaise.Data.DataStructure.ComputableFunctions
{
    /// <summary>
    /// Function for getting the ordinal, ASCII number of a char
    /// </summary>
    /// <exclude/>
    internal class OrdStringFunction : ValueFunction
    {
        #region ValueFunction Members

        /// <summary>
        /// Evaluate the function
        /// </summary>
        /// <param name="arguments">The arguments used in the evaluation</param>
        /// <returns>The resulting IExpressionValue</returns>
        public override IExpressionValue Evaluate(IExpressionValueCollection arguments)
        {
            // Should get the first character of the String and return its ordinal, ASCII number
            var str = Convert.ToString(arguments[0]);
            // A null or empty string gives 0. Otherwise the result is the UTF-16 code of the first
            // character, which may be larger than 127.
            int result = 0;

            if (!string.IsNullOrEmpty(str))
            {
                try
                {
                    result = str[0];
                }
                catch { }
            }
            return new IntegerExpressionValue(result);
        }

        /// <summary>
        /// Identifier of the function
        /// </summary>
        public override FunctionIdentifier ID
        {
            get
            {
                return FunctionIdentifier.OrdString;
            }
        }

        #endregion
    }
}
