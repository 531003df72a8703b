/*
 * Holds a catalog's schemas and saves them as a Catalog XML element whose Name attribute and
 * nested schemas round-trip through ReadXml and WriteXml.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace PritaNor.Blaise.Data.Interface
{
    /// <summary>
    /// A database catalog of a data interface: its schemas. Stored as a "Catalog" XML element
    /// holding a Schemas element.
    /// </summary>
    [Serializable]
    public class Catalog : NamedLinkObject, IXmlSerializable
    {
        #region Private fields

        private Schemas _schemas;

        #endregion Private fields

        #region Constructors

        public Catalog()
        {
            // XmlSerializer uses this constructor, so the schemas start with no data interface,
            // only this catalog as owner.
            _schemas = new Schemas(null, this);
        }

        internal Catalog(DataInterface dataInterface, object parent)
            : base(dataInterface, parent)
        {
            // The schemas share this catalog's data interface, and the catalog is their parent.
            _schemas = new Schemas(dataInterface, this);
        }

        #endregion Constructors

        #region Properties

        public Schemas Schemas
        {
            get { return _schemas; }
        }

        #endregion Properties

        #region IXmlSerializable Members

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            reader.MoveToContent();
            // The Name attribute must be read before ReadStartElement moves past the start tag; a
            // missing name becomes an empty string.
            _name = reader.GetAttribute("Name") ?? String.Empty;
            reader.ReadStartElement("Catalog");
            _schemas.ReadXml(reader);
            reader.ReadEndElement();
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("Catalog");
            writer.WriteAttributeString("Name", Name);
            _schemas.WriteXml(writer);
            writer.WriteEndElement();
        }

        #endregion
    }
}
