/*
 * Holds the decimal ranges of a value type, converted from model ranges or read from XML element
 * by element. A collection of exactly one index-capable range can serve as index bounds, which
 * MinIndex and MaxIndex read from that first range.
 */
using System.Xml;
using PritaNor.Blaise.Meta.ValueTypes;

namespace PritaNor.Blaise.Meta.Runtime.Types
{
    internal class NumberRangeCollection : RangeCollection<NumberRange,decimal,INumberRange>, INumberRangeCollection
    {
        internal void Init(PritaNor.Blaise.Meta.Model.INumberRangeCollection ranges)
        {
            if (ranges != null)
            {
                foreach (PritaNor.Blaise.Meta.Model.INumberRange oldRange in ranges)
                {
                    // Model ranges that Convert cannot map come back as null and are dropped.
                    NumberRange newRange = NumberRange.Convert(oldRange);
                    if (newRange != null)
                    {
                        Add(newRange);
                    }
                }
            }
        }

        public bool IsIndexRangeCollection
        {
            get
            {
                return Count == 1 && Items[0].IsIndexRange;
            }
        }

        /// <summary>
        /// A simple range gives its value, and other kinds are read as min-value ranges; the cast
        /// to int truncates the decimal toward zero and throws OverflowException when it does not
        /// fit, e.g. [1..10] gives 1.
        /// </summary>
        internal int MinIndex
        {
            get
            {
                //Assuming the collection is an index range collection
                var range = this[0];
                switch (range.Kind)
                {
                    case RangeKind.Simple:
                        return (int)(range as ISimpleNumberRange).Value;
                    default:
                        return (int)(range as IMinValueNumberRange).MinValue;
                }
            }
        }

        /// <summary>
        /// Null stands for no upper bound, as with a min-value range such as [3..]; a simple range
        /// gives its value, and [1..10] gives 10.
        /// </summary>
        internal int? MaxIndex
        {
            get
            {
                //Assuming the collection is an index range collection
                var range = this[0];
                switch (range.Kind)
                {
                    case RangeKind.Simple:
                        return (int)(range as ISimpleNumberRange).Value;
                    case RangeKind.MaxValueRange:
                    case RangeKind.MinMaxRange:
                        return (int)(range as IMaxValueNumberRange).MaxValue;
                    default:
                        return null;
                }
            }
        }

        protected override NumberRange GetNextItem(XmlReader reader)
        {
            return NumberRange.NumberRangeAhead(reader);
        }

        internal void UpdateChecksum(Checksum checksum)
        {
            // Ranges feed the checksum in collection order, so reordering them changes the result.
            foreach (NumberRange spec in this)
            {
                spec.UpdateChecksum(checksum);
            }
        }
        /// <summary>
        /// Appends clones to target without clearing it; a null target is ignored.
        /// </summary>
        internal void CopyTo(NumberRangeCollection target)
        {
            if(target != null)
            {
                foreach (NumberRange range in this)
                {
                    target.Add(range.Clone() as NumberRange);
                }
            }
        }

        INumberRange IRangeCollection<INumberRange, decimal>.this[int index]
        {
            get { return this[index]; }
        }

        int IRangeCollection.Count
        {
            get { return Count; }
        }
    }
}
