/*
 * Adds no state or behaviour of its own: ComputedFill stores the value, assigns it and handles
 * XML, and this class only reports its fill kind.
 */
using PritaNor.Blaise.Meta.Runtime;

using Blaise = PritaNor.Blaise;
using Data = PritaNor.Blaise.Data;
using Meta = PritaNor.Blaise.Meta.Runtime;
using Routing = PritaNor.Blaise.Runtime.Routing;

using DataValues = PritaNor.Blaise.Data.DataValues;

namespace PritaNor.Blaise.Runtime.Routing
{
    /// <summary>
    /// A fill for any expression that is not of enumeration type.
    /// </summary>
    internal class ComputedVariableFill :
        ComputedFill
    {
        /// <summary>
        /// The base creates the value from the expression's type and uses the expression text as
        /// the key when variableName is null or empty.
        /// </summary>
        internal ComputedVariableFill(Meta.Runtime.Expressions.IExpression definition, string variableName) : base(definition, variableName)
        {
        }

        #region IComputedFill Members

        public override Blaise.Data.Shared.FillType FillType
        {
            // Unlike enumeration fills, these carry no type name or text fills.
            get { return Blaise.Data.Shared.FillType.Variable; }
        }
        #endregion
    }
}
