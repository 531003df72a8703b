/*
 * Describes a string range bounded on both ends, extending the lower-bounded string range with an
 * upper limit. Each override runs the base step first and then adds MaxValue, so XML attributes,
 * checksum input and copies carry both bounds in min-then-max order.
 */
using System.Xml;

namespace PritaNor.Blaise.Meta.Runtime.Types
{
    internal class MinMaxStringRange : MinValueStringRange, IMinMaxStringRange
    {
        private string _maxValue;
        public string MaxValue
        {
            get { return _maxValue; }
            internal set { _maxValue = value; }
        }

        internal MinMaxStringRange()
        {
            _maxValue = "";
        }

        public override bool IsIndexRange
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Returns a positive value when other sorts below MinValue, zero when it lies within the
        /// bounds, and a negative value when it sorts above MaxValue; e.g. with bounds "B".."D",
        /// "A" gives positive, "C" gives 0 and "E" gives negative.
        /// </summary>
        public override int CompareTo(string other)
        {
            int compare = MinValue.CompareTo(other);
            if (compare >= 0)
                return compare;
            compare = MaxValue.CompareTo(other);
            if (compare >= 0)
                return 0;
            return compare;
        }
        
        public override RangeKind Kind
        {
            get { return RangeKind.MinMaxRange; }
        }

        protected override void ReadXmlAttributes(XmlReader reader)
        {
            base.ReadXmlAttributes(reader);
            MaxValue = reader.GetAttribute(xmlMaxValue);
        }

        protected override void WriteXmlAttributes(XmlWriter writer)
        {
            base.WriteXmlAttributes(writer);

            writer.WriteAttributeString(xmlMaxValue, MaxValue);
        }

        internal override void UpdateChecksum(Checksum checksum)
        {
            base.UpdateChecksum(checksum);
            checksum.Next(MaxValue);
        }

        internal override void CopyTo(BaseRange target)
        {
            base.CopyTo(target);
            MinMaxStringRange rg = target as MinMaxStringRange;
            if (rg != null)
            {
                rg.MaxValue = MaxValue;
            }
        }
    }
}
