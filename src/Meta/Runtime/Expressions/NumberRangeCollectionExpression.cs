/*
 * Numeric set expression backed by a list of ranges, each either a single value or a min..max
 * pair. Init fills the list from a model set expression, sending each element through Convert.
 * Convert accepts only constant elements and range elements. The same list is rendered as question
 * text, written and read as XML after the base elements, and copied by CopyTo.
 */
using PritaNor.Blaise.Meta.Runtime.Types;
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using blaise = PritaNor.Blaise.Meta.Model;

namespace PritaNor.Blaise.Meta.Runtime.Expressions
{
    public abstract class NumberRangeCollectionExpression : RangeCollectionExpression, INumberRangeCollectionExpression
    {
        /// <summary>
        /// Created empty in the constructor and filled only by Init, ReadXmlElements or CopyTo.
        /// </summary>
        private NumberRangeCollection _ranges;
        internal NumberRangeCollectionExpression()
        {
            this._ranges = new NumberRangeCollection();
        }

        public INumberRangeCollection Ranges
        {
            get { return this._ranges; }
        }

        #region Convert

        /// <summary>
        /// Appends the ranges in the set's element order and keeps any ranges already present.
        /// </summary>
        internal void Init(blaise.ISetExpression oldSet)
        {
            foreach (blaise.IExpression oldRange in oldSet.Elements)
            {
                this._ranges.Add(NumberRangeCollectionExpression.Convert(oldRange));
            }
        }

        /// <summary>
        /// A constant element becomes a SimpleNumberRange. A range element becomes a
        /// MinMaxNumberRange whose bounds are both read as constants. Any other element structure
        /// throws ArgumentException, with the element's text in the message.
        /// </summary>
        internal static NumberRange Convert(blaise.IExpression oldRange)
        {
            switch (oldRange.ExpressionStructure)
            {
                case blaise.ExpressionStructure.Constant:
                    {
                        return new SimpleNumberRange()
                        {
                            Value = ConstantExpression.GetNumber(oldRange as blaise.IConstantExpression)
                        };
                    }
                case blaise.ExpressionStructure.Range:
                    {
                        return new MinMaxNumberRange()
                        {
                            MinValue = ConstantExpression.GetNumber((oldRange as blaise.IRangeExpression).MinValue as blaise.IConstantExpression),
                            MaxValue = ConstantExpression.GetNumber((oldRange as blaise.IRangeExpression).MaxValue as blaise.IConstantExpression)
                        };
                    }
                default:
                    throw new ArgumentException("Unexpected set element " + oldRange.ToString());
            }
        }

        #endregion Convert

        #region IRangeCollectionExpression methods

        /// <summary>
        /// Returns the live range list, so changes through it change this expression.
        /// </summary>
        public override IRangeCollection GetRangeCollection()
        {
            return this.Ranges;
        }
        #endregion IRangeCollectionExpression methods

        #region IQuestionText Members

        /// <summary>
        /// Ranges are listed between brackets and separated by ", ". For example, a value 7
        /// followed by the range 1 to 3 gives "[7, 1..3]", and no ranges give "[]".
        /// </summary>
        public override void AddString(StringBuilder builder, ExpressionPosition position, int operatorPrecedence)
        {
            builder.Append('[');
            for (int counter = 0; counter < this.Ranges.Count; counter++)
            {
                PritaNor.Blaise.Meta.Runtime.Types.INumberRange item = this.Ranges[counter];
                if (counter > 0)
                {
                    builder.Append(", ");
                }
                switch (item.Kind)
                {
                    case RangeKind.Simple:
                        builder.Append((item as ISimpleNumberRange).Value);
                        break;
                    case RangeKind.MinMaxRange:
                        builder.Append((item as IMinMaxNumberRange).MinValue);
                        builder.Append("..");
                        builder.Append((item as IMinMaxNumberRange).MaxValue);
                        break;
                    // Other range kinds add nothing except the separator written before them.
                    default:
                        break;
                }
            }
            builder.Append(']');
        }

        #endregion IQuestionText Members

        #region Xml

        /// <summary>
        /// The ranges follow the base elements, and ReadXmlElements reads in that same order. Both
        /// methods must change together.
        /// </summary>
        protected override void WriteXmlElements(XmlWriter writer)
        {
            base.WriteXmlElements(writer);
            this._ranges.WriteXml(writer);
        }

        protected override void ReadXmlElements(XmlReader reader)
        {
            base.ReadXmlElements(reader);
            this._ranges.ReadXml(reader);
        }

        /// <summary>
        /// Copies only the ranges, into the target's own list. A target of any other expression
        /// type is left untouched.
        /// </summary>
        internal override void CopyTo(Expression target)
        {
            NumberRangeCollectionExpression dest = target as NumberRangeCollectionExpression;
            if (dest != null)
            {
                this._ranges.CopyTo(dest.Ranges as NumberRangeCollection);
            }
        }
        #endregion Xml
    }
}
