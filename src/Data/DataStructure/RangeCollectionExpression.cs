#region Imported Types

using System;
using PritaNor.Blaise.Meta.Runtime.Expressions;
using PritaNor.Blaise.Meta.Runtime.Types;
using PritaNor.Blaise.Meta.ValueTypes;
#endregion

namespace PritaNor.Blaise.Data.DataStructure
{
    /// <publicRef>
    /// <title>Class RangeCollectionExpression</title>
    /// <description>Contains one range collection.  The range collection contains an unknown type and can be anything.</description>
    /// <inheritance>Object, Expression</inheritance>
    /// <hierarchy>Data Structure/Expression</hierarchy>
    /// </publicRef>
    public class RangeCollectionExpression : Expression
    {
        /// <summary>
        /// The range collection's element type is not fixed here; consumers must inspect it.
        /// </summary>
        private IRangeCollection _rangeCollection;

        /// <summary>
        /// Stores the given range collection; null is not rejected.
        /// </summary>
        public RangeCollectionExpression(IRangeCollection rangeCollection)
        {
            this._rangeCollection = rangeCollection;
        }

        /// <publicRef>
        /// <title>ExpressionKind Property</title>
        /// <description> Specifies the relevant expression's structure kind (e.g. ExpressionKind.ExpressionValue).</description>
        /// </publicRef>
        public override ExpressionKind ExpressionKind
        {
            get
            {
                return ExpressionKind.RangeCollection;
            }
        }

        /// <publicRef>
        /// <title>RangeCollection Property</title>
        /// <description> Specifies the range collection.</description>
        /// </publicRef>
        public IRangeCollection RangeCollection
        {
            get
            {
                return this._rangeCollection;
            }
        }
    }
}
