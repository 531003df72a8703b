/*
 * Pairs a key name with a list of start-value field data, and reads and writes that pair as a
 * KeyAssignment element. KeyName is the element's attribute and the start values are its child
 * collection. Key returns KeyName, so identifiable collections index assignments by that name.
 * Reading and writing both handle the attribute first and the child elements second.
 */
namespace PritaNor.Blaise.Data.DataStructure
{
    using System;
    using System.Collections.Generic;
    using System.Xml;
    using PritaNor.Blaise.Data.Shared;
    using PritaNor.Blaise.Shared.Collections;

    internal class KeyAssignment : IKeyAssignment, IIdentifiableObject
    {
        #region Static

        private const string xmlElementName = "KeyAssignment";

        private const string xmlKeyName = "KeyName";

        #endregion

        #region Fields

        private string _keyName;
        /// <summary>
        /// Created in the constructor and never replaced; Add wraps each incoming value in a new
        /// FieldData before appending it.
        /// </summary>
        private FieldDataCollection _startValueFields;

        #endregion

        #region Construction

        /// <summary>
        /// Initializes a new instance of the <see cref="KeyAssignment"/> class.
        /// </summary>
        internal KeyAssignment()
        {
            _startValueFields = new FieldDataCollection();
        }

        #endregion

        #region Properties

        public string KeyName
        {
            get
            {
                return _keyName;
            }
            internal set
            {
                _keyName = value;
            }
        }

        internal void Add(IFieldData data)
        {
            _startValueFields.Add(new FieldData(data));
        }

        /// <summary>
        /// Exposes the internal collection itself, typed only as an enumerable.
        /// </summary>
        public IEnumerable<IFieldData> StartValueFields
        {
            get
            {
                return _startValueFields;
            }
        }

        #endregion

        #region IIdentifiableObject Members

        public string Key
        {
            get
            {
                // Identity used by KeyAssignmentCollection; null while KeyName is unset.
                return KeyName;
            }
        }

        public void SetKey(string value)
        {
            throw new NotImplementedException();
        }

        #endregion

        #region Read/Write XML

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement(xmlElementName);
            // Attributes must be written before any child element, since XmlWriter cannot add
            // attributes once content has started.
            WriteXmlAttributes(writer);
            WriteXmlElements(writer);
            writer.WriteEndElement();
        }

        protected internal void WriteXmlAttributes(XmlWriter writer)
        {
            writer.WriteAttributeString(xmlKeyName, KeyName);
        }

        protected internal void WriteXmlElements(XmlWriter writer)
        {
            _startValueFields.WriteXml(writer);
        }

        /// <summary>
        /// Reads the XML attributes.
        /// </summary>
        /// <param name="reader">The reader.</param>
        protected internal virtual void ReadXmlAttributes(XmlReader reader)
        {
            // GetAttribute returns null when the attribute is missing, so KeyName becomes null.
            this.KeyName = reader.GetAttribute(xmlKeyName);
        }

        /// <summary>
        /// Reads the XML elements.
        /// </summary>
        /// <param name="reader">The reader.</param>
        protected internal virtual void ReadXmlElements(XmlReader reader)
        {
            _startValueFields.ReadXml(reader);
        }

        protected internal void ReadXml(XmlReader reader)
        {
            // Captured before ReadStartElement moves the reader. An empty element such as
            // <KeyAssignment/> has no end tag, so ReadEndElement must be skipped for it.
            bool isEmptyElement = reader.IsEmptyElement;
            // Attributes are read while the reader still sits on the start tag.
            this.ReadXmlAttributes(reader);
            reader.ReadStartElement();

            // Runs for empty elements too; in that case the reader already sits on the node after
            // the element.
            this.ReadXmlElements(reader);

            if (!isEmptyElement)
            {
                reader.ReadEndElement();
            }
        }

        public static bool IsKeyAssignmentAhead(XmlReader reader)
        {
            // Drives the read loop in KeyAssignmentCollection: true only when the next content
            // node is a KeyAssignment start tag.
            return reader.IsStartElement(xmlElementName);
        }

        #endregion

    }
}
