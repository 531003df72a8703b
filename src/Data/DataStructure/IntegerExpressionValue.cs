#region Imported Types

using System;
using PritaNor.Blaise.Data.DataValues;
using PritaNor.Blaise.Meta.ValueTypes;
#endregion

namespace PritaNor.Blaise.Data.DataStructure
{
    /// <publicRef>
    /// <title>IntegerExpressionValue Class</title>
    /// <description> An expression class used mainly in procedures to
    /// create and manipulate integer values.</description>
    /// <innertext> IIntegerExpressionValue.</innertext>
    /// <inheritance>
    /// Expression extends DataExpressionValue&lt;Decimal&gt;, IIntegerExpressionValue.</inheritance>
    /// <implements>IIntegerExpressionValue.</implements>
    /// <references/>
    /// <remarks>&#xA; The integer expression value class contains an integer data type, based upon
    /// the C# decimal.  In operations, this class will behave according to BLAISE Integer
    /// operational constraints.&#xA;&#xA;
    /// <note>Blaise generally does not allow for the direct creation of an expression value.  Instead,
    /// an expression value must be created through an overloaded factory method.&#xA;
    /// </note></remarks>
    /// <publicRef>
    /// <title>Integer Structure</title>
    /// <description/></publicRef>
    /// <publicRef>
    /// <title>Hierarchy</title>
    /// <description>Data Structure.</description></publicRef>
    public class IntegerExpressionValue: DataExpressionValue<decimal>
    {
        /// <summary>
        /// Holds a Blaise Integer as a decimal, so whole numbers beyond the Int32 range are kept
        /// exactly.
        /// </summary>
        public IntegerExpressionValue(decimal value) : base(value)
        {
        }

        /// <publicRef>
        /// <title>ExpressionType Property</title>
        /// <description> Specifies the expression type (e.g. ExpressionType.Integer).</description>
        /// </publicRef>
        public override ExpressionType ExpressionType
        {
            get
            {
                return ExpressionType.Integer;
            }
        }

        /// <publicRef>
        /// <title>Equals Method</title>
        /// <description>Determines if passed value equals the integer value of this instance.</description>
        /// <parameterlist>
        /// <parameter name="value">
        /// <para>IExpressionValue to is passed to compare with the existing value.</para>
        /// </parameter></parameterlist>
        /// <returnvalue> True if it is the same, and false otherwise.</returnvalue></publicRef>
        public override bool Equals(IExpressionValue value)
        {
            // Compares numerically after converting the other value to decimal, so any value
            // Convert.ToDecimal accepts is compared, not only Integer.
            return (this.Value == Convert.ToDecimal(value));
        }

        /// <summary>
        /// Converts an IntegerExpressionValue into an IntegerValue.
        /// </summary>
        /// <returns> Created IDataValue.</returns>
        /// <remarks>
        /// <p/>
        /// </remarks>
        public override IDataValue ToDataValue()
        {
            return new DataValues.IntegerValue(this.Value);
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
            // Numeric ordering; the other value must convert to decimal.
            return this.Value < Convert.ToDecimal(value);
        }
    }
}
