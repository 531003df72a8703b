/*
 * Defines a string range bounded only from above. The maximum starts as an empty string and
 * round-trips through one XML attribute. It also feeds the checksum after the base fields.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using PritaNor.Blaise.Meta.Model;


namespace PritaNor.Blaise.Meta.Runtime.Types
{
    internal class MaxValueStringRange : StringRange
    {
        internal MaxValueStringRange() 
        {
            _maxValue = "";
        }

        #region MaxValue Members

        string _maxValue;
        public string MaxValue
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
        /// Uses string.CompareTo, which compares by current culture. It is negative when the
        /// maximum sorts before the value, and zero otherwise. With a maximum of "M", the value "Z"
        /// gives a negative result and "A" gives 0.
        /// </summary>
        public override int CompareTo(string other)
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

        /// <summary>
        /// Only another MaxValueStringRange receives the maximum. Any other target is left
        /// unchanged.
        /// </summary>
        internal override void CopyTo(BaseRange target)
        {
            MaxValueStringRange maxValueTarget = target as MaxValueStringRange;
            if (maxValueTarget != null)
            {
                maxValueTarget.MaxValue = MaxValue;
            }
        }}
}
