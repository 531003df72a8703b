using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace PritaNor.Blaise.Shared.Collections
{
    /// <summary>
    /// Describes a serializable object.
    /// </summary>
    public abstract class SerializableObject : IXmlSerializable
    {
        #region Properties (1)
        /// <summary>
        /// Gets the name of the starting element.
        /// </summary>
        protected abstract string XmlStartElementName
        {
            get;
        }
        #endregion Properties

        #region Methods (13)

        // Public Methods (5) 

        /// <summary>
        /// This method is reserved and should not be used.
        /// </summary>
        /// <returns>null</returns>
        public XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// Reads the xm data from the stream.
        /// </summary>
        /// <param name="reader">The stream from which to read, positioned at the start element tag</param>
        public virtual void ReadXml(XmlReader reader)
        {
            ReadXml(reader, false);
        }
        /// <summary>
        /// Writes the xmldata to the stream.
        /// </summary>
        /// <param name="writer">The stream to which to write</param>
        public virtual void WriteXml(XmlWriter writer)
        {
            // This object writes its own wrapper element, unlike the usual contract where the
            // caller supplies it; ReadXml expects that same element.
            writer.WriteStartElement(XmlStartElementName);
            WriteXmlAttributes(writer);
            WriteXmlElements(writer);
            writer.WriteEndElement();
        }

        /// <summary>
        /// Checks if reader is positioned at start of this objects data.
        /// </summary>
        /// <param name="reader">The stream to check</param>
        /// <returns>True if the reader is positioned at the start element of this object</returns>
        public virtual bool IsStartElement(XmlReader reader)
        {
            return reader.IsStartElement(XmlStartElementName);
        }

        // Protected Methods (6) 

        /// <summary>
        /// Writes additional xml elements to the stream.
        /// </summary>
        /// <param name="writer">The stream to write to</param>
        protected virtual void WriteXmlElements(XmlWriter writer)
        {
        }

        /// <summary>
        /// Reads xmldata from the stream.
        /// </summary>
        /// <param name="reader">The stream to read from</param>
        /// <param name="isOptional">Wether the xml data is optional or not (if optional no execption is thrown on invalid data, null response is given instead)</param>
        /// <returns>True if the xml data was readable by this instance, otherwise false</returns>
        /// <exception cref="System.Xml.XmlException">If the stream is either invalid to start reading from or incorrectly readable.</exception>
        public virtual bool ReadXml(XmlReader reader, bool isOptional)
        {
            // Reading goes on only when the reader is at this object's element; otherwise nothing
            // is consumed in the optional case.
            if (IsStartElement(reader))
            {
                ReadXmlContent(reader);
                return true;
            }
            else
            {
                if (!isOptional)
                    reader.ReadStartElement(XmlStartElementName);
                return false;
            }
        }

        /// <summary>
        /// Read the xmldata from the supplied stream.
        /// </summary>
        /// <param name="reader">The stream to read</param>
        protected internal void ReadXmlContent(XmlReader reader)
        {
            // The flag is taken before ReadStartElement moves past the element, and an empty
            // element has no end tag to read.
            bool wasEmpty = reader.IsEmptyElement;
            // Attributes are read while the reader is still on the start element, because
            // ReadStartElement moves past them.
            ReadXmlAttributes(reader);
            reader.ReadStartElement();
            ReadXmlElements(reader);
            if (!wasEmpty)
                reader.ReadEndElement();
        }

        /// <summary>
        /// Reads additional xmlelements from the xml stream.
        /// </summary>
        /// <param name="reader">The stream to read</param>
        /// <exception cref="System.Xml.XmlException">thrown if data was incorrectly readable</exception>
        protected virtual void ReadXmlElements(XmlReader reader)
        {
        }

        /// <summary>
        /// Writes additional xmlattributes into started xml element.
        /// </summary>
        /// <param name="writer">The stream to write</param>
        protected abstract void WriteXmlAttributes(XmlWriter writer);

        /// <summary>
        /// Reads additional xml attributes of the started xml element in the xml stream.
        /// </summary>
        /// <param name="reader">The stream to read from</param>
        /// <exception cref="System.Xml.XmlException">thrown if data was incorrectly readable</exception>
        protected abstract void ReadXmlAttributes(XmlReader reader);
        #endregion Methods
    }
}
