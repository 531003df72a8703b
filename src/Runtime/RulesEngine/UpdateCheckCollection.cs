/*
 * Keeps a record's checks and writes their suppression as a "SuppressedErrors" element of
 * ErrorIdent names. Reading clears the collection and adds each name as a suppressed failed
 * signal. Writing emits only checks whose IsSuppressed reads true, so the other checks are not
 * written at all.
 */
using System.Collections.Generic;
using PritaNor.Blaise.Data.Shared;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;
using PritaNor.Blaise.Shared.Collections;

namespace PritaNor.Blaise.Runtime.RulesEngine
{
    internal class UpdateCheckCollection : IdentifiableInterfaceCollection<UpdateCheck, ICheckData>, IUpdateCheckCollection
    {
        internal UpdateCheckCollection()
            : base(new List<UpdateCheck>())
        {
        }

        /// <summary>
        /// This is true when any check exists, whether or not it would be written.
        /// </summary>
        public bool ContainsData
        {
            get { return Count > 0; }
        }

        #region IUpdateCheckCollection Members

        public ICheckData Add(string name)
        {
            UpdateCheck result = new UpdateCheck(name);
            Add(result);
            return result;
        }

        #endregion

        #region IXmlSerializable Members

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            Clear();
            if (reader.IsStartElement("SuppressedErrors"))
            {
                bool isEmptyElement = reader.IsEmptyElement;
                reader.ReadStartElement();
                while (reader.IsStartElement("ErrorIdent"))
                {
                    // ReadElementString returns the element's text and moves past the element,
                    // which lets the loop reach the next ErrorIdent.
                    Add(reader.ReadElementString());
                }

                if (!isEmptyElement)
                {
                    reader.ReadEndElement();
                }
            }
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("SuppressedErrors");
            foreach (UpdateCheck item in Items)
            {
                // Checks that are not suppressed are skipped, so they are absent from the XML and
                // do not come back when it is read.
                if (item.Value.IsSuppressed)
                {
                    writer.WriteElementString("ErrorIdent", item.Name);
                }
            }
            writer.WriteEndElement();
        }

        public ICheckData Add(string name, CheckKind kind, bool value)
        {
            // The flag starts false, so this check is written only if its IsSuppressed later reads
            // true.
            UpdateCheck result = new UpdateCheck(name, kind, value, false);
            Add(result);
            return result;
        }

        #endregion
    }
}
