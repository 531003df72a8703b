namespace PritaNor.Blaise.Layout.Expressions
{
    /// <summary>
    ///   The expression helper.
    /// </summary>
    public static class ExpressionHelper
    {
        #region Public Methods

        /// <summary>
        /// The get equals.
        /// </summary>
        /// <param name="arg1">
        /// The arg 1. 
        /// </param>
        /// <param name="arg2">
        /// The arg 2. 
        /// </param>
        /// <returns>
        /// The <see cref="Expression"/> . 
        /// </returns>
        public static Expression GetEquals(Expression arg1, Expression arg2)
        {
            // Each helper builds an operator call with its arguments in the order given; null
            // arguments are stored as they are.
            return new AppliedFunctionExpression { FunctionName = "=", Arguments = { arg1, arg2 } };
        }

        /// <summary>
        /// The get greater.
        /// </summary>
        /// <param name="arg1">
        /// The arg 1. 
        /// </param>
        /// <param name="arg2">
        /// The arg 2. 
        /// </param>
        /// <returns>
        /// The <see cref="Expression"/> . 
        /// </returns>
        public static Expression GetGreater(Expression arg1, Expression arg2)
        {
            return new AppliedFunctionExpression { FunctionName = ">", Arguments = { arg1, arg2 } };
        }

        /// <summary>
        /// The get or.
        /// </summary>
        /// <param name="arg1">
        /// The arg 1. 
        /// </param>
        /// <param name="arg2">
        /// The arg 2. 
        /// </param>
        /// <returns>
        /// The <see cref="Expression"/> . 
        /// </returns>
        public static Expression GetOr(Expression arg1, Expression arg2)
        {
            return new AppliedFunctionExpression { FunctionName = "OR", Arguments = { arg1, arg2 } };
        }

        /// <summary>
        /// The get and.
        /// </summary>
        /// <param name="arg1">
        /// The arg 1. 
        /// </param>
        /// <param name="arg2">
        /// The arg 2. 
        /// </param>
        /// <returns>
        /// The <see cref="Expression"/> . 
        /// </returns>
        public static Expression GetAnd(Expression arg1, Expression arg2)
        {
            return new AppliedFunctionExpression { FunctionName = "AND", Arguments = { arg1, arg2 } };
        }

        /// <summary>
        /// The get in.
        /// </summary>
        /// <param name="arg1">
        /// The arg 1. 
        /// </param>
        /// <param name="arg2">
        /// The arg 2. 
        /// </param>
        /// <returns>
        /// The <see cref="Expression"/> . 
        /// </returns>
        public static Expression GetIn(Expression arg1, Expression arg2)
        {
            return new AppliedFunctionExpression { FunctionName = "IN", Arguments = { arg1, arg2 } };
        }

        /// <summary>
        /// The get not.
        /// </summary>
        /// <param name="arg1">
        /// The arg 1. 
        /// </param>
        /// <returns>
        /// The <see cref="Expression"/> . 
        /// </returns>
        public static Expression GetNot(Expression arg1)
        {
            // NOT takes a single argument.
            return new AppliedFunctionExpression { FunctionName = "NOT", Arguments = { arg1 } };
        }
        #endregion
    }
}
