#region Imported Types

using PritaNor.Blaise.Data.DataValues;
using PritaNor.Blaise.Meta.ValueTypes;
#endregion

namespace PritaNor.Blaise.Data.DataStructure
{
    /// <publicRef>
    /// <title>StringExpressionValue Class</title>
    /// <description> An expression class used mainly in procedures to
    /// create and manipulate string values.</description>
    /// <innertext> IStringExpressionValue.</innertext>
    /// <inheritance>
    /// Expression extends DataExpressionValue&lt;string&gt;, IStringExpressionValue.</inheritance>
    /// <implements>IStringExpressionValue.</implements>
    /// <references/>
    /// <remarks>&#xA; The string expression value class contains a string based upon
    /// the C# string class.  In operations, this class will behave according to BLAISE string
    /// operational constraints.  String comparison is ordinal and case sensitive.&#xA;&#xA;
    /// <note>Blaise generally does not allow for the direct creation of an expression value.  Instead,
    /// an expression value must be created through an overloaded factory method.&#xA;
    /// </note></remarks>
    /// <publicRef>
    /// <title>String Structure</title>
    /// <description/></publicRef>
    /// <publicRef>
    /// <title>Hierarchy</title>
    /// <description>Data Structure.</description></publicRef>
    public class StringExpressionValue : DataExpressionValue<string>
    {
        /// <summary>
        /// Holds a Blaise String; comparisons below are ordinal and case sensitive.
        /// </summary>
        public StringExpressionValue(string value) : base(value)
        {
        }

        /// <publicRef>
        /// <title>ExpressionType Property</title>
        /// <description> Specifies the relevant expression's expression type (e.g. ExpressionType.String).</description>
        /// </publicRef>
        public override ExpressionType ExpressionType
        {
            get
            {
                return ExpressionType.String;
            }
        }

        /// <publicRef>
        /// <title>Equals Method </title>
        /// <description>Determines if passed value equals the string value of this instance. Comparison is ordinal and case sensitive.</description>
        /// <parameterlist>
        /// <parameter name="value">
        /// <para>IExpressionValue to be compared with the existing value.</para>
        /// </parameter></parameterlist>
        /// <returnvalue> True if it is the same, and false otherwise.</returnvalue></publicRef>
        public override bool Equals(IExpressionValue value)
        {
            // Ordinal, so "a" and "A" are different values.
            return System.StringComparer.Ordinal.Equals(this.Value, Convert.ToString(value));
        }

        /// <summary>
        /// Converts a StringExpressionValue into a StringValue.
        /// </summary>
        /// <returns> Created IDataValue.</returns>
        /// <remarks>
        /// <p/>
        /// </remarks>
        public override IDataValue ToDataValue()
        {
            return new DataValues.StringValue(this.Value);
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
            // Ordinal ordering by character code, so "B" sorts before "a".
            return System.StringComparer.Ordinal.Compare(this.Value, Convert.ToString(value)) < 0;
        }
    }
}
