using System;
using PritaNor.Blaise.Meta.Runtime.StandardFunctions;

namespace PritaNor.Blaise.Data.DataStructure.ComputableFunctions
{
    /// <summary>
    /// NotEqual function defined for arguments that are no data fields
    /// </summary>
    /// <exclude/>
    public class NotEqualValueFunction : ValueFunction
    {
        /// <summary>
        /// Evaluate the function
        /// </summary>
        /// <param name="arguments">The arguments used in the evaluation</param>
        /// <returns>The resulting IExpressionValue</returns>
        public override IExpressionValue Evaluate(IExpressionValueCollection arguments)
        {
            // Relies on the Equals method of the expression values, so equality follows their own
            // comparison rules.
            return new BoolExpressionValue(!arguments[0].Equals(arguments[1]));
        }

        /// <summary>
        /// Identifier of the function
        /// </summary>
        public override FunctionIdentifier ID
        {
            get
            {
                return FunctionIdentifier.NotEqual;
            }
        }

    }
}
