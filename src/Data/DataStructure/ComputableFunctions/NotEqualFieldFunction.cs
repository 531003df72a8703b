using PritaNor.Blaise.Instrument.Settings;
using PritaNor.Blaise.Meta.Runtime.StandardFunctions;

namespace PritaNor.Blaise.Data.DataStructure.ComputableFunctions
{
    /// <summary>
    /// NotEqual function defined for simple fields
    /// </summary>   
    /// <exclude/>
    public class NotEqualFieldFunction : EqualDataFieldFunction
    {
        /// <summary>
        /// Evaluate the function
        /// </summary>
        /// <param name="arguments">The arguments used in the evaluation</param>
        /// <param name="settings">Evaluation specific settings</param>
        /// <returns>The resulting IExpressionValue</returns>
        public override IExpressionValue Evaluate(IExpressionCollection arguments, ICheckSettings settings)
        {
            // Inverts the field equality result. The cast assumes the base returns a
            // BoolExpressionValue, and the status of the base result is not passed on.
            BoolExpressionValue equalValue = (BoolExpressionValue)base.Evaluate(arguments, settings);
            return new BoolExpressionValue(!equalValue.Value);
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
