using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.IO;

namespace PritaNor.Blaise.Shared.Collections
{
    /// <summary>
    /// Serializable dictionary implementing IXmlSerializable.
    /// </summary>
    [Serializable]
    [XmlRootAttribute("dictionary")]
    public class SerializableDictionary<TKey, TValue> : Dictionary<TKey, TValue>, IXmlSerializable
    {
        #region Constructors (3)

        /// <summary>
        /// Initializes a new instance of the SerializableDictionary class.
        /// </summary>
        public SerializableDictionary()
        {}

        /// <summary>
        /// Initializes a new instance of the SerializableDictionary class.
        /// </summary>
        /// <param name="comparer">The specific comparer to use in dictionary</param>
        public SerializableDictionary(IEqualityComparer<TKey> comparer) : base(comparer)
        {}

        /// <summary>
        /// Deserialization constructor is not really functional.
        /// </summary>
        /// <param name="info">The serialization info</param>
        /// <param name="ctxt">The streaming context</param>
        public SerializableDictionary(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext ctxt)
        {
            // Entries are read back under the names written by GetObjectData: Count, then
            // Key0/Value0, Key1/Value1 and so on. The comparer is not restored, so keys come back
            // with default equality.
            int count = (int)info.GetValue("Count", typeof(int));
            for (int i = 0; i < count; i++)
            {
                TKey key = (TKey)info.GetValue(string.Format("Key{0}", i), typeof(TKey));
                TValue value = (TValue)info.GetValue(string.Format("Value{0}", i), typeof(TValue));
                Add(key, value);
            }
        }

        /// <summary>
        /// Deserialization constructor is not really functional.
        /// </summary>
        /// <param name="comparer">The specific comparer to use in dictionary</param>
        /// <param name="info">The serialization info</param>
        /// <param name="ctxt">The streaming context</param>
        public SerializableDictionary(IEqualityComparer<TKey> comparer, System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext ctxt)
            : base(comparer)
        {
            int count = (int)info.GetValue("Count", typeof(int));
            for (int i = 0; i < count; i++)
            {
                TKey key = (TKey)info.GetValue(string.Format("Key{0}", i), typeof(TKey));
                TValue value = (TValue)info.GetValue(string.Format("Value{0}", i), typeof(TValue));
                Add(key, value);
            }
        }
        #endregion Constructors

        #region Methods (8)
        /// <summary>
        /// Populates a SerializationInfo.
        /// </summary>
        /// <param name="info">The serialization info to populate</param>
        /// <param name="context">The streaming context</param>
        public override void  GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
 	        // The base Dictionary data is written as well as the indexed entries that the custom
 	        // constructors read.
 	        base.GetObjectData(info, context);
            info.AddValue("Count", Count);
            int counter = 0;
            foreach (KeyValuePair<TKey, TValue> item in this)
            {
                info.AddValue(string.Format("Key{0}", counter), item.Key);
                info.AddValue(string.Format("Value{0}", counter), item.Value);
                counter++;
            }

        }
        /// <summary>
        /// This method is reserved and should not be used.
        /// </summary>
        /// <returns>null</returns>
        public XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// Reads additional attributes in the xml stream.
        /// </summary>
        /// <param name="reader">The xml stream to read</param>
        protected virtual void ReadXmlAttributes(XmlReader reader)
        {
        }

        /// <summary>
        /// Serializes the dictionary to a string.
        /// </summary>
        /// <returns>The resulting string</returns>
        public string SerializeToString()
        {
            StringBuilder writer = new StringBuilder();
            // The writer targets a StringBuilder, whose content is UTF-16, so the declaration says
            // utf-16 whatever encoding is later used to store the text.
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.ConformanceLevel = ConformanceLevel.Fragment;
            XmlWriter xmlWriter = XmlWriter.Create(writer, settings);
            // The root element is never written here, so the resulting document has item elements
            // at the top level.
            xmlWriter.WriteProcessingInstruction("xml", "version=\"1.0\" encoding=\"utf-16\"");
            this.WriteXml(xmlWriter);
            xmlWriter.Close();
            return writer.ToString();
        }
        
        /// <summary>
        /// Deserialize a string to an instance.
        /// </summary>
        /// <param name="s">The string containing the serialized instance</param>
        /// <returns>The new "deserialized" instance</returns>
        public static SerializableDictionary<TKey, TValue> DeserializeFromString(string s)
        {
            SerializableDictionary<TKey, TValue> retVal = new SerializableDictionary<TKey, TValue>();
            // A null or empty string gives an empty dictionary instead of throwing.
            if (!string.IsNullOrEmpty(s))
            {
                TextReader reader = new StringReader(s);
                // Read as a fragment, because SerializeToString writes its items, or none, at the
                // top level. No resolver is set, so external entities and DTDs referenced by the
                // text are never fetched.
                XmlReaderSettings settings = new XmlReaderSettings();
                settings.ConformanceLevel = ConformanceLevel.Fragment;
                settings.XmlResolver = null;
                XmlReader xReader = XmlReader.Create(reader, settings);
                retVal.ReadXml(xReader);
                xReader.Close();
            }
            return retVal;
        }

        /// <summary>
        /// Reads the xmlstream and inserts items in the dictionary.
        /// </summary>
        /// <param name="reader">The stream to read</param>
        public void ReadXml(XmlReader reader)
        {
            XmlSerializer keySer = new XmlSerializer(typeof(TKey));
            XmlSerializer valueSer = new XmlSerializer(typeof(TValue));
            // The empty flag has to be read before Read moves the reader past the start element.
            bool wasEmpty = reader.IsEmptyElement;
            ReadXmlAttributes(reader);
            reader.Read();
            if (wasEmpty)
                return; 
            reader.MoveToContent();
            // Reading stops at the end element or the end of input, the second case covering the
            // root-less text from SerializeToString.
            while (!(reader.NodeType == XmlNodeType.EndElement || reader.NodeType == XmlNodeType.None))
            {
                reader.ReadStartElement("item");
                // Read Key Data
                reader.ReadStartElement("key");
                TKey key = (TKey)keySer.Deserialize(reader);
                reader.ReadEndElement();
                // Read value Data
                reader.ReadStartElement("value");
                TValue value = (TValue)valueSer.Deserialize(reader);
                reader.ReadEndElement();
                // Add throws on a duplicate key, so repeated keys in the XML stop the read partway
                // through.
                Add(key, value);
                reader.ReadEndElement();
                // MoveToContent skips whitespace and comments, so the loop test sees the next item
                // or the end element.
                reader.MoveToContent();
            }
            // The end element is consumed only when there is one; at end of input there is nothing
            // to read.
            if (reader.NodeType != XmlNodeType.None)
            {
                reader.ReadEndElement();
            }
        }

        /// <summary>
        /// Writes additional attributes into the stream.
        /// </summary>
        /// <param name="writer">The stream into which to write</param>
        protected virtual void WriteXmlAttributes(XmlWriter writer)
        {
        }

        /// <summary>
        /// Writes the instance to a strem.
        /// </summary>
        /// <param name="writer">The stream to write into</param>
        public void WriteXml(XmlWriter writer)
        {
            XmlSerializer keySer = new XmlSerializer(typeof(TKey));
            XmlSerializer valueSer = new XmlSerializer(typeof(TValue));
            // Attributes must be written before any child element, while the caller's element is
            // still open.
            WriteXmlAttributes(writer);
            // No enclosing element is written here; the caller, or XmlSerializer, supplies the
            // wrapper.
            foreach (TKey key in base.Keys)
            {
                // Write start of item
                writer.WriteStartElement("item");
                // Write the key
                writer.WriteStartElement("key");
                keySer.Serialize(writer, key);
                writer.WriteEndElement();
                // Write the value
                writer.WriteStartElement("value");
                TValue value = base[key];
                valueSer.Serialize(writer, value);
                writer.WriteEndElement();
                // Write end of item
                writer.WriteEndElement();
            }
        }
        #endregion Methods
    }
}
