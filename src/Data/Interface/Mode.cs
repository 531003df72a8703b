/*
 * Holds a mode's name and data checksum, copied from an IMode or another Mode. It reads and writes
 * them as the two attributes of a single Mode XML element.
 */
using PritaNor.Blaise.Meta.Runtime;
using System;
using System.Xml;
using System.Xml.Serialization;

namespace PritaNor.Blaise.Data.Interface
{
    public class Mode : IXmlSerializable
    {
        string xmlElementName = "Mode";
        string xmlName = "Name";
        string xmlDataChecksum = "DataChecksum";
        

        #region Construction

        public Mode()
        {
        }

        public Mode(IMode mode)
        {
            Name = mode.Name;
            DataChecksum = mode.DataChecksum;
        }

        public Mode(Mode mode)
        {
            Name = mode.Name;
            DataChecksum = mode.DataChecksum;
        }

        #endregion Construction

        #region Public Properties

        public string Name { get; set; }
        public string DataChecksum { get; set; }

        #endregion Public Properties

        #region IXmlSerializable Members

        public System.Xml.Schema.XmlSchema GetSchema()
        {
            throw new NotImplementedException();
        }

        public void ReadXml(System.Xml.XmlReader reader)
        {
            // If the reader is not on a Mode start element, nothing is read, the properties keep
            // their values and the reader does not move.
            if (reader.IsStartElement(xmlElementName))
            {
                // Emptiness must be captured before ReadStartElement moves the reader. An empty
                // Mode element has no end tag to consume.
                Boolean isEmptyElement = reader.IsEmptyElement;
                Name = reader.GetAttribute(xmlName);
                DataChecksum = reader.GetAttribute(xmlDataChecksum);
                // An end tag is expected right after the start tag; child content is not skipped.
                reader.ReadStartElement();
                if (isEmptyElement == false)
                {
                    reader.ReadEndElement();
                }
            }
        }

        public void WriteXml(System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement(xmlElementName);
            writer.WriteAttributeString(xmlName, Name);
            writer.WriteAttributeString(xmlDataChecksum, DataChecksum);
            writer.WriteEndElement();
        }

        #endregion
    }
}
