#region Imported Types

using System;
using PritaNor.Blaise.Data.DataValues; 
using PritaNor.Blaise.Meta.ValueTypes;
#endregion

namespace PritaNor.Blaise.Data.DataStructure
{
    /// <publicRef>
    /// <title>Class TimeExpressionValue</title>
    /// <description>An expression value that contains a Time, based on a C# DateTime
    /// type.  Inherits from DataExpressionValue.</description>
    /// <inheritance>Object, DataExpressionValue(DateTime)</inheritance>
    /// <hierarchy>Data Structure/Expression/DataExpression</hierarchy>
    /// </publicRef>
    public class TimeExpressionValue : DataExpressionValue<DateTime>
    {
        /// <summary>
        /// Holds a time inside a DateTime.
        /// </summary>
        public TimeExpressionValue(DateTime value) : base(value)
        {
        }

        /// <publicRef>
        /// <title>ExpressionType Property</title>
        /// <description> Specifies the expression type (ExpressionType.Time).</description>
        /// </publicRef>
        public override ExpressionType ExpressionType
        {
            get
            {
                return ExpressionType.Time;
            }
        }

        /// <publicRef>
        /// <title>ToDataValue Method</title>
        /// <description> Converts a TimeExpressionValue into a TimeValue.</description>
        /// </publicRef>
        public override IDataValue ToDataValue()
        {
            return new DataValues.TimeValue(this.Value);
        }

        /// <publicRef>
        /// <title>Equals Method</title>
        /// <description>Determines if passed value equals the DateTime value of this instance.</description>
        /// <parameterlist>
        /// <parameter name="value">
        /// <para>IExpressionValue to is passed to compare with the existing value.</para>
        /// </parameter></parameterlist>
        /// <returnvalue> True if it is the same, and false otherwise.</returnvalue></publicRef>
        public override bool Equals(IExpressionValue value)
        {
            // Compares the full DateTime, including any date part, not just the time of day.
            return (this.Value == Convert.ToTime(value));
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
            // Ordering by the full DateTime value, the same as Equals.
            return this.Value < Convert.ToTime(value);
        }
    }
}
