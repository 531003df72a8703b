using System;
using System.Xml.Serialization;
using PritaNor.Blaise.Data.DataStructure;
using System.Xml;

namespace PritaNor.Blaise.Data.Interface
{
    /// <summary>
    /// Collection of Index objects read from and written to an "Indexes" XML element; each Index
    /// gets this collection's data interface and the collection itself as parent.
    /// </summary>
    [Serializable()]
    public class Indexes : CollectionBase<String, Index>, IXmlSerializable
    {
        public Indexes(DataInterface dataInterface, object parent)
        {
            _dataInterface = dataInterface;
            _parent = parent;
        }

        public void Add(Index index)
        {
            base.Add(index);
        }

        public System.Xml.Schema.XmlSchema GetSchema()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Expects the reader on the Indexes start element; a self-closing Indexes element would
        /// leave no end element for the final ReadEndElement.
        /// </summary>
        public void ReadXml(System.Xml.XmlReader reader)
        {
            reader.ReadStartElement(); //read the Indexes element itself

            // If no more elements in the Indexes list
            // the elemnet node will be EndElement(15)
            while (reader.NodeType != XmlNodeType.EndElement)
            {
                //Read an Index element
                Index index = new Index(_dataInterface, this);
                // Each Index must consume its whole element, or the loop never reaches the closing
                // EndElement.
                index.ReadXml(reader);
                Add(index);
            }
            
            //Read the closing Indexes element
            reader.ReadEndElement();
        }

        /// <summary>
        /// WriteFullEndElement keeps an explicit closing tag even when there are no indexes.
        /// </summary>
        public void WriteXml(System.Xml.XmlWriter writer)
        {
            //Write the Indexes element
            writer.WriteStartElement("Indexes");

            //Write all Index elements
            foreach (object value in Values)
            {
                (value as Index).WriteXml(writer);
            }

            //Write the closing Indexes elements
            writer.WriteFullEndElement();

        }
    }
}
