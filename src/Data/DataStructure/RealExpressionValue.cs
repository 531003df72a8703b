#region Imported Types

using System;
using PritaNor.Blaise.Data.DataValues;
using PritaNor.Blaise.Meta.ValueTypes;
#endregion

namespace PritaNor.Blaise.Data.DataStructure
{
    /// <publicRef>
    /// <title>RealExpressionValue Class</title>
    /// <description> An expression class used mainly in procedures to
    /// create and manipulate real values.</description>
    /// <innertext> IRealExpressionValue.</innertext>
    /// <inheritance>
    /// Expression extends DataExpressionValue&lt;Decimal&gt;, IRealExpressionValue.</inheritance>
    /// <implements>IRealExpressionValue.</implements>
    /// <references/>
    /// <remarks>&#xA; The real expression value class contains a real data type, based upon
    /// the C# decimal type.  In operations, this class will behave according to BLAISE Real
    /// operational constraints.&#xA;&#xA;
    /// <note>Blaise generally does not allow for the direct creation of an expression value.  Instead,
    /// an expression value must be created through an overloaded factory method.&#xA;
    /// </note></remarks>
    /// <publicRef>
    /// <title>Real Structure</title>
    /// <description/></publicRef>
    /// <publicRef>
    /// <title>Hierarchy</title>
    /// <description>Data Structure.</description></publicRef>
    public class RealExpressionValue : DataExpressionValue<decimal>
    {
        /// <summary>
        /// Holds a Blaise Real as a decimal, which avoids the rounding of binary floating point,
        /// for example 0.1 + 0.2 equals 0.3 exactly.
        /// </summary>
        public RealExpressionValue(decimal value) : base(value)
        {
        }

        /// <publicRef>
        /// <title>ExpressionType Property</title>
        /// <description> Specifies the relevant expression's expression type (e.g. ExpressionType.Real).</description>
        /// </publicRef>
        public override ExpressionType ExpressionType
        {
            get
            {
                return ExpressionType.Real;
            }
        }

        /// <publicRef>
        /// <title>Equals Method</title>
        /// <description>Determines if passed value equals the real value of this instance.</description>
        /// <parameterlist>
        /// <parameter name="value">
        /// <para>IExpressionValue to is passed to compare with the existing value.</para>
        /// </parameter></parameterlist>
        /// <returnvalue> True if it is the same, and false otherwise.</returnvalue></publicRef>
        public override bool Equals(IExpressionValue value)
        {
            // Converts the other value with Convert.ToReal, so an Integer value can equal a Real
            // of the same amount.
            return (this.Value == Convert.ToReal(value));
        }

        /// <summary>
        /// Converts a RealExpressionValue into a RealValue.
        /// </summary>
        /// <returns> Created IDataValue.</returns>
        /// <remarks>
        /// <p/>
        /// </remarks>
        public override IDataValue ToDataValue()
        {
            return new DataValues.RealValue(this.Value);
        }

        /// <publicRef>
        /// <title>Less Method</title>
        /// <description>Determines if the value of this instance is less than the passed value.</description>
        /// <parameterlist>
        /// <parameter name="value">
        /// <para>IDataExpressionValue to is passed to compare with the existing value.</para>
        /// </parameter></parameterlist>
        /// <returnvalue> True if it is the same, and false otherwise.</returnvalue></publicRef>
        public override bool Less(IDataExpressionValue value)
        {
            // Numeric ordering after the same conversion to a real.
            return this.Value < Convert.ToReal(value);
        }
    }
}
