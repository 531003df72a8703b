/*
 * Holds a schema's tables and sequences in two collections, each created with this schema as its
 * parent, so the members can reach the schema and catalog through GetOwner. Reading and writing go
 * through the same fixed order: the Tables element first, then the Sequences element, all inside
 * one Schema element.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace PritaNor.Blaise.Data.Interface
{
    /// <summary>
    /// A database schema in a catalog: its tables and sequences. Stored as a "Schema" XML element
    /// holding a Tables and a Sequences element.
    /// </summary>
    [Serializable]
    public class Schema : NamedLinkObject, IXmlSerializable
    {
        #region Private fields

        private Tables _tables;
        private Sequences _sequences;

        #endregion Private fields

        #region Constructors

        public Schema()
        {
            // The parent is set even without a data interface, so one can be found through the
            // parents later.
            _tables = new Tables(null, this);
            _sequences = new Sequences(null, this);
        }

        internal Schema(DataInterface dataInterface, object parent)
            : base(dataInterface, parent)
        {
            _tables = new Tables(dataInterface, this);
            _sequences = new Sequences(dataInterface, this);
        }

        #endregion Constructors

        #region Properties

        public Tables Tables
        {
            get { return _tables; }
        }

        public Sequences Sequences
        {
            get { return _sequences; }
        }

        public Catalog Catalog
        {
            // Null when no Catalog is among the parents.
            get { return GetOwner<Catalog>(); }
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
            _name = reader.GetAttribute("Name") ?? String.Empty;
            reader.ReadStartElement("Schema");
            // The order must match WriteXml, because each collection reads the next element in the
            // stream.
            _tables.ReadXml(reader);
            _sequences.ReadXml(reader);
            reader.ReadEndElement();
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("Schema");
            writer.WriteAttributeString("Name", Name);
            _tables.WriteXml(writer);
            _sequences.WriteXml(writer);
            writer.WriteEndElement();
        }

        #endregion
    }
}
