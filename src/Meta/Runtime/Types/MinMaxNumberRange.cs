/*
 * Extends the minimum-bounded number range with a maximum, forming a closed interval. Comparison
 * places a value below, inside or above the interval. XML, checksum and copy each handle the
 * minimum through the base class, then add the maximum.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;
using PritaNor.Blaise.Meta.Model;


namespace PritaNor.Blaise.Meta.Runtime.Types
{
    internal class MinMaxNumberRange : MinValueNumberRange, IMinMaxNumberRange
    {
        internal MinMaxNumberRange() 
        {
            _maxValue = 0;
        }

        /// <summary>
        /// An index range also needs a maximum that fits in an Int32.
        /// </summary>
        public override bool IsIndexRange
        {
            get
            {
                return base.IsIndexRange && (MaxValue <= Int32.MaxValue);
            }
        }


        #region IMinMaxNumberRange Members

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
        /// A positive result means the value is below the minimum, zero means it lies within the
        /// range inclusive, and a negative result means it is above the maximum. With the range
        /// 1..10: 0 gives positive, 1 and 5 give 0, and 11 gives negative.
        /// </summary>
        public override int CompareTo(decimal other)
        {
            int result = MinValue.CompareTo(other);
            if (result >= 0)
                return result;
            result = MaxValue.CompareTo(other);
            if (result >= 0)
                return 0;

            return result;
        }

        #region IRange Members

        public override RangeKind Kind
        {
            get { return RangeKind.MinMaxRange; }
        }

        #endregion

        protected override void ReadXmlAttributes(XmlReader reader)
        {
            base.ReadXmlAttributes(reader);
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

        internal override void CopyTo(BaseRange target)
        {
            // The base copies the minimum first. The maximum is copied only when the target is
            // also a MinMaxNumberRange.
            base.CopyTo(target);
            MinMaxNumberRange minmaxTarget = target as MinMaxNumberRange;
            if (minmaxTarget != null)
            {
                minmaxTarget.MaxValue = MaxValue;
            }
        }
    }
}
