/*
 * Abstract base for local data objects, each described by an ILocalDefinition and optionally
 * indexed as an element of an array local. Key is the definition's name, with a bracketed index
 * appended when Index is set. In XML a local is a Local element whose Name attribute holds Key.
 * IsLocalAhead checks for that element and requires its name, and ReadXml consumes it. Subclasses
 * fill in the attribute and element hooks.
 */
using System;
using System.Xml;
using PritaNor.Blaise.Meta.Runtime;
using PritaNor.Blaise.Shared.Collections;

namespace PritaNor.Blaise.Data.DataStructure
{
    internal abstract class Local : NamedDataObject
    {
        /// <summary>
        /// Source of the Name used in Key; also exposed through Definition.
        /// </summary>
        internal ILocalDefinition _definition;

        private const string xmlElementName = "Local";

        private const string xmlName = "Name";

        protected internal abstract void InitCheck();

        internal Local(ILocalDefinition definition)
        {
            this._definition = definition;
        }

        #region Properties

        internal ILocalDefinition Definition
        {
            get
            {
                return this._definition;
            }
        }

        /// <summary>
        /// Null for a plain local; set for an element of an array local.
        /// </summary>
        protected internal int? Index { get; set; }

        public override string Key
        {
            get
            {
                // Example: a definition named A with Index 3 gives "A[3]"; with no Index it gives
                // "A".
                if (!Index.HasValue)
                {
                    return this._definition.Name;
                }
                else
                {
                    return _definition.Name + "[" + Index.ToString() + "]";
                }
            }
        }

        public override NamedDataObjectKind ObjectKind
        {
            get
            {
                return NamedDataObjectKind.Local;
            }
        }

        #endregion

        #region Read/Write XML

        public virtual void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement(xmlElementName);
            WriteXmlAttributes(writer);
            WriteXmlElements(writer);
            writer.WriteEndElement();
        }

        protected internal virtual void WriteXmlAttributes(XmlWriter writer)
        {
            // Writes Key, so array elements carry their index in the name. LocalCollection.ReadXml
            // places items by order, not by this name.
            writer.WriteAttributeString(xmlName, this.Key);
        }

        /// <summary>
        /// Writes no child elements by default; subclasses override this to add their own content.
        /// </summary>
        protected internal virtual void WriteXmlElements(XmlWriter writer)
        {
        }

        #endregion

        #region Read XML

        public static bool IsLocalAhead(XmlReader reader, out string name)
        {
            name = String.Empty;
            bool result = false;
            // When the next element is not Local, returns false with name set to the empty string.
            if (reader.IsStartElement(xmlElementName))
            {
                name = reader.GetAttribute(xmlName);

                if (name == null)
                {
                    // A Local element without a Name attribute is treated as malformed input
                    // rather than skipped.
                    throw new InvalidOperationException("Local element without name attribute");
                }
                else
                {
                    result = true;
                }
            }
            return result;
        }

        protected internal void ReadXml(XmlReader reader)
        {
            
            // Captured before ReadStartElement moves the reader, so that ReadEndElement is skipped
            // for an empty <Local/> element.
            bool isEmptyElement = reader.IsEmptyElement;
            this.ReadXmlAttributes(reader);
            reader.ReadStartElement();
            this.ReadXmlElements(reader);

            if (!isEmptyElement)
            {
                reader.ReadEndElement();
            }
        }

        /// <summary>
        /// Reads the XML attributes.
        /// </summary>
        /// <param name="reader">The reader.</param>
        protected internal virtual void ReadXmlAttributes(XmlReader reader)
        {
        }

        /// <summary>
        /// Reads the XML elements.
        /// </summary>
        /// <param name="reader">The reader.</param>
        protected internal virtual void ReadXmlElements(XmlReader reader)
        {
        }
        #endregion
    }
}
