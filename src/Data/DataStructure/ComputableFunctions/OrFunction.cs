using System;
using PritaNor.Blaise.Meta.Runtime.StandardFunctions;

namespace PritaNor.Blaise.Data.DataStructure.ComputableFunctions
{
    /// <summary>
    /// Logical disjunction of the arguments
    /// </summary>  
    /// <exclude/>
    public class OrFunction : LazyBooleanFunction
    {
        #region Public Methods

        /// <summary>
        /// Identifier
        /// </summary>
        public override FunctionIdentifier ID
        {
            get
            {
                return FunctionIdentifier.Or;
            }
        }

        /// <summary>
        /// Evaluate the function. If either argument is true, that argument is returned
        /// </summary>
        /// <param name="arguments">The arguments used in the evaluation</param>
        /// <returns>The resulting IExpressionValue</returns>
        public override IExpressionValue Evaluate(IExpressionValueCollection arguments)
        {
            // A true argument is returned as it is, with its own status. This lets a true value
            // decide the result even when the other side is erroneous.
            if (LazyBooleanFunction.HasCorrectValue(arguments[0], true))
                return arguments[0];
            
            if (LazyBooleanFunction.HasCorrectValue(arguments[1], true))
            {
                return arguments[1];
            }

            // Neither argument is true in a usable way, so their OR is combined with the lowest
            // status of the arguments.
            return
                new BoolExpressionValue(Convert.ToBoolean(arguments[0]) || Convert.ToBoolean(arguments[1]))
                    {
                        ExpressionStatus = LazyBooleanFunction.GetMinimum(arguments)
                    };
        }

        #endregion
    }
}
