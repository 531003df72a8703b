#region Imported Types

using System;
using PritaNor.Blaise.Data.DataValues;
using PritaNor.Blaise.Meta.ValueTypes;
#endregion

namespace PritaNor.Blaise.Data.DataStructure
{
    /// <publicRef>
    /// <title>Class SetExpressionValue</title>
    /// <description>An expression value that contains a Set, a series of integer values contained in
    /// brackets in Blaise, used particularly in interview contexts.  Uses a C# Int32[] value.
    /// Inherits from DataExpressionValue.</description>
    /// <inheritance>Object, DataExpressionValue</inheritance>
    /// <hierarchy>Data Structure/Expression/DataExpression</hierarchy>
    /// </publicRef>
    public class SetExpressionValue : DataExpressionValue<int[]>
    {
        /// <summary>
        /// Holds the set members in an int array; order matters for equality.
        /// </summary>
        public SetExpressionValue(int[] value) : base(value)
        {
        }

        /// <summary>
        /// Returns 0 for a null or empty array; otherwise returns the smallest member, for example
        /// {5, 2, 9} gives 2.
        /// </summary>
        private static int GetMinimum(int[] intarr)
        {
            var min = 0;
            if (intarr != null)
            {
                for (var index = 0; index < intarr.Length; ++index)
                {
                    min = index == 0 ? intarr[index] : Math.Min(min, intarr[index]);
                }
            }

            return min;
        }

        /// <publicRef>
        /// <title>ExpressionType Property</title>
        /// <description> Specifies the expression type (i.e. ExpressionType.Set).</description>
        /// </publicRef>
        public override ExpressionType ExpressionType
        {
            get
            {
                return ExpressionType.Set;
            }
        }

        /// <summary>
        /// Converts a SetExpressionValue into a SetValue.
        /// </summary>
        /// <returns> Created IDataValue.</returns>
        /// <remarks>
        /// <p/>
        /// </remarks>
        public override IDataValue ToDataValue()
        {
            return new DataValues.SetValue(this.Value);
        }

        /// <publicRef>
        /// <title>Equals Method</title>
        /// <description> Determines if passed value equals the SetExpressionValue.</description>
        /// <parameterlist>
        /// <parameter name="value">
        /// <para>IExpressionValue to is passed to compare with the existing value.</para>
        /// </parameter></parameterlist>
        /// <returnvalue> True if it is the same, and false otherwise.</returnvalue>
        /// <remarks><p>
        /// A Set A is considered equal to another Set B if and only if both Set A and Set B contain
        /// the exact same values in their respective arrays.  This means that A could have
        /// {5, 4, 2, 1, 3} and B could have {1, 2, 3, 4, 5} and they would not be equal (DATAVALUE_NE);
        /// in order for them to be equal, they would need to be in the same order, i.e. A would need
        /// to have {1, 2, 3, 4, 5} to be equal.
        /// </p></remarks></publicRef>
        public override bool Equals(IExpressionValue value)
        {
            return DataValues.SetValue.IsSameIntArray(this.Value, Convert.ToSet(value));
        }

        /// <publicRef>
        /// <title>Less Method</title>
        /// <description> Determines if the value of this instance is less than the passed value.</description>
        /// <parameterlist>
        /// <parameter name="value">
        /// <para>IDataExpressionValue to is passed to compare with the existing value.</para>
        /// </parameter></parameterlist>
        /// <returnvalue> True if it is the same, and false otherwise.</returnvalue></publicRef>
        public override bool Less(IDataExpressionValue value)
        {
            // Sets are ordered only by their smallest member, so {2, 9} is less than {3}, and an
            // empty set ranks like one whose smallest member is 0.
            return GetMinimum(this.Value) < GetMinimum(Convert.ToSet(value));
        }
    }
}
