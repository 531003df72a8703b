/*
 * Adds IXmlSerializable to NodeIdObject: each object writes one element named by its subclass,
 * with the node id written in the attribute step and overridable child elements after it. Reading
 * mirrors this through ReadXmlContent, which callers use once the reader sits on the matching
 * start element.
 */
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace PritaNor.Blaise.Meta.Identification
{
	public abstract class SerializableNodeIdObject : NodeIdObject, IXmlSerializable
	{
		const string XmlIDName = "Id";

		protected internal abstract string XmlStartElementName { get; }

		#region Constructor

		protected internal SerializableNodeIdObject()
			: base()
		{
		}

		#endregion

		#region Xml Serialization

		public XmlSchema GetSchema()
		{
			return (null);
		}

		public void ReadXml(XmlReader reader)
		{
			if (IsStartElement(reader))
			{
				ReadXmlContent(reader);
			}
		}

		public virtual void WriteXml(XmlWriter writer)
		{
			writer.WriteStartElement(XmlStartElementName);
			WriteXmlAttributes(writer);
			WriteXmlElements(writer);
			writer.WriteEndElement();
		}

		protected internal virtual void WriteXmlAttributes(XmlWriter writer)
		{
			_nodeId.WriteXml(writer);
		}

		protected internal virtual void WriteXmlElements(XmlWriter writer)
		{
		}

		protected internal bool IsStartElement(XmlReader reader)
		{
			return reader.IsStartElement(XmlStartElementName);
		}

		protected internal virtual void ReadXmlAttributes(XmlReader reader)
		{
			_nodeId.ReadXml(reader);
		}

		protected internal virtual bool ReadXmlElements(XmlReader reader)
		{
			return false;
		}

		protected internal void ReadXmlContent(XmlReader reader)
		{
			// Attributes must be read before ReadStartElement moves the reader past the start tag.
			ReadXmlAttributes(reader);

			reader.ReadStartElement();

			// The closing tag is consumed only when ReadXmlElements returns true; the base version
			// returns false.
			if (ReadXmlElements(reader))
			{
				reader.ReadEndElement();
			}
		}

		#endregion
	}
}
