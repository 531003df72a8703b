/*
 * Ordered list of KeyAssignment items, indexed by KeyName through the base identifiable
 * collection. It is stored as one KeyAssignmentCollection element wrapping one KeyAssignment child
 * per item. ReadXml replaces the contents rather than appending to them.
 */
namespace PritaNor.Blaise.Data.DataStructure
{
    using System.Collections.Generic;
    using System.Xml;
    using PritaNor.Blaise.Data.Shared;
    using PritaNor.Blaise.Shared.Collections;

    /// <summary>
    /// An indexable collection of key assignments.
    /// </summary>
    internal class KeyAssignmentCollection : IdentifiableInterfaceCollection<KeyAssignment, IKeyAssignment>
    {
        #region Static

        private const string xmlElementName = "KeyAssignmentCollection";

        #endregion


        #region Construction

        /// <summary>
        /// Initializes a new instance of the <see cref="KeyAssignmentCollection"/> class.
        /// </summary>
        internal KeyAssignmentCollection()
            : base(new List<KeyAssignment>())
        {
        }

        #endregion

        /// <summary>
        /// Creates an assignment with the given name, adds it through the base, and returns it so
        /// the caller can append start values with KeyAssignment.Add.
        /// </summary>
        internal KeyAssignment Add(string keyName)
        {
            KeyAssignment result = new KeyAssignment()
            {
                KeyName = keyName
            };
            base.Add(result);
            return result;
        }

        #region Read/Write Xml

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement(xmlElementName);

            foreach (KeyAssignment keyAssignment in this.Items)
            {
                keyAssignment.WriteXml(writer);
            }

            writer.WriteEndElement();
        }

        /// <summary>
        /// Reads the XML.
        /// </summary>
        /// <param name="reader">The reader.</param>
        public void ReadXml(XmlReader reader)
        {

            // Clearing first makes reading a replacement; if the element is absent, the collection
            // ends up empty.
            this.Clear();

            // A missing element is not an error, and the reader is left where it was.
            if (reader.IsStartElement(xmlElementName))
            {
                bool isEmptyElement = reader.IsEmptyElement;
                reader.ReadStartElement();

                if (!isEmptyElement)
                {
                    // Stops at the first node that is not a KeyAssignment. ReadEndElement below
                    // then expects the closing tag, so any other child element makes it throw an
                    // XmlException.
                    while (KeyAssignment.IsKeyAssignmentAhead(reader))

                    {
                        KeyAssignment keyAssignment = new KeyAssignment();
                        keyAssignment.ReadXml(reader);
                        // Resolves to the base Add that takes a KeyAssignment, not to the string
                        // overload above.
                        this.Add(keyAssignment);
                    }

                    reader.ReadEndElement();
                }
            }

        }
        #endregion



    }
}
