/*
 * Represents a decimal range with only a lower bound and no upper limit. The bound is written with
 * XmlConvert and hashed in invariant culture, so its text form does not depend on the current
 * locale.
 */
using System.Xml;

namespace PritaNor.Blaise.Meta.Runtime.Types
{
    internal class MinValueNumberRange : NumberRange, IMinValueNumberRange
    {
        private decimal _minValue;
        public decimal MinValue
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
                // Counts as an index range only while the bound is not below int.MinValue, the
                // smallest value an int index can hold.
                return MinValue >= int.MinValue;
            }
        }

        internal MinValueNumberRange()
	    {
            _minValue = default(decimal);
	    }

        /// <summary>
        /// Zero means other is at or above MinValue, and a positive result means it lies below.
        /// With MinValue 10, other 5 gives a positive result, while 10 and 20 give 0.
        /// </summary>
        public override int CompareTo(decimal other)
        {
            int compare = MinValue.CompareTo(other);
            if (compare >= 0)
                return compare;
            return 0;
        }

        protected override void ReadXmlAttributes(XmlReader reader)
        {
            MinValue = XmlConvert.ToDecimal(reader.GetAttribute(xmlMinValue));
        }

        protected override void WriteXmlAttributes(XmlWriter writer)
        {
            base.WriteXmlAttributes(writer);
            writer.WriteAttributeString(xmlMinValue, XmlConvert.ToString(MinValue));
        }

        internal override void UpdateChecksum(Checksum checksum)
        {
            base.UpdateChecksum(checksum);
            checksum.Next(MinValue.ToString(System.Globalization.CultureInfo.InvariantCulture));
        }

        internal override void CopyTo(BaseRange target)
        {
            MinValueNumberRange rg = target as MinValueNumberRange;
            if (rg != null)
            {
                rg.MinValue = MinValue;
            }
        }
    }
}
