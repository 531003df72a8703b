using System;
using System.Xml.Serialization;
using PritaNor.Blaise.Data.DataStructure;
using System.Xml;

namespace PritaNor.Blaise.Data.Interface
{
    /// <summary>
    /// Collection of Schema objects read from and written to a "Schemas" XML element.
    /// </summary>
    [Serializable()]
    public class Schemas : CollectionBase<String, Schema>, IXmlSerializable
    {
        public Schemas(DataInterface dataInterface, object parent)
        {
            _dataInterface = dataInterface;
            _parent = parent;
        }

        public void Add(Schema schema)
        {
            base.Add(schema);
        }

        public System.Xml.Schema.XmlSchema GetSchema()
        {
            throw new NotImplementedException();
        }

        public void ReadXml(System.Xml.XmlReader reader)
        {
            // Read before ReadStartElement moves the reader; a self-closing Schemas element then
            // has no end tag to consume.
            Boolean isEmptyElement = reader.IsEmptyElement;
            reader.ReadStartElement(); //read the Schemas element itself

            // If no more elements in the Schemas list
            // the elemnet node will be EndElement(15)
            while (reader.NodeType != XmlNodeType.EndElement)
            {
                //Read a Schema element
                Schema schema = new Schema(_dataInterface, this);
                // Each Schema must consume its whole element, or the loop never reaches the
                // closing EndElement.
                schema.ReadXml(reader);
                Add(schema);
            }

            //Read the closing Schemas element
            if (isEmptyElement == false)
            {
                reader.ReadEndElement();
            }
        }

        /// <summary>
        /// WriteFullEndElement writes an explicit closing tag even when empty, so ReadXml sees an
        /// end element either way.
        /// </summary>
        public void WriteXml(System.Xml.XmlWriter writer)
        {
            //Write the Schemas element
            writer.WriteStartElement("Schemas");

            //Write all Schema elements
            foreach (object value in Values)
            {
                (value as Schema).WriteXml(writer);
            }

            //Write the closing Schemas elements
            writer.WriteFullEndElement();

        }
    }
}
