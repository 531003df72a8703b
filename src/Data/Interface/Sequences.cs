using System;
using System.Xml.Serialization;
using PritaNor.Blaise.Data.DataStructure;
using System.Xml;

namespace PritaNor.Blaise.Data.Interface
{
    /// <summary>
    /// Collection of sequences kept as Index entries and read from and written to a "Sequences" XML
    /// element.
    /// </summary>
    [Serializable()]
    public class Sequences : CollectionBase<String, Index>, IXmlSerializable
    {
        public Sequences(DataInterface dataInterface, object parent)
        {
            _dataInterface = dataInterface;
            _parent = parent;
        }

        public void Add(Sequence sequence)
        {
            base.Add(sequence);
        }

        public System.Xml.Schema.XmlSchema GetSchema()
        {
            throw new NotImplementedException();
        }

        public void ReadXml(System.Xml.XmlReader reader)
        {
            // Expects a non-empty Sequences element; a self-closing one would leave no end element
            // for the final ReadEndElement.
            reader.ReadStartElement(); //read the Sequences element itself

            // If no more elements in the Sequences list
            // the elemnet node will be EndElement(15)
            while (reader.NodeType != XmlNodeType.EndElement)
            {
                //Read an Sequence element
                Sequence sequence = new Sequence(_dataInterface, this);
                // Each Sequence must consume its whole element, or the loop never reaches the
                // closing EndElement.
                sequence.ReadXml(reader);
                Add(sequence);
            }

            //Read the closing Sequences element
            reader.ReadEndElement();

        }

        /// <summary>
        /// The full end element keeps an explicit closing tag even when there are no sequences.
        /// </summary>
        public void WriteXml(System.Xml.XmlWriter writer)
        {
            //Write the Sequences element
            writer.WriteStartElement("Sequences");

            //Write all Sequence elements
            foreach (object value in Values)
            {
                (value as Sequence).WriteXml(writer);
            }

            //Write the closing Sequences elements
            writer.WriteFullEndElement();

        }
    }
}
