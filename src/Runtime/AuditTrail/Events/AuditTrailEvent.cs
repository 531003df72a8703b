/*
 * Base of all audit trail events; each subclass reports its EventKind and serializes itself to a
 * single XML element without line breaks.
 */
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace PritaNor.Blaise.Runtime.AuditTrail.Events
{
    public abstract class AuditTrailEvent
    {
        public abstract EventKind Kind { get; }

        public override string ToString()
        {
            XmlSerializerNamespaces namespaces = new XmlSerializerNamespaces();
            // An empty prefix mapped to an empty namespace stops the serializer writing xsi and
            // xsd declarations on the root element.
            namespaces.Add("", "");
            XmlWriterSettings settings = new XmlWriterSettings
            {
                Encoding = new UnicodeEncoding(false, false),
                Indent = false,
                OmitXmlDeclaration = true
            };
            // Serializing the runtime type names the element after the subclass, e.g. <ActionEvent
            // Action="x" />; Kind is read-only, so it is not written.
            XmlSerializer serializer = new XmlSerializer(GetType());
            using (StringWriter sw = new StringWriter())
            {
                using (XmlWriter writer = XmlWriter.Create(sw, settings))
                {
                    serializer.Serialize(writer, this, namespaces);
                }
                return sw.ToString();
            }
        }
    }
}
