/*
 * An inclusive, mutable pair of integer bounds used by FieldsToKeepList to track array indices not
 * yet kept.
 */
using PritaNor.Blaise.Meta.Helper;
using PritaNor.Blaise.Meta.Model;
using PritaNor.Blaise.Meta.Model.Functions;
using PritaNor.Blaise.Meta.Model.Rules;
using PritaNor.Blaise.Meta.Model.Statements;
using PritaNor.Blaise.Meta.Model.Visitors;
using PritaNor.Blaise.Meta.Model.Visitors.Specialized;

namespace PritaNor.Blaise.Meta.Model.Statements
{
    internal class IndexRange
    {
        public int MinIndex
        {
            get;
            set;
        }

        public int MaxIndex
        {
            get;
            set;
        }

        public bool Contains(int value)
        {
            return ((MinIndex <= value) && (value <= MaxIndex));
        }

        /// <summary>
        /// True exactly when Compare would return 0.
        /// </summary>
        public bool OverLaps(int minValue, int maxValue)
        {
            return ((minValue <= MaxIndex) && (maxValue >= MinIndex));
        }

        /// <summary>
        /// Returns -1 when the given span lies wholly above this range, 1 when wholly below, 0 when
        /// they overlap; for [3..5], (6,9) gives -1, (0,2) gives 1, (5,7) gives 0.
        /// </summary>
        public int Compare(int minValue, int maxValue)
        {
            if (minValue > MaxIndex)
            {
                return -1;
            }
            else if (maxValue < MinIndex)
            {
                return 1;
            }
            else
            {
                return 0;
            }
        }
    }
}
