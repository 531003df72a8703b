/*
 * Base for all ranges: each one serializes as a Range element whose Kind attribute holds the
 * RangeKind member name. Clone copies a range by asking the concrete subclass for an empty
 * instance through Create and then filling it through CopyTo, so each subclass must provide both
 * in step with each other.
 */
using PritaNor.Blaise.Shared.Collections;
using System;
using System.Xml;

namespace PritaNor.Blaise.Meta.Runtime.Types
{
    internal abstract class BaseRange : SerializableObject, IRange
    {
        internal const string xmlRange = "Range";
        internal const string xmlKind = "Kind";

        internal const string xmlValue = "Value";
        internal const string xmlMinValue = "MinValue";
        internal const string xmlMaxValue = "MaxValue";

        #region IRange Members

        public abstract RangeKind Kind { get; }

        #endregion

        protected override string XmlStartElementName
        {
			get { return xmlRange; }
		}

		protected override void WriteXmlAttributes(XmlWriter writer)
		{
			writer.WriteAttributeString(xmlKind, Enum.GetName(typeof(RangeKind), Kind));

		}

        internal abstract BaseRange Create();

        internal BaseRange Clone()
		{
			BaseRange newrange = this.Create();

			CopyTo(newrange);

			return newrange;
		}

        internal abstract void CopyTo(BaseRange target);

    }
}
