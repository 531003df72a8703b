/*
 * Bundles updated fields, checks and a form status, and writes the fields and checks as a "Record"
 * element holding Fields followed by SuppressedErrors. ReadXml needs the children in that order,
 * because each child reader acts only when its element is the current one. The form status is
 * neither written nor read with the XML.
 */
using PritaNor.Blaise.Data.Shared;
using System.Xml.Serialization;
using System.Xml;
using System.Xml.Schema;

namespace PritaNor.Blaise.Runtime.RulesEngine
{
    internal class UpdateRecord : IUpdateRecord
    {
        private UpdateFields _fields;
        private UpdateCheckCollection _checks;
        private FormStatus _formStatus;

        internal UpdateRecord()
        {
            // A new record starts with the status RouteNotCompleted.
            _formStatus = FormStatus.RouteNotCompleted;
            _fields = new UpdateFields();
            _checks = new UpdateCheckCollection();
        }

        #region IXmlSerializable Members

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            if (reader.IsStartElement("Record"))
            {
                bool isEmptyElement = reader.IsEmptyElement;
                reader.ReadStartElement();
                // Both child ReadXml calls clear their collection, even when the record element is
                // empty.
                _fields.ReadXml(reader);
                _checks.ReadXml(reader);
                // An empty <Record/> has no end tag, so ReadEndElement is skipped for it.
                if (!isEmptyElement)
                {
                    reader.ReadEndElement();
                }
            }
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("Record");
            _fields.WriteXml(writer);
            _checks.WriteXml(writer);
            writer.WriteEndElement();
        }

        #endregion

        #region IUpdateRecord Members

        public IUpdateFieldCollection Fields
        {
            get { return _fields; }
        }

        public bool ContainsData
        {
            // This is true when any field or check exists, including a check that WriteXml would
            // leave out.
            get { return _fields.ContainsData || _checks.ContainsData; }
        }

        public IUpdateCheckCollection Checks
        {
            get { return _checks; }
        }

        public FormStatus FormStatus
        {
            get
            {
                return _formStatus;
            }
            set
            {
                _formStatus = value;
            }
        }

        #endregion
    }
}
