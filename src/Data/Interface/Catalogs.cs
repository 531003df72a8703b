/*
 * A keyed collection of Catalog objects that a DataInterface holds and that reads and writes
 * itself as a Catalogs XML element. ReadXml builds each child Catalog with the owning interface
 * and this collection as parent, then lets the child read its own element.
 */
using System;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Xml.XPath;

namespace PritaNor.Blaise.Data.Interface
{
    /// <summary>
    /// Collection of catalogs
    /// </summary>
    [Serializable]
    public class Catalogs : CollectionBase<string, Catalog>, IXmlSerializable
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="dataInterface">Container data interface</param>
        /// <param name="parent">Container</param>
        public Catalogs(DataInterface dataInterface, object parent)
        {
            _dataInterface = dataInterface;
            // The parent is stored but not used by the members shown; catalogs created while
            // reading get this collection as their parent instead.
            _parent = parent;
        }

        /// <summary>
        /// Adds a new catalog to the collection
        /// </summary>
        /// <param name="catalog">The catalog to add</param>
        public void Add(Catalog catalog)
        {
            base.Add(catalog);
        } 

        #region IXmlSerializable Members

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(System.Xml.XmlReader reader)
        {
            // The empty flag is read before ReadStartElement, because a self-closing Catalogs
            // element has no end tag to read later.
            bool empty = reader.IsEmptyElement;

            reader.ReadStartElement();
            while (!empty && reader.NodeType != System.Xml.XmlNodeType.EndElement)
            {
                Catalog catalog = new Catalog(_dataInterface, this);   
                // Each Catalog.ReadXml call must move the reader past its own element, or this
                // loop never reaches the closing tag.
                catalog.ReadXml(reader);
                Add(catalog);
            }
            if (!empty)
                reader.ReadEndElement(); // </Catalogs>
        }

        public void WriteXml(System.Xml.XmlWriter writer)
        {
            // The wrapper element is written here to match ReadXml, which consumes it as well.
            writer.WriteStartElement("Catalogs");
            foreach (Catalog catalog in Values)
            {
                catalog.WriteXml(writer);
            }
            writer.WriteEndElement(); // </Catalogs>
        }

        #endregion
    }

}
