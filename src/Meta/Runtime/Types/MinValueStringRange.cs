/*
 * Represents a string range with only a lower bound, serves as the base of the two-bounded string
 * range, and always reports itself as an index range; MinValue starts as the empty string.
 */
using System.Xml;

namespace PritaNor.Blaise.Meta.Runtime.Types
{
    internal class MinValueStringRange : StringRange
    {
        private string _minValue;
        public string MinValue
        {
            get { return _minValue; }
            internal set { _minValue = value; }
        }

        public override RangeKind Kind
        {
            get
            {
                return RangeKind.MinValueRange;
            }
        }

        public override bool IsIndexRange
        {
            get
            {
                return true;
            }
        }

        internal MinValueStringRange()
        {
            _minValue = "";
        }

        /// <summary>
        /// string.CompareTo orders by the current culture. A positive result means other sorts
        /// before MinValue and zero means at or after it; with MinValue "M", "A" gives positive
        /// while "M" and "Z" give 0.
        /// </summary>
        public override int CompareTo(string other)
        {
            int compare = MinValue.CompareTo(other);
            if (compare >= 0)
                return compare;
            return 0;
        }
        
        protected override void ReadXmlAttributes(XmlReader reader)
        {
            MinValue = reader.GetAttribute(xmlMinValue);
        }

        protected override void WriteXmlAttributes(XmlWriter writer)
        {
            base.WriteXmlAttributes(writer);
            writer.WriteAttributeString(xmlMinValue, MinValue);
        }

        internal override void UpdateChecksum(Checksum checksum)
        {
            base.UpdateChecksum(checksum);
            // MinValue is appended after the base data, so the checksum changes when the bound
            // changes.
            checksum.Next(MinValue);
        }

        internal override void CopyTo(BaseRange target)
        {
            MinValueStringRange rg = target as MinValueStringRange;
            if (rg != null)
            {
                rg.MinValue = MinValue;
            }
        }

    }
}
