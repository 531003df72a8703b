/*
 * Abstract base for alien definitions stored as an "Alien" XML element. It fixes the element name,
 * writes a Kind attribute after the base attributes, and offers static helpers to detect that
 * element and read the kind.
 */
using System.Xml;

namespace PritaNor.Blaise.Meta.Model
{
	internal abstract class Alien : MetaObject, IAlien
	{
		protected internal override string XmlStartElementName
		{
			get { return XmlElementName; }
		}

		protected internal static bool ReadStartElement(XmlReader reader, bool isOptional)
		{
			bool isElement = reader.IsStartElement(XmlElementName);
			// When the element is required but missing, XmlReader.ReadStartElement is called only
			// so that it throws its XmlException; false comes back only for optional reads.
			if (!isElement && !isOptional)
			{
				reader.ReadStartElement(XmlElementName);
			}
			return isElement;
		}

		protected internal static AlienKind ReadXmlAlienKind(XmlReader reader)
		{
			return XmlMetaConvert.ToAlienKind(XmlMetaConvert.GetAttribute(reader, XmlKindName));
		}

		public abstract AlienKind Kind
		{
			get;
		}

		protected internal override void WriteXmlAttributes(XmlWriter writer, IDocumentSettings settings)
		{
			base.WriteXmlAttributes(writer, settings);
			writer.WriteAttributeString(XmlKindName, XmlMetaConvert.ToString(Kind));
		}

		private const string XmlKindName = "Kind";
		private const string XmlElementName = "Alien";
	}
}
