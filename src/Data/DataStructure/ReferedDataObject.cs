/*
 * Gives an object that a block refers to a name that also serves as its key, and writes or reads
 * that name as an attribute on an element whose tag each subclass supplies through ElementName.
 */
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using PritaNor.Blaise.Shared.Collections;

namespace PritaNor.Blaise.Data.DataStructure
{
    /// <summary>
    /// Base class for any defined object that a block refers to by a name (Blockinstances or rules).
    /// </summary>
    public abstract class ReferedDataObject : IIdentifiableObject, IXmlSerializable
    {
        private string _name;
        private const string xmlName = "Name";

        protected internal abstract string ElementName { get; }

        protected ReferedDataObject()
        {
        }

        public string Name
        {
            get { return _name; }
            internal set { _name = value; }
        }

        public string Key
        {
            get { return _name; }
        }

        /// <summary>
        /// Always throws, so the key can change only through the internal Name setter.
        /// </summary>
        public void SetKey(string value)
        {
            throw new System.NotSupportedException();
        }

        public XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// When the reader is not on an ElementName start tag, nothing is read and Name keeps its
        /// value. ReadStartElement consumes only the start tag, which for the empty element that
        /// WriteXml produces is the whole element.
        /// </summary>
        public virtual void ReadXml(XmlReader reader)
        {
            if (reader.IsStartElement(ElementName))
            {
                Name = reader.GetAttribute(xmlName);
                reader.ReadStartElement();
            }
        }

        public virtual void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement(ElementName);
            writer.WriteAttributeString(xmlName, Name);
            writer.WriteEndElement();
        }
    }
}
