/*
 * Defines a number range bounded only from above. Comparison reports only values above the
 * maximum. The bound is read from and written to an XML attribute in XmlConvert form, and it is
 * hashed in invariant-culture text so the checksum does not vary by locale.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using PritaNor.Blaise.Meta.Model;


namespace PritaNor.Blaise.Meta.Runtime.Types
{
    internal class MaxValueNumberRange : NumberRange, IMaxValueNumberRange
    {
        internal MaxValueNumberRange() 
        {
            _maxValue = 0;
        }

        #region IMaxValueNumberRange Members

        decimal _maxValue;
        public decimal MaxValue
        {
            get
            {
                return _maxValue;
            }
            internal set
            {
                _maxValue = value;
            }
        }

        #endregion

        /// <summary>
        /// Returns a negative number when the maximum is below the value, and zero otherwise. With
        /// a maximum of 10, a value of 12 gives a negative result, while 5 or 10 give 0.
        /// </summary>
        public override int CompareTo(decimal other)
        {
            int result = MaxValue.CompareTo(other);
            if (result < 0)
                return result;

            return 0;
        }

        #region IRange Members

        public override RangeKind Kind
        {
            get { return RangeKind.MaxValueRange; }
        }

        #endregion

        protected override void ReadXmlAttributes(XmlReader reader)
        {
            MaxValue = XmlConvert.ToDecimal(reader.GetAttribute(xmlMaxValue));
        }

        protected override void WriteXmlAttributes(XmlWriter writer)
        {
            base.WriteXmlAttributes(writer);
            writer.WriteAttributeString(xmlMaxValue, XmlConvert.ToString(MaxValue));
        }

        internal override void UpdateChecksum(Checksum checksum)
        {
            base.UpdateChecksum(checksum);
            checksum.Next(MaxValue.ToString(System.Globalization.CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Only another MaxValueNumberRange receives the maximum. Any other target is left
        /// unchanged.
        /// </summary>
        internal override void CopyTo(BaseRange target)
        {
            MaxValueNumberRange maxValueTarget = target as MaxValueNumberRange;
            if (maxValueTarget != null)
            {
                maxValueTarget.MaxValue = MaxValue;
            }
        }
    }
}
