/*
 * Enumeration range made of one integer value. It compares itself with an int, keeps the value in
 * an XML attribute, adds the value to an element list without duplicates, and copies the value to
 * another SimpleEnumRange.
 */
using PritaNor.Blaise.Meta.Runtime.Types;
using System;
using System.Collections.Generic;
using System.Xml;
using blaise = PritaNor.Blaise.Meta.Model;

namespace PritaNor.Blaise.Meta.Runtime.Expressions
{
    class SimpleEnumRange : EnumRange, ISimpleEnumRange
    {
        int _value;

        internal SimpleEnumRange()
        {
            this._value = 0;
        }



        public int Value
        {
            get { return this._value; }
            internal set { this._value = value; }
        }

        #region Default implementations

        #region IComparable<int> Members

        /// <summary>
        /// Compares the stored value with the argument. Value 3 compared with 5 gives a negative
        /// result, and with 3 it gives zero.
        /// </summary>
        public override int CompareTo(int other)
        {
            return this._value.CompareTo(other);
        }

        #endregion

        public override RangeKind Kind
        {
            get { return RangeKind.Simple ; }
        }

        #endregion Default implementations

        #region Xml

        protected override void ReadXmlAttributes(XmlReader reader)
        {
            // Reads the same xmlValue attribute that WriteXmlAttributes writes, parsed with
            // culture-invariant XmlConvert.
            this.Value = XmlConvert.ToInt32(reader.GetAttribute(xmlValue));
        }

        protected override void WriteXmlAttributes(XmlWriter writer)
        {
            base.WriteXmlAttributes(writer);
            writer.WriteAttributeString(xmlValue, XmlConvert.ToString(this.Value));
        }

        /// <summary>
        /// The enumeration type is not consulted. With result {1, 4}, a Value of 4 leaves the list
        /// unchanged, and a Value of 2 makes it {1, 4, 2}.
        /// </summary>
        internal override void AddElements(List<int> result, IEnumerationType enumType)
        {
            if (result.Contains(this.Value) == false)
            {
                result.Add(this.Value);
            }
        }

        /// <summary>
        /// Targets that are not SimpleEnumRange are left unchanged.
        /// </summary>
        internal override void CopyTo(BaseRange target)
        {
            SimpleEnumRange dest = target as SimpleEnumRange;
            if (dest != null)
            {
                dest.Value = this.Value;
            }
        }
        #endregion Xml
    }
}
