using System;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;

namespace PritaNor.Blaise.Data.Interface
{
    /// <summary>
    /// The Tables class contains a list with <see cref="Table"/> objects.
    /// </summary>
    public class Tables : CollectionBase<string, Table>, IXmlSerializable
    {
        #region Xml serializer

        /// <summary>
        /// This method no is implemented, but is required to implement <see cref="IXmlSerializable"/> type, 
        /// an xml schema can be returned by this method, that describes the XML representation of the object that is produced by the <see cref="WriteXml"/> method
        /// and consumed by the <see cref="ReadXml"/> method.
        /// </summary>
        /// <returns>XmlSchema for Tables</returns>
        public XmlSchema GetSchema()
        {
            throw new NotImplementedException();
        }

        #endregion

        /// <summary>
        /// Constructor of the Tables class
        /// </summary>
        internal Tables()
        {
        }

        public Tables(DataInterface dataInterface, Object parent)
        {
            _dataInterface = dataInterface;
            _parent = parent;
        }

        /// <summary>
        /// Adds a <see cref="Table"/> object to the table list
        /// </summary>
        public void Add(Table table)
        {
            base.Add(table);
        }

        #region Xml serializer

        /// <summary>
        /// Methods used for IXmlSerialization - Fills a Tables object with data from an Xml stream
        /// </summary>
        /// <param name="reader">Xml reader</param>
        public void ReadXml(System.Xml.XmlReader reader)
        {
            // An empty self-closing Tables element has no separate end tag, so the loop below
            // would be entered with no table to read.
            reader.ReadStartElement();
            // Each loop pass expects the reader on a table element, and Table.ReadXml must move
            // past that element; if it leaves the reader in place, this loop never ends.
            while (reader.NodeType != XmlNodeType.EndElement)
            {
                // Each table gets this collection's data interface and this collection as its
                // parent, so tables read back hang off the same owner as tables added in code.
                Table table = new Table(_dataInterface, this);
                table.ReadXml(reader);
                Add(table);
            }
            reader.ReadEndElement();
        }

        /// <summary>
        /// Methods used for IXmlSerialization - Saves a Tables object to an Xml stream
        /// </summary>
        /// <param name="writer">Xml writer</param>
        public void WriteXml(System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement("Tables");
            foreach (Table table in this.Values)
            {
                table.WriteXml(writer);
            }
            // WriteFullEndElement always writes a closing tag, even with no tables, so ReadXml can
            // read the result back.
            writer.WriteFullEndElement();
        }

        #endregion
    }

}
