/*
 * Writes a collection of serializable node-id objects as one NodeIdCollection element containing
 * each item's own element. It reads the collection back by creating a new T for each matching
 * child element and adding it. Read items go through Add, so empty or duplicate ids from the XML
 * are replaced.
 */
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Collections;

namespace PritaNor.Blaise.Meta.Identification
{
	public class SerializableNodeIdObjectCollection<T> : NodeIdObjectCollection<T>
		where T : SerializableNodeIdObject, new()
	{
		const string XmlElementName = "NodeIdCollection";

		#region Declarations and Contructors

		public SerializableNodeIdObjectCollection()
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
		}

		public void WriteXml(XmlWriter writer)
		{
			writer.WriteStartElement(XmlStartElementName);
			WriteXmlAttributes(writer);
			WriteXmlElements(writer);
			writer.WriteEndElement();
		}

		protected internal virtual void WriteXmlAttributes(XmlWriter writer)
		{
		}

		protected internal virtual void WriteXmlElements(XmlWriter writer)
		{
			// Hashtable enumeration order is unspecified, so items are written in no particular
			// order.
			IDictionaryEnumerator itemEnum = GetEnumerator();
			itemEnum.Reset();
			while (itemEnum.MoveNext())
			{
				(itemEnum.Value as T).WriteXml(writer);
			}
		}

		#region Element Reader Wrapper

		protected internal bool IsStartElement(XmlReader reader)
		{
			return reader.IsStartElement(XmlStartElementName);
		}

		protected internal virtual void ReadXmlAttributes(XmlReader reader)
		{
		}

		protected internal virtual string XmlStartElementName
		{
			get
			{
				return XmlElementName;
			}
		}

		protected internal virtual bool ReadXmlElements(XmlReader reader)
		{
			// Reading replaces the existing contents rather than merging with them.
			this.Clear();

			T item = new T();

			while (item.IsStartElement(reader))
			{
				item.ReadXmlContent(reader);

				this.Add(item);

				// A fresh instance per element is needed because Add stores the object reference
				// itself.
				item = new T();
			}

			// An empty collection reports false, so ReadXmlContent then does not consume a closing
			// tag.
			return this.Count > 0;
		}

		protected internal void ReadXmlContent(XmlReader reader)
		{
			ReadXmlAttributes(reader);

			reader.ReadStartElement();

			if (ReadXmlElements(reader))
			{
				reader.ReadEndElement();
			}
		}
		#endregion

		#endregion
	}
}
