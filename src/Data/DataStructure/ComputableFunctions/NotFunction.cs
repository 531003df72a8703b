using System;
using PritaNor.Blaise.Meta.Runtime.StandardFunctions;

namespace PritaNor.Blaise.Data.DataStructure.ComputableFunctions
{
    /// <summary>
    /// Logical negation of the argument
    /// </summary> 
    /// <exclude/>
    public class NotFunction : LazyBooleanFunction
    {
        /// <summary>
        /// Identifier
        /// </summary>
        public override FunctionIdentifier ID
        {
            get
            {
                return FunctionIdentifier.Not;
            }
        }

        /// <summary>
        /// Evaluate the function
        /// </summary>
        /// <param name="arguments">The arguments used in the evaluation</param>
        /// <returns>The resulting IExpressionValue</returns>
        public override IExpressionValue Evaluate(IExpressionValueCollection arguments)
        {
            // The negated result keeps the argument's status, so an erroneous input stays
            // erroneous after negation.
            return
                new BoolExpressionValue(!Convert.ToBoolean(arguments[0]))
                    {
                        ExpressionStatus = arguments[0].ExpressionStatus
                    };
        }
    }
}
