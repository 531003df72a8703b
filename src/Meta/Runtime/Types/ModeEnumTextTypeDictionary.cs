/*
 * Maps mode names, compared without regard to case, to EnumTextType values and reads and writes
 * that map as XML. Each entry becomes an Item element whose Key and Value attributes hold the mode
 * and the enum member name; an empty map writes nothing, which ReadXml accepts because it skips
 * when the outer element is absent.
 */
using System;
using System.Collections.Generic;
using System.Xml.Schema;
using System.Xml.Serialization;


namespace PritaNor.Blaise.Meta.Runtime.Types
{
    internal class ModeEnumTextTypeDictionary : Dictionary<string, EnumTextType>, IXmlSerializable
    {
        private const string xmlStartElementName = "ModeEnumTextTypeDictionary";
        private const string xmlItemElementName = "Item";
        private const string xmlKey = "Key";
        private const string xmlValue = "Value";

        internal ModeEnumTextTypeDictionary() : base(StringComparer.OrdinalIgnoreCase)
        {
        }

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(System.Xml.XmlReader reader)
        {
            if (reader.IsStartElement(xmlStartElementName))
            {
                reader.ReadStartElement();
                while (reader.IsStartElement(xmlItemElementName))
                {
                    // Both attributes are read before ReadStartElement moves the reader past the
                    // Item element.
                    string key = reader.GetAttribute(xmlKey);
                    string value = reader.GetAttribute(xmlValue);
                    reader.ReadStartElement();
                    // Enum.Parse throws on an unknown member name, and Add throws when a key
                    // repeats, even in different case.
                    Add(key, (EnumTextType)Enum.Parse(typeof(EnumTextType), value));
                }
                reader.ReadEndElement();
            }
        }

        public void WriteXml(System.Xml.XmlWriter writer)
        {
            if (Count > 0)
            {
                writer.WriteStartElement(xmlStartElementName);
                foreach (KeyValuePair<string, EnumTextType> kvp in this)
                {
                    writer.WriteStartElement(xmlItemElementName);
                    writer.WriteAttributeString(xmlKey, kvp.Key);
                    writer.WriteAttributeString(xmlValue, Enum.GetName(typeof(EnumTextType), kvp.Value));
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
            }
        }
    }
}
