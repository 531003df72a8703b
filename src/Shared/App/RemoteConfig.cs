/*
 * XML-serializable connection settings (host, server park, port), plus a derived form that adds a
 * binding element read and written before the others. Both forms read elements strictly by
 * position, so the element order in a file must match the order WriteXml produces.
 */
using System;
using System.Xml;
using PritaNor.Blaise.Data.Common;
using System.Xml.Serialization;
using System.Xml.Schema;

namespace PritaNor.Blaise.Shared.App
{
    public class RemoteConfig : IXmlSerializable
    {
        public string RemoteHost;
        public string ServerPark;
        public int Port;

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            // Element names are not checked: elements in another order load into the wrong fields,
            // and a non-integer Port element throws.
            reader.ReadStartElement();
            RemoteHost = reader.ReadElementContentAsString();
            ServerPark = reader.ReadElementContentAsString();
            Port = reader.ReadElementContentAsInt();
            reader.ReadEndElement();
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteElementString("RemoteHost", RemoteHost);
            writer.WriteElementString("ServerPark", ServerPark);
            writer.WriteElementString("Port", Convert.ToString(Port));
        }
    }

    /// <summary>
    /// Listing IXmlSerializable again makes calls through the interface reach the new ReadXml and
    /// WriteXml below rather than the base versions they hide.
    /// </summary>
    public class RemoteConfig2 : RemoteConfig, IXmlSerializable
    {
        public String Binding { get; set; }

        public new void ReadXml(XmlReader reader)
        {
            reader.ReadStartElement();
            Binding = reader.ReadElementContentAsString();
            RemoteHost = reader.ReadElementContentAsString();
            ServerPark = reader.ReadElementContentAsString();
            Port = reader.ReadElementContentAsInt();
            reader.ReadEndElement();
        }

        public new void WriteXml(XmlWriter writer)
        {
            writer.WriteElementString("Binding", Binding);
            writer.WriteElementString("RemoteHost", RemoteHost);
            writer.WriteElementString("ServerPark", ServerPark);
            writer.WriteElementString("Port", Convert.ToString(Port));
        }
    }
}
