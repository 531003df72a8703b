/*
 * Implements IXmlSerializable, so XmlSerializer hands schema lookup, reading and writing to these
 * three members instead of mapping public properties; the class holds no state of its own.
 */
using System;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Xml;

namespace PritaNor.Blaise.Data.DAL
{
    public class DatabaseInfo: IXmlSerializable
    {
        public XmlSchema GetSchema() { throw new NotImplementedException(); }

        public void ReadXml(XmlReader reader) { throw new NotImplementedException(); }

        public void WriteXml(XmlWriter writer) { throw new NotImplementedException(); }
    }
}
