/*
 * Serves as the abstract base for decimal ranges and the factory for its four concrete kinds.
 * Convert maps a model range's limit kinds to a runtime kind, Create and NumberRangeAhead build
 * empty instances from a RangeKind when reading XML, and UpdateChecksum starts each range's
 * checksum contribution with its kind for subclasses to extend.
 */
using System;
using System.Xml;
using PritaNor.Blaise.Meta.ValueTypes;

namespace PritaNor.Blaise.Meta.Runtime.Types
{
    internal abstract class NumberRange : Range<decimal>, INumberRange
    {
        public virtual bool IsIndexRange
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Two numeric limits give a min-max range, or a simple range when they are equal, e.g.
        /// [5..5] becomes a simple 5 and [1..9] a min-max range; a number with positive infinity
        /// gives a min-value range, and negative infinity with a number gives a max-value range.
        /// Any other pairing returns null.
        /// </summary>
        internal static NumberRange Convert(PritaNor.Blaise.Meta.Model.INumberRange oldRange)
        {
            switch (oldRange.MinValue.Kind)
            {
                case RangeLimitKind.Number:
                    switch (oldRange.MaxValue.Kind)
                    {
                        case RangeLimitKind.Number: //[x..y]
                            decimal minValue = oldRange.MinValue.Value;
                            decimal maxValue = oldRange.MaxValue.Value;
                            if (minValue != maxValue)
                            {
                                return new MinMaxNumberRange() { MinValue = minValue, MaxValue = maxValue };
                            }
                            else
                            {
                                return new SimpleNumberRange() { Value = minValue };
                            }
                        case RangeLimitKind.PositiveInfinity:
                            return new MinValueNumberRange() { MinValue = oldRange.MinValue.Value };
                    }
                    break;
                case RangeLimitKind.NegativeInfinity:
                    if (oldRange.MaxValue.Kind == RangeLimitKind.Number)
                    {
                        return new MaxValueNumberRange() { MaxValue = oldRange.MaxValue.Value };
                    }
                    break;
            }

            return null;
        }

        internal static NumberRange Create(RangeKind kind)
        {
            switch (kind)
            {
                case RangeKind.MaxValueRange:
                    return new MaxValueNumberRange();
                case RangeKind.MinMaxRange:
                    return new MinMaxNumberRange();
                case RangeKind.MinValueRange:
                    return new MinValueNumberRange();
                case RangeKind.Simple:
                    return new SimpleNumberRange();
                default:
                    throw new ArgumentException("Unexpected RangeKind");
            }
        }

        /// <summary>
        /// Builds an empty instance of the same kind.
        /// </summary>
        internal override BaseRange Create()
        {
            return Create(Kind);
        }

        internal static NumberRange NumberRangeAhead(XmlReader reader)
        {
            // The Kind attribute is parsed by member name; an unknown name makes Enum.Parse throw,
            // and a kind outside the four handled ones makes Create throw.
            if (reader.IsStartElement(xmlRange))
            {
                return Create((RangeKind)Enum.Parse(typeof(RangeKind), reader.GetAttribute(xmlKind)));
            }
            return null;
        }
        
        internal virtual void UpdateChecksum(Checksum checksum)
        {
            checksum.Next((uint)Kind);
        }

    }
}
