/*
 * Generic base for ranges over a comparable value; it adds the CompareTo contract and writes the
 * same Range element and Kind attribute as BaseRange.
 */
using System;

namespace PritaNor.Blaise.Meta.Runtime.Types
{
    internal abstract class Range<T> : BaseRange, IRange<T>
		where T : IComparable<T>
	{
        #region IComparable<T> Members

        public abstract int CompareTo(T other);

        #endregion

        protected override string XmlStartElementName
        {
			get { return xmlRange; }
		}

		protected override void WriteXmlAttributes(System.Xml.XmlWriter writer)
		{
			writer.WriteAttributeString(xmlKind, Enum.GetName(typeof(RangeKind), Kind));

		}

	}

}
