/*
 * Number range that matches exactly one decimal value. It reports the Simple kind, orders itself
 * against other values by that value, and stores it as a Value attribute through XmlConvert, so
 * the text does not depend on culture.
 */
using System;

namespace PritaNor.Blaise.Meta.Runtime.Types
{
    internal class SimpleNumberRange : NumberRange, ISimpleNumberRange
    {
        private decimal _value;

        internal SimpleNumberRange()
        {
            _value = 0;
        }

        #region ISimpleNumberRange Members

        public decimal Value
        {
            get { return _value; }
            internal set
            {
                _value = value;
            }
        }

        #endregion

        /// <summary>
        /// Negative while the stored value is below other and zero on a match; NumberType.IsValid
        /// relies on this sign to stop scanning.
        /// </summary>
        public override int CompareTo(decimal other)
        {
            return _value.CompareTo(other);
        }

		#region INumberRange Members

        public override RangeKind Kind
        {
            get { return RangeKind.Simple; }
        }

		#endregion

		protected override void ReadXmlAttributes(System.Xml.XmlReader reader)
		{
			// A missing Value attribute makes XmlConvert throw rather than leave the default 0.
			Value = System.Xml.XmlConvert.ToDecimal(reader.GetAttribute(xmlValue));
		}

		protected override void WriteXmlAttributes(System.Xml.XmlWriter writer)
		{
			base.WriteXmlAttributes(writer);

			writer.WriteAttributeString(xmlValue, System.Xml.XmlConvert.ToString(Value));
		}

		internal override void UpdateChecksum(Checksum checksum)
		{
			base.UpdateChecksum(checksum);

			// Uses the invariant culture, so the text is the same on every machine.
			checksum.Next(Value.ToString(System.Globalization.CultureInfo.InvariantCulture));
		}

        public override bool IsIndexRange
        {
            get { return true; }
        }

        /// <summary>
        /// Copies only into another SimpleNumberRange; any other target is left unchanged.
        /// </summary>
        internal override void CopyTo(BaseRange target)
        {
            SimpleNumberRange target2 = target as SimpleNumberRange;
            if (target2 != null)
            {
                target2.Value = Value;
            }
        }
    }
}
