using PritaNor.Blaise.Meta.Runtime.StandardFunctions;

namespace PritaNor.Blaise.Data.DataStructure.ComputableFunctions
{
    /// <summary>
    /// The Modulo11 check function
    /// </summary>
    /// <exclude/>
    internal class Modulo11Function : ValueFunction
    {
        #region ValueFunction Members

        /// <summary>
        /// Evaluate the function
        /// </summary>
        /// <param name="arguments">The arguments used in the evaluation</param>
        /// <returns>The resulting IExpressionValue</returns>
        public override IExpressionValue Evaluate(IExpressionValueCollection arguments)
        {
            // Passes only when both checks hold: the unweighted digit sum and the
            // position-weighted digit sum are each divisible by 11.
            return new BoolExpressionValue(Modulo11SFunction.Evaluate(arguments, false) && Modulo11SFunction.Evaluate(arguments, true));
        }

        /// <summary>
        /// Identifier of the function
        /// </summary>
        public override FunctionIdentifier ID
        {
            get
            {
                return FunctionIdentifier.Modulo11;
            }
        }
        #endregion
    }
}
