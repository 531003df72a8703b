/*
 * Set expression over string values whose elements are either single values or min..max pairs, all
 * held in one StringRangeCollection. Init fills it from a Meta.Model set expression, turning each
 * element into a range through Convert. AddString renders the collection back as bracketed text.
 * The XML and CopyTo overrides move the same collection to and from storage or another instance.
 * Its type name is always the system Set type named StringSet.
 */
namespace PritaNor.Blaise.Meta.Runtime.Expressions
{
    using System;
    using System.Collections.Generic;
    using System.Text;
    using System.Xml;

    using PritaNor.Blaise.Meta.Model;
    using PritaNor.Blaise.Meta.Runtime.Texts;
    using PritaNor.Blaise.Meta.Runtime.Types;
    using PritaNor.Blaise.Shared.Collections;
    using IStringRangeCollection = PritaNor.Blaise.Meta.Runtime.Types.IStringRangeCollection;
    using StringRange = PritaNor.Blaise.Meta.Runtime.Types.StringRange;
    using IStringRange = PritaNor.Blaise.Meta.Runtime.Types.IStringRange;
    using TypeStructure = PritaNor.Blaise.Meta.Runtime.Types.TypeStructure;



    /// <summary>
    /// An expression for String ranges
    /// </summary>
    public class StringRangeCollectionExpression : RangeCollectionExpression, IStringRangeCollectionExpression
    {
        #region Fields

        /// <summary>
        /// Created once in the constructor and never replaced; Ranges and GetRangeCollection both
        /// hand out this same instance.
        /// </summary>
        private StringRangeCollection _ranges;
        #endregion


        internal StringRangeCollectionExpression()
        {
            this._ranges = new StringRangeCollection();
        }

        #region Public Properties

        public override PritaNor.Blaise.Meta.Runtime.Expressions.RangeCollectionKind Kind
        {
            get { return RangeCollectionKind.String; }
        }

        /// <summary>
        /// Specific method to get the ranges, so you don't have to cast the result of getEnumRanges().
        /// </summary>
        public IStringRangeCollection Ranges
        {
            get
            {
                return _ranges;
            }
        }
        #endregion Public Properties

        #region Internal Methods

        /// <summary>
        /// Appends to whatever ranges already exist and does not clear them first; each element
        /// must be accepted by Convert, which throws otherwise.
        /// </summary>
        internal void Init(PritaNor.Blaise.Meta.Model.ISetExpression oldSet)
        {
            foreach (PritaNor.Blaise.Meta.Model.IExpression t in oldSet.Elements)
            {
                _ranges.Add((IStringRange)StringRangeCollectionExpression.Convert(t));
            }
        }

        /// <summary>
        /// Maps a model constant to a single-value range and a model range to a min/max range,
        /// taking the Text of each end. Both ends of a range must be constant expressions, or the
        /// cast throws InvalidCastException.
        /// </summary>
        internal static StringRange  Convert(PritaNor.Blaise.Meta.Model.IExpression oldRange)
        {
            switch (oldRange.ExpressionStructure)
            {
                case PritaNor.Blaise.Meta.Model.ExpressionStructure.Constant:
                    return new SimpleStringRange { Value = ((PritaNor.Blaise.Meta.Model.IConstantExpression)oldRange).Text };
                case PritaNor.Blaise.Meta.Model.ExpressionStructure.Range:
                    return new MinMaxStringRange
                    {
                        MinValue = ((PritaNor.Blaise.Meta.Model.IConstantExpression)(((PritaNor.Blaise.Meta.Model.IRangeExpression)oldRange).MinValue)).Text,
                        MaxValue = ((PritaNor.Blaise.Meta.Model.IConstantExpression)(((PritaNor.Blaise.Meta.Model.IRangeExpression)oldRange).MaxValue)).Text
                    };
                default:
                    // Any other element structure is rejected with an ArgumentException that names
                    // the element.
                    throw new ArgumentException("Unexpected set element " + oldRange.ToString());
            }
        }

        #endregion

        #region Overrides


        /// <summary>
        /// Gets the fully qualified type name of this instance.
        /// </summary>
        public override IBaseTypeName TypeName
        {
            get
            {
                // A new name object is built on every read of this property.
                return new SystemTypeName(TypeStructure.Set) { Name = "StringSet" };
            }
        }

        protected override Expression Create()
        {
            return new StringRangeCollectionExpression();
        }

        public override IRangeCollection GetRangeCollection()
        {
            return Ranges;
        }

        /// <summary>
        /// Returns an unambiguos string representation of the expression.
        /// </summary>
        /// <param name="builder">STringbuilder object to add strings</param>
        /// <param name="operatorPrecedence"></param>
        /// <param name="position">
        /// Indicates the position of this expression within the
        /// expression when used in a compound expression.
        /// </param>
        public override void AddString(StringBuilder builder, ExpressionPosition position, int operatorPrecedence)
        {
            // Position and precedence are not used, because the output is always wrapped in
            // brackets. Values are written without quoting: the ranges "A" and "C".."F" give [A,
            // C..F].
            builder.Append("[");
            for (int i = 0; i < this.Ranges.Count; i++)
            {
                IStringRange r = this.Ranges[i];
                if (i > 0)
                    builder.Append(", ");

                switch (r.Kind)
                {
                    case (RangeKind.Simple): builder.Append(((ISimpleStringRange)r).Value); break;
                    // A non-simple range that is not a MinMaxStringRange writes nothing, although
                    // the separator before it has already been added.
                    default:
                        MinMaxStringRange mm = r as MinMaxStringRange;
                        if (mm != null) builder.Append(mm.MinValue).Append("..").Append(mm.MaxValue);
                        break;
                }
            }
            builder.Append("]");
        }
        protected override void WriteXmlElements(XmlWriter writer)
        {
            // Base elements are written before the ranges, and ReadXmlElements reads them back in
            // the same order, so the two methods must change together.
            base.WriteXmlElements(writer);
            this._ranges.WriteXml(writer);
        }

        protected override void ReadXmlElements(XmlReader reader)
        {
            base.ReadXmlElements(reader);
            this._ranges.ReadXml(reader);
        }


        internal override void CopyTo(Expression target)
        {
            // Only the ranges are copied, into the target's own collection; a target of any other
            // type is left untouched.
            StringRangeCollectionExpression castTarget = target as StringRangeCollectionExpression;
            if (castTarget != null)
            {
                this._ranges.CopyTo(castTarget.Ranges as StringRangeCollection);
            }
        }


        #endregion Overrides
    }
}
