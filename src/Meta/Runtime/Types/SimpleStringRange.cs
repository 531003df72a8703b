/*
 * String range that matches exactly one text value; it reports the Simple kind and keeps the value
 * in a Value attribute of its Range element.
 */
using System;

namespace PritaNor.Blaise.Meta.Runtime.Types
{
    internal class SimpleStringRange : StringRange, ISimpleStringRange
    {
        private string _value;

        internal SimpleStringRange()
        {
            _value = "";
        }

        #region ISimpleStringRange Members

        public string Value
        {
            get { return _value; }
            internal set
            {
                _value = value;
            }
        }

        #endregion

        /// <summary>
        /// String.CompareTo compares by the current culture, so the order of values can differ
        /// between machines; a null other sorts below any value.
        /// </summary>
        public override int CompareTo(string other)
        {
            return _value.CompareTo(other);
        }

		#region IStringRange Members

        public override RangeKind Kind
        {
            get { return RangeKind.Simple; }
        }

		#endregion

		protected override void ReadXmlAttributes(System.Xml.XmlReader reader)
		{
			Value = reader.GetAttribute(xmlValue);
		}

		protected override void WriteXmlAttributes(System.Xml.XmlWriter writer)
		{
			base.WriteXmlAttributes(writer);

			writer.WriteAttributeString(xmlValue, Value);
		}

		internal override void UpdateChecksum(Checksum checksum)
		{
			base.UpdateChecksum(checksum);

			checksum.Next(Value.ToString());
		}

        public override bool IsIndexRange
        {
            get { return true; }
        }

        /// <summary>
        /// Copies only into another SimpleStringRange; other targets are left unchanged.
        /// </summary>
        internal override void CopyTo(BaseRange target)
        {
            SimpleStringRange target2 = target as SimpleStringRange;
            if (target2 != null)
            {
                target2.Value = Value;
            }
        }
    }
}
